using TextEditerControl.Document;

namespace RalteTec.WpfForm.WPFCanvasCore
{
    /// <summary>
    /// One styled run of a canvas text line (a span of the rich-text HTML).
    /// </summary>
    public class KDCRichText
    {
        public KDCRichText(BaseSpan span)
        {
            Span = span;
        }

        public BaseSpan Span { get; }

        public string Text => Span.Text;

        public KDCAlign Align => (KDCAlign)Span.Align;

        public KDCDrawType DrawType => (KDCDrawType)Span.DrawType;

        public KDCFontStyle FontStyle => (KDCFontStyle)Span.FontStyle;
    }
}
