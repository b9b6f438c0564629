namespace RalteTec.WpfForm.Html
{
    /// <summary>
    /// Font family names passed as text to the rich text renderer.
    /// </summary>
    public struct RichTextFontFamliy
    {
        /// <summary>
        ///  "Arial"
        /// </summary>
        public const string Arial = "Arial";
        /// <summary>
        ///  "Times New Roman"
        /// </summary>
        public const string TimesNewRoman = "Times New Roman";
        /// <summary>
        ///  "Symbol";
        /// </summary>
        public const string Symbol = "Symbol";
    }
}
