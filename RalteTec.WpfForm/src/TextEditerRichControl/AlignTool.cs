/*
 * Sets one alignment value on document spans as a formatting tool. Its three overrides give the
 * base tool a way to write, test and reset the alignment, and resetting always means Left. On a
 * toolbar click it calls Apply on the current selection, or on the caret position alone when
 * nothing is selected, and then re-measures and redraws the document.
 */
using System.Windows.Media.Animation;
using TextEditerControl.Document;

namespace TextEditerRichControl
{
    /// <summary>
    /// 对齐格式化工具
    /// </summary>
    public class AlignTool : BaseSpanTool
    {
        public AlignTool(BaseToolView toolView, AlignEnum align) : base(toolView)
        {
            this.AlignEnum = align;
        }

        /// <summary>
        /// Starts as Left until the constructor overwrites it with the align argument; the property
        /// below reads and writes this same field.
        /// </summary>
        public AlignEnum align = AlignEnum.Left;

        public AlignEnum AlignEnum { get => align; set => align = value; }

        protected override BaseSpan AddProperty(BaseSpan span)
        {
            span.Align = AlignEnum;
            return span;
        }

        protected override bool checkStyle(BaseSpan span)
        {
            return span.Align == AlignEnum;
        }

        /// <summary>
        /// Removal does not restore an earlier value: it sets Left, so removing Left alignment
        /// leaves Left.
        /// </summary>
        protected override BaseSpan RemoveProperty(BaseSpan span)
        {
            span.Align = AlignEnum.Left;
            return span;
        }

        /// <summary>
        /// 应用格式
        /// </summary>
        /// <param name="l"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public override void ApplyFontStyle(DocumentlLine l, int start, int end)
        {
            // Ignores l, start and end and walks every line of the whole document, setting this
            // alignment on each span that differs from it.
            foreach (DocumentlLine line in RichText.Document.GetLines())
            {
                for (int i = 0; i < line.Spans.Count; i++)
                {
                    BaseSpan span = line.Spans[i];
                    if (!checkStyle(span))
                        AddProperty(span);
                }
            }
        }
        protected override void ToolViewCheckClickListner()
        {
            if (RichText != null)
            {
                if (RichText.caret.Selection != null)
                {
                    TextEditerControl.Selection select = RichText.caret.Selection;
                    select = TextEditerControl.Selection.SortPostion(select);
                    Apply(select.Start, select.End);
                    // Layout is recomputed before the visuals are invalidated, in both branches.
                    RichText.Document.MeasureOverride();
                    RichText.caret.Position = RichText.caret.Position;
                    RichText.InvalidateAllVisual();
                }
                else
                {
                    Apply(RichText.caret.Position, RichText.caret.Position);
                    RichText.Document.MeasureOverride();
                    RichText.InvalidateAllVisual();

                }
            }
        }
    }
}
