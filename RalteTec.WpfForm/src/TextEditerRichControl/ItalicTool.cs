/*
 * Adds the italic attribute, kept in the single FontStyle value and combined with bold through
 * BoldAndItalic, so neither tool clears the other's attribute.
 */
using TextEditerControl.Document;

namespace TextEditerRichControl
{
    class ItalicTool :BaseSpanTool
    {
        public ItalicTool(BaseToolView toolView) : base(toolView)
        {

        }

        /// <summary>
        /// Bold becomes BoldAndItalic; any other style becomes Italic.
        /// </summary>
        protected override TextEditerControl.Document.BaseSpan AddProperty(TextEditerControl.Document.BaseSpan span)
        {
            if (span.FontStyle == FontStyleEnum.Bold)
            {
                span.FontStyle = FontStyleEnum.BoldAndItalic;
            }
            else
            {
                span.FontStyle = FontStyleEnum.Italic;
            }
            return span;
        }

        protected override bool checkStyle(TextEditerControl.Document.BaseSpan span)
        {
            if (span.FontStyle == FontStyleEnum.Italic || span.FontStyle == FontStyleEnum.BoldAndItalic)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Italic goes to Default and BoldAndItalic back to Bold; other styles are returned
        /// unchanged.
        /// </summary>
        protected override TextEditerControl.Document.BaseSpan RemoveProperty(TextEditerControl.Document.BaseSpan span)
        {
            if (span.FontStyle == FontStyleEnum.Italic)
            {
                span.FontStyle = FontStyleEnum.Default;
            }
            else if (span.FontStyle == FontStyleEnum.BoldAndItalic)
            {
                span.FontStyle = FontStyleEnum.Bold;
            }
            return span;
        }
    }
}
