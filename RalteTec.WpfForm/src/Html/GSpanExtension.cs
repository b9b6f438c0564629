namespace RalteTec.WpfForm.Html
{
    /// <summary>
    /// MainWindow and StructImageWindow call the encoding as a method of the string.
    /// </summary>
    public static class GSpanExtension
    {
        public static string EncodeFaceHtml(this string str)
        {
            return GSpanUtil.EncodeFaceHtml(str);
        }
    }
}
