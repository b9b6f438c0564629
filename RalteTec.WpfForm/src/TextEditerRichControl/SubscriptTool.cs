/*
 * Adds subscript as the SUB DrawType; since DrawType holds one value, applying it replaces
 * superscript or chemical marking.
 */
using TextEditerControl.Document;

namespace TextEditerRichControl
{
    public class SubscriptTool : BaseSpanTool
    {
        public SubscriptTool(BaseToolView toolView) : base(toolView)
        {

        }

        protected override TextEditerControl.Document.BaseSpan AddProperty(TextEditerControl.Document.BaseSpan span)
        {
            span.DrawType = DrawTypeEnum.SUB;
            return span;
        }

        protected override bool checkStyle(TextEditerControl.Document.BaseSpan span)
        {
            if (span.DrawType == DrawTypeEnum.SUB)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resets DrawType to Default outright; the base removal path calls this only on spans that
        /// are SUB.
        /// </summary>
        protected override TextEditerControl.Document.BaseSpan RemoveProperty(TextEditerControl.Document.BaseSpan span)
        {
            span.DrawType = DrawTypeEnum.Default;
            return span;
        }
    }
}
