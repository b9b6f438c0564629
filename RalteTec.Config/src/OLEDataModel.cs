/*
 * Holds three strings, each null until a caller sets it.
 */
namespace RalteTec.Config
{
    public class OLEDataModel
    {
        public string Id { get; set; } = null;
        public string KingStr { get; set; } = null;
        public string Base64 { get; set; } = null;
    }
}
