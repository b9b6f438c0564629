/*
 * Takes one JSON string and returns nothing, unlike FindChirlityEventHandler.
 */
namespace RalteTec.WpfForm.CoreWPFImpl
{
    public delegate void FindChirlityAsyncEventHandler(string kdJson);
}
