namespace TextEditerControl.Document
{
    /// <summary>
    /// Tells the characters that the Symbol font draws (Greek letters and the symbols the text
    /// tools insert) from those that a span in the Symbol font draws in the default font.
    /// </summary>
    public static class KDSymbolTool
    {
        public static bool IsKDSymbol(char c)
        {
            return (c >= '\u0391' && c <= '\u03C9')
                || (c >= '\u2190' && c <= '\u22FF')
                || (c >= '\uF020' && c <= '\uF0FF')
                || c == '\u00B0' || c == '\u00B1' || c == '\u00D7' || c == '\u00F7' || c == '\u2022';
        }
    }
}
