/*
 * Font style codes held as strings "1" to "4", matching the numeric values of FontStyleEnum and
 * KDCFontStyle, so parsing one into those enums maps directly.
 */
namespace RalteTec.WpfForm.Html
{
    public struct RichTextFontStyle
    {
        /// <summary>
        ///  "1"
        /// </summary>
        public const string Default = "1";
        /// <summary>
        ///  "2"
        /// </summary>
        public const string Bold = "2";
        /// <summary>
        ///  "3"
        /// </summary>
        public const string Italic = "3";
        /// <summary>
        ///  "4"
        /// </summary>
        public const string BoldItalic = "4";
    }
}
