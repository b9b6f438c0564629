/*
 * Adds the bold attribute for BaseSpanTool, kept in the single FontStyle value so that bold
 * combines with italic through BoldAndItalic instead of replacing it.
 */
using TextEditerControl.Document;

namespace TextEditerRichControl
{
    public class BlodTool : BaseSpanTool
    {
        public BlodTool(BaseToolView toolView) : base(toolView)
        {

        }

        protected override bool checkStyle(BaseSpan span)
        {
            if (span.FontStyle == FontStyleEnum.Bold || span.FontStyle == FontStyleEnum.BoldAndItalic)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Italic becomes BoldAndItalic; any other style becomes Bold.
        /// </summary>
        protected override TextEditerControl.Document.BaseSpan AddProperty(BaseSpan span)
        {
            if (span.FontStyle == FontStyleEnum.Italic)
            {
                span.FontStyle = FontStyleEnum.BoldAndItalic;
            }
            else
            {
                span.FontStyle = FontStyleEnum.Bold;
            }
            return span;
        }

        /// <summary>
        /// Bold goes to Default and BoldAndItalic back to Italic; any other style is returned
        /// unchanged.
        /// </summary>
        protected override TextEditerControl.Document.BaseSpan RemoveProperty(TextEditerControl.Document.BaseSpan span)
        {
            if (span.FontStyle == FontStyleEnum.Bold)
            {
                span.FontStyle = FontStyleEnum.Default;
            }
            else if (span.FontStyle == FontStyleEnum.BoldAndItalic)
            {
                span.FontStyle = FontStyleEnum.Italic;
            }
            return span;
        }
    }
}
