/*
 * Keeps the registered formatting tools of one TextRichEditer and keeps their toolbar state in
 * step with the text. Apply runs every tool over a range and then reports the change to the
 * document. OnSelectionChanged reads the spans under a selection and checks the style, script,
 * font, size and alignment tools that match all of them, falling back to the default font, size
 * and Left alignment. GetInputDefaultSpan works the other way and builds a span from the tools'
 * current state. GetTool matches a tool by exact runtime type and GetAlignTool by alignment value,
 * and each lookup returns the first match in the order tools were added.
 */
using System;
using System.Collections.Generic;
using TextEditerControl.Document;
using RalteTec.WpfForm.WPFCanvasCore;

namespace TextEditerRichControl
{
    /// <summary>
    /// 格式化工具管理者
    /// </summary>
    public class SpanToolManager
    {
        /// <summary>
        /// Tools in the order addTool received them; Apply runs them in this order, and because the
        /// lookups return the first match, GetTool never finds a second tool of the same type.
        /// </summary>
        private List<BaseSpanTool> tools;
        private TextRichEditer richEditer;
        /// <summary>
        /// Used by OnSelectionChanged when the selection has mixed fonts or no font, and by
        /// RestTool and RestFormat.
        /// </summary>
        private string fontName_default = FontDataConfig.FONT_DEFAULT;
        /// <summary>
        /// 默认字体名称
        /// </summary>
        public string FontName_Default { get => fontName_default; set => fontName_default = value; }

        /// <summary>
        /// Used in place of a mixed or missing size, so spans of 10 and 12 make the size tool show
        /// this value, which is 10 unless FontSize_Default was changed.
        /// </summary>
        private int fontSize_default = 10;
        /// <summary>
        /// 默认字号
        /// </summary>
        public int FontSize_Default { get => fontSize_default; set => fontSize_default = value; }

