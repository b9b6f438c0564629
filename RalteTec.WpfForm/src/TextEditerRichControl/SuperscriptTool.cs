/*
 * Adds superscript as the SUP DrawType, which excludes subscript and chemical marking because
 * DrawType holds one value.
 */
using TextEditerControl.Document;

namespace TextEditerRichControl
{
    public class SuperscriptTool : BaseSpanTool
    {
        public SuperscriptTool(BaseToolView toolView) : base(toolView)
        {

        }

        protected override TextEditerControl.Document.BaseSpan AddProperty(BaseSpan span)
        {
            span.DrawType = DrawTypeEnum.SUP;
            return span;
        }

        protected override bool checkStyle(BaseSpan span)
        {
            if (span.DrawType == DrawTypeEnum.SUP)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resets DrawType to Default outright; base removal calls it only for spans that are SUP.
        /// </summary>
        protected override TextEditerControl.Document.BaseSpan RemoveProperty(TextEditerControl.Document.BaseSpan span)
        {
            span.DrawType = DrawTypeEnum.Default;
            return span;
        }
    }
}
