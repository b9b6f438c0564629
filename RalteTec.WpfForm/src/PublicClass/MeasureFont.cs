/*
 * Measures the size of text drawn with a GDI+ font. It borrows a Graphics context from a 1x1
 * scratch bitmap and uses typographic string format settings.
 */
using System.Drawing;

namespace RalteTec.WpfForm.PublicClass
{
    public class MeasureFont
    {
        public static SizeF MeasureText(Font the_font, string str)
        {
            StringFormat sf = MeasureFont.GetStringFormat();
            Bitmap theBitmap = new Bitmap(1, 1);
            Graphics graph = Graphics.FromImage(theBitmap);
            // A width of int.MaxValue stops automatic wrapping, so only explicit line breaks split
            // the text.
            SizeF f = graph.MeasureString(str, the_font, int.MaxValue, sf);
            graph.Dispose();
            theBitmap.Dispose();
            return f;
        }

        public static StringFormat GetStringFormat()
        {
            StringFormat stringformat = StringFormat.GenericTypographic;
            // Trailing spaces are measured, so "ab " comes out wider than "ab".
            stringformat.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces;
            return stringformat;
        }

        public static Font SystemFont = new Font("Microsoft YaHei", 14, FontStyle.Bold);
    }
}