        /// <summary>
        /// Only Bold, Italic and BoldAndItalic have an effect; RestFormat reads them to check the
        /// bold and italic tools for an empty document.
        /// </summary>
        private TextEditerControl.Document.FontStyleEnum fontStyle_default = TextEditerControl.Document.FontStyleEnum.Default;
        /// <summary>
        /// 默认字形
        /// </summary>
        public TextEditerControl.Document.FontStyleEnum FontStyle_Default { get => fontStyle_default; set => fontStyle_default = value; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="textRichEditer">关联的TextRichEditer</param>
        public SpanToolManager(TextRichEditer textRichEditer)
        {
            this.richEditer = textRichEditer;
            this.tools = new List<BaseSpanTool>();
        }

        /// <summary>
        /// 添加格式化工具
        /// </summary>
        /// <param name="tool"></param>
        public void addTool(BaseSpanTool tool)
        {
            tools.Add(tool);
        }

        /// <summary>
        /// Each tool applies its own format to the range first, and the document is told of the
        /// change only after all of them have run.
        /// </summary>
        public void Apply(TextViewPosition start, TextViewPosition end)
        {
            foreach (BaseSpanTool tool in tools)
            {
                tool.Apply(start, end);
            }

            // The text-change listener is removed while the document reports the change and added
            // back afterward, so that listener is not attached during OnDocumentChangle.
            richEditer.RemoveTextChangeLisenter();
            richEditer.Document.OnDocumentChangle(start, end);
            richEditer.AddTextChangeLisenter();
        }

        public void OnSelectionChanged(TextViewPosition start, TextViewPosition end)
        {
            // Plain toggle tools start unchecked; tools of exact type FontFamilyTool, FontSizeTool
            // and AlignTool are skipped and keep their state until they are set below.
            ClearCheck();
            // 判断是否拥有节点
            if (richEditer.Document.IsEmpty() && start.Line == 0 && start.Offset == 0)
            {
                RestFormat();
                TextViewPosition start_local = new TextViewPosition(0, 0);
                TextViewPosition end_local = new TextViewPosition(0, 0);
                Apply(start_local, end_local);
                richEditer.Document.MeasureOverride();
                richEditer.InvalidateAllVisual();
                return;
            }


            List<List<BaseSpan>> list = richEditer.Document.GetSelectionText(start, end);
            // containsContent becomes true as soon as any line of the selection holds at least one
            // span; a null list or lines with no spans leave it false.
            bool containsContent = false;
            if (list != null)
            {
                foreach (List<BaseSpan> lineText in list)
                {
                    foreach (BaseSpan span in lineText)
                    {
                        containsContent = true;
                    }
                }
            }

            // 文档中不包含任何元素
            if (!containsContent)
            {
                // With no spans selected the method ends here, so the toggle tools stay unchecked
                // by ClearCheck and the font, size and alignment tools stay as they were.
                return;
            }

            // -* 获取文字样式 *- //
            bool isItalic = true;
            // Each flag starts true and a span can only clear it, so a flag still true after the
            // scan holds for every span checked; fontName "-1" and fontSize -1 mark that no value
            // has been seen yet.
            bool isBold = true;
            bool isSUB = true;
            bool isSUP = true;
            bool isNormalChem = true;
            bool isSameFont = true;
            bool isSameSize = true;
            string fontName = "-1";
            float fontSize = -1;
            bool isLeft = true;
            bool isRight = true;
            bool isCenter = true;

            bool isContinueCheck = true;

            if (list != null)
            {
                foreach (List<BaseSpan> lineText in list)
                {
                    if (!isContinueCheck)
                    {
                        break;
                    }

                    foreach (BaseSpan span in lineText)
                    {
                        if (!isContinueCheck)
                        {
                            break;
                        }
                        // BoldAndItalic clears neither flag, so spans Bold and BoldAndItalic leave
                        // isBold true and isItalic false, and only the bold tool gets checked.
                        if (span.FontStyle == FontStyleEnum.Italic)
                        {
                            isBold = false;
                        }
                        else if (span.FontStyle == FontStyleEnum.BoldAndItalic)
                        {

                        }
                        else if (span.FontStyle == FontStyleEnum.Bold)
                        {
                            isItalic = false;
                        }
                        else if(span.FontStyle == FontStyleEnum.Default)
                        {
                            isItalic = false;
                            isBold = false;
                        }

                        // ChemText and ChemNum keep isNormalChem and clear both script flags, SUB
                        // and SUP keep only their own flag, and Default clears all three.
                        if (span.DrawType == DrawTypeEnum.SUB)
                        {
                            isSUP = false;
                            isNormalChem = false;
                        }
                        else if (span.DrawType == DrawTypeEnum.SUP)
                        {
                            isSUB = false;
                            isNormalChem = false;
                        }
                        else if (span.DrawType == DrawTypeEnum.ChemText)
                        {
                            isSUB = false;
                            isSUP = false;
                        }
                        else if (span.DrawType == DrawTypeEnum.ChemNum)
                        {
                            isSUB = false;
                            isSUP = false;
                        }
                        else if (span.DrawType == DrawTypeEnum.Default)
                        {
                            isSUB = false;
                            isSUP = false;
                            isNormalChem = false;
                        }

                        // Each alignment flag survives only if every span has that alignment;
                        // spans Left and Center together clear all three.
                        if (span.Align != AlignEnum.Left)
                        {
                            isLeft = false;
                        }
                        if (span.Align != AlignEnum.Right)
                        {
                            isRight = false;
                        }
                        if (span.Align != AlignEnum.Center)
                        {
                            isCenter = false;
                        }

                        // The first non-empty font is stored; after that any empty font or
                        // different name clears isSameFont, and an empty font on the first span
                        // clears it too because nothing was stored yet.
                        if (!string.IsNullOrEmpty(span.Font) && fontName.Equals("-1"))
                        {
                            fontName = span.Font;
                        }
                        else if (string.IsNullOrEmpty(span.Font) || !fontName.Equals(span.Font))
                        {
                            isSameFont = false;
                        }
                        // The first span's size replaces the -1 marker and any later size that
                        // differs clears isSameSize, so sizes 12, 12, 14 end with isSameSize
                        // false.
                        if (fontSize == -1)
                        {
                            fontSize = span.Size;
                        }
                        else if (fontSize != span.Size)
                        {
                            isSameSize = false;
                        }

                        // Scanning stops once the seven style, script, font and size flags are all
                        // false; the three alignment flags are not part of this test.
                        if (!isItalic && !isBold && !isSUB && !isSUP && !isNormalChem && !isSameSize && !isSameFont)
                        {
                            isContinueCheck = false;
                            break;
                        }
                    }
                }
            }
            // Only true flags are acted on here; the false case needs no call because ClearCheck
            // already unchecked these tools.
            if (isBold)
            {
                BaseSpanTool boldTool = (GetTool(typeof(BlodTool)));
                if (boldTool != null)
                {
                    boldTool.setCheck(true);
                }
            }
            if (isItalic)
            {
                BaseSpanTool italicTool = (GetTool(typeof(ItalicTool)));
                if (italicTool != null)
                {
                    italicTool.setCheck(true);
                }
            }
            if (isSUP)
            {
                BaseSpanTool superScriptTool = (GetTool(typeof(SuperscriptTool)));
                if (superScriptTool != null)
                {
                    superScriptTool.setCheck(true);
                }
            }
            if (isSUB)
            {
                BaseSpanTool superScriptTool = (GetTool(typeof(SubscriptTool)));
                if (superScriptTool != null)
                {
                    superScriptTool.setCheck(true);
                }
            }
            if (isNormalChem)
            {
                BaseSpanTool superScriptTool = (GetTool(typeof(ChemTool)));
                if (superScriptTool != null)
                {
                    superScriptTool.setCheck(true);
                }
            }

            // A mixed selection, or one in which no non-empty font was found, shows the default
            // font name instead.
            if (!isSameFont)
            {
                fontName = FontName_Default;
            }

            if (fontName.Equals("-1"))
            {
                fontName = FontName_Default;
            }
            BaseSpanTool tool = (GetTool(typeof(FontFamilyTool)));
            if (tool != null)
            {
                ((FontFamilyTool)tool).SetFontName(fontName);
            }

            // The size tool takes an int, so a fractional size is truncated, as 10.5 shows as 10;
            // mixed sizes show the default.
            if(!isSameSize)
            {
                fontSize = FontSize_Default;
            }
            if (fontSize == -1)
            {
                fontSize = FontSize_Default;
            }
            tool = (GetTool(typeof(FontSizeTool)));
            if (tool != null)
            {
                ((FontSizeTool)tool).SetFontSize((int)fontSize);
            }

            AlignTool alignToolLeft = GetAlignTool(AlignEnum.Left);
            AlignTool alignToolCenter = GetAlignTool(AlignEnum.Center);
            AlignTool alignToolRight = GetAlignTool(AlignEnum.Right);
            // Left wins when more than one flag is true, then Center, then Right; with no common
            // alignment the else branch checks Left.
            if (isLeft)
            {
                if (alignToolLeft != null)
                {
                    alignToolLeft.setCheck(true);
                }
                if (alignToolCenter != null)
                {
                    alignToolCenter.setCheck(false);
                }
                if (alignToolRight != null)
                {
                    alignToolRight.setCheck(false);
                }
            }
            else if (isCenter)
            {
                if (alignToolLeft != null)
                {
                    alignToolLeft.setCheck(false);
                }
                if (alignToolCenter != null)
                {
                    alignToolCenter.setCheck(true);
                }
                if (alignToolRight != null)
                {
                    alignToolRight.setCheck(false);
                }
            }
            else if (isRight)
            {
                // These lookups return the same tools as alignToolLeft, alignToolCenter and
                // alignToolRight above.
                AlignTool alignTool = GetAlignTool(AlignEnum.Left);
                if (alignTool != null)
                {
                    alignTool.setCheck(false);
                }
                alignTool = GetAlignTool(AlignEnum.Center);
                if (alignTool != null)
                {
                    alignTool.setCheck(false);
                }
                alignTool = GetAlignTool(AlignEnum.Right);
                if (alignTool != null)
                {
                    alignTool.setCheck(true);
                }
            }
            else
            {
                if (alignToolLeft != null)
                {
                    alignToolLeft.setCheck(true);
                }
                if (alignToolCenter != null)
                {
                    alignToolCenter.setCheck(false);
                }
                if (alignToolRight != null)
                {
                    alignToolRight.setCheck(false);
                }
            }
        }

        /// <summary>
        /// Builds the span for newly typed text from the tools' current state; a property whose
        /// tool is absent or unchecked keeps the value a new BaseSpan has.
        /// </summary>
        public BaseSpan GetInputDefaultSpan()
        {
            BaseSpan span = new BaseSpan();
            BaseSpanTool tool = (GetTool(typeof(FontFamilyTool)));
            if (tool != null)
            {
                FontFamilyTool fontFamilyTool = (FontFamilyTool)tool;
                span.Font = fontFamilyTool.GetFontName();
            }

            tool = (GetTool(typeof(FontSizeTool)));
            if (tool != null)
            {
                FontSizeTool fontSizeTool = (FontSizeTool)tool;
                span.Size = fontSizeTool.GetFontSize();
            }

            // Bold is set first so that a checked italic tool can upgrade it: both checked gives
            // BoldAndItalic, and italic alone gives Italic.
            tool = GetTool(typeof(BlodTool));
            if (tool != null && tool.isCheck())
            {
                span.FontStyle = FontStyleEnum.Bold;
            }
            tool = GetTool(typeof(ItalicTool));
            if (tool != null && tool.isCheck())
            {
                if (span.FontStyle == FontStyleEnum.Bold)
                {
                    span.FontStyle = FontStyleEnum.BoldAndItalic;
                }
                else
                {
                    span.FontStyle = FontStyleEnum.Italic;
                }
            }

            // Alignment is tested Right, Center, Left, and each later checked tool overwrites the
            // earlier one, so when several are checked Left beats Center and Center beats Right.
            AlignTool alignTool = GetAlignTool(AlignEnum.Right);
            if (alignTool != null && alignTool.isCheck())
            {
                span.Align = AlignEnum.Right;
            }
            alignTool = GetAlignTool(AlignEnum.Center);
            if (alignTool != null && alignTool.isCheck())
            {
                span.Align = AlignEnum.Center;
            }
            alignTool = GetAlignTool(AlignEnum.Left);
            if (alignTool != null && alignTool.isCheck())
            {
                span.Align = AlignEnum.Left;
            }

            return span;
        }


        /// <summary>
        /// Unchecks every tool except those whose exact type is FontFamilyTool, FontSizeTool or
        /// AlignTool, whose values OnSelectionChanged sets itself after a selection with content.
        /// </summary>
        private void ClearCheck()
        {
            if (tools != null)
            {
                foreach (BaseSpanTool tool in tools)
                {
                    if (tool.GetType() == typeof(FontFamilyTool) ||
                        tool.GetType() == typeof(FontSizeTool) ||
                        tool.GetType() == typeof(AlignTool))
                        continue;
                    tool.setCheck(false);
                }
            }
        }

        /// <summary>
        /// Puts every tool back to the defaults: the font name and size from the default
        /// properties, only the Left AlignTool checked, and all other tools unchecked.
        /// </summary>
        public void RestTool()
        {
            if (tools != null)
            {
                foreach (BaseSpanTool tool in tools)
                {
                    if (tool.GetType() == typeof(FontFamilyTool))
                    {
                        ((FontFamilyTool)tool).SetFontName(FontName_Default);
                    }
                    else if (tool.GetType() == typeof(FontSizeTool))
                    {
                        ((FontSizeTool)tool).SetFontSize(fontSize_default);
                    }
                    else if (tool.GetType() == typeof(AlignTool))
                    {
                        if (((AlignTool)tool).AlignEnum == AlignEnum.Left)
                        {
                            tool.setCheck(true);
                        }
                        else
                        {
                            tool.setCheck(false);
                        }
                    }
                    else
                    {
                        tool.setCheck(false);
                    }
                }
            }
        }

        /// <summary>
        /// 恢复格式
        /// </summary>
        private void RestFormat()
        {

            // Bold and italic are only ever checked here, never unchecked, so this relies on
            // ClearCheck having run first, as OnSelectionChanged does; alignment tools are left as
            // they were.
            BaseSpanTool tool = (GetTool(typeof(FontFamilyTool)));
            if (tool != null)
            {
                ((FontFamilyTool)tool).SetFontName(FontName_Default);
            }

            tool = (GetTool(typeof(FontSizeTool)));
            if (tool != null)
            {
                ((FontSizeTool)tool).SetFontSize(fontSize_default);
            }

            if (fontStyle_default == FontStyleEnum.Bold || fontStyle_default == FontStyleEnum.BoldAndItalic)
            {
                BaseSpanTool boldTool = (GetTool(typeof(BlodTool)));
                if (boldTool != null)
                {
                    boldTool.setCheck(true);
                }
            }
            if (fontStyle_default == FontStyleEnum.Italic || fontStyle_default == FontStyleEnum.BoldAndItalic)
            {
                BaseSpanTool italicTool = (GetTool(typeof(ItalicTool)));
                if (italicTool != null)
                {
                    italicTool.setCheck(true);
                }
            }
            // The chem tool follows the editor's IsNodeText flag rather than the default style,
            // and it is the one toggle set both ways here.
            tool = (GetTool(typeof(ChemTool)));
            if (tool != null)
            {
                ChemTool chemTool = (ChemTool)tool;
                if (richEditer.IsNodeText)
                {
                    chemTool.setCheck(true);
                }
                else
                {
                    chemTool.setCheck(false);
                }
            }
            return;
        }

        /// <summary>
        /// 得到某个格式工具的管理者
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private BaseSpanTool GetTool(global::System.Type t)
        {
            // Compares exact runtime types, so a subclass of t does not match; returns null when
            // no tool matches.
            if (tools != null)
            {
                foreach (BaseSpanTool span in tools)
                {
                    if (span.GetType() == t)
                    {
                        return span;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 得到对齐的工具
        /// </summary>
        /// <param name="align"></param>
        /// <returns></returns>
        private AlignTool GetAlignTool(AlignEnum align)
        {
            if (tools != null)
            {
                // Unlike GetTool this uses is, so subclasses of AlignTool also match; the first
                // tool with the requested alignment is returned, or null.
                foreach (BaseSpanTool span in tools)
                {
                    if (span is AlignTool)
                    {
                        AlignTool alignTool = (AlignTool)span;
                        if (alignTool.AlignEnum == align)
                        {
                            return alignTool;
                        }
                    }
                }
            }
            return null;
        }

    }
}
