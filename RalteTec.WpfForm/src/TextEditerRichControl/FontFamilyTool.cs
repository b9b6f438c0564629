/*
 * Sets the font name chosen in the tool view on the selected text; the tool always applies the
 * font and never removes it.
 */
using System;
using TextEditerControl.Document;

namespace TextEditerRichControl
{
    public class FontFamilyTool : BaseSpanTool
    {
        public FontFamilyTool(BaseToolView toolView) : base(toolView)
        {
            if (ToolView != null)
            {
                ToolView.SetClickListener(new RichTextEventHandler(ToolViewCheckClickListner));
            }
        }

        /// <summary>
        /// 设置字体类型
        /// </summary>
        public void SetFontName(String name)
        {
           ((FontFamilyToolView)ToolView).SetFontName(name);
        }

        /// <summary>
        /// 获取字体类型
        /// </summary>
        public String GetFontName()
        {
            // Requires the tool view to be a FontFamilyToolView, or the cast throws.
            return ((FontFamilyToolView)ToolView).GetFontName();
        }
    
        /// <summary>
        /// Always true, so Apply always calls ApplyFontStyle, and RemoveProperty is only a
        /// pass-through.
        /// </summary>
        public override bool isCheck()
        {
            return true;
        }

        protected override BaseSpan AddProperty(BaseSpan span)
        {
           span.Font = GetFontName();
           return span;
        }

        /// <summary>
        /// String.Equals compares ordinally and case-sensitively; spans already in the chosen font
        /// are skipped.
        /// </summary>
        protected override bool checkStyle(BaseSpan span)
        {
            if(String.Equals(span.Font,GetFontName()))
            {
                return true;
            }
            return false;
        }

        protected override BaseSpan RemoveProperty(TextEditerControl.Document.BaseSpan span)
        {
            return span;
        }
    }
}
