/*
 * String-to-string callback; invoking several subscribers yields only the last one's result.
 */
namespace RalteTec.WpfForm.CoreWPFImpl
{
    public delegate string KDXContentConvertSmilesEventHandler(string kdJson);

}
