/*
 * Parameterless string-returning callback; with several subscribers only the last result is
 * returned.
 */
namespace RalteTec.WpfForm.CoreWPFImpl
{
    public delegate string KDMaskFileEventHandler();

}
