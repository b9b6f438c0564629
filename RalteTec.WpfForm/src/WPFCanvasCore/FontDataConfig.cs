/*
 * Holds the font names "Symbol" and "Arial" as shared static strings.
 */
namespace RalteTec.WpfForm.WPFCanvasCore
{
    public class FontDataConfig
    {
        public static string FONT_SYMBOL = "Symbol";
        public static string FONT_DEFAULT = "Arial";
    }
}
