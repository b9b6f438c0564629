/*
 * Writes the font size chosen in the tool view onto the selected text; the tool always applies the
 * size and never removes it.
 */
using TextEditerControl.Document;

namespace TextEditerRichControl
{
    public class FontSizeTool : BaseSpanTool
    {
        public FontSizeTool(BaseToolView toolView) : base(toolView)
        {
            if (ToolView != null)
            {
                ToolView.SetClickListener(new RichTextEventHandler(ToolViewCheckClickListner));
            }
        }

        /// <summary>
        /// 设置字号大小
        /// </summary>
        public void SetFontSize(int size)
        {
            ((FontSizeToolView)ToolView).SetFontSize(size);
        }

        public int GetFontSize()
        {
           // Requires the tool view to be a FontSizeToolView, or the cast throws.
           return ((FontSizeToolView)ToolView).GetFontSize();
        }
    
        /// <summary>
        /// Always true, so Apply never calls RemoveFontStyle, and RemoveProperty is left as a
        /// pass-through.
        /// </summary>
        public override bool isCheck()
        {
            return true;
        }
       
        protected override BaseSpan AddProperty(BaseSpan span)
        {
            span.Size = GetFontSize();
            return span;
        }

        /// <summary>
        /// Spans already at the chosen size are left untouched.
        /// </summary>
        protected override bool checkStyle(TextEditerControl.Document.BaseSpan span)
        {
            if (span.Size == GetFontSize())
            {
                return true;
            }
            return false;
        }

        protected override TextEditerControl.Document.BaseSpan RemoveProperty(TextEditerControl.Document.BaseSpan span)
        {
            return span;
        }
    }
}
