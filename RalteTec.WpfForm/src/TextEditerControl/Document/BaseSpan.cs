/*
 * Holds one run of text with its font, size, colour, style, alignment and draw type, and turns it
 * into WPF FormattedText objects for drawing, a measured size, and an HTML span. GetFormatted
 * caches the FormattedText list built by ReBuild, and assigning Text empties that cache so the
 * next call rebuilds it. Measure and MeasureType fill Width, Height and, for subscript,
 * superscript and chemical-number runs, Offset; MeasureType derives height from font-family
 * metrics and character classes, not from the FormattedText height. When Font is the symbol font,
 * text is split into runs of KD symbols and other characters, and the non-symbol runs use the
 * default font.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using RalteTec.WpfForm.HelpToolClass;
using RalteTec.WpfForm.WPFCanvasCore;

namespace TextEditerControl.Document
{
    /// <summary>
    /// 分段的属性，字体样式
    /// </summary>
    public class BaseSpan : ICloneable
    {

        /// <summary>
        /// Text is never null unless a caller assigns null; SpliteTextBySymbol, convertText and
        /// NewMeasure all read it directly.
        /// </summary>
        private string text = "";
        //属性  
        public string Text
        {
            set
            {
                // Emptying the cache makes GetFormatted call ReBuild with the new text; the other
                // style setters leave the cache as it is.
                formattedTexts.Clear();
                text = value;
            }
            get { return text; }
        }
        protected string font = "Arial";//字体

        public string Font
        {
            set { font = value; }
            get { return font; }
        }
        protected float size = 10;//字体大小

        public float Size
        {
            set { size = value; }
            get { return size; }
        }
        protected string color = "#FF000000";//字体颜色

        public string Color
        {
            set { color = value; }
            get { return color; }
        }
        /// <summary>
        /// Set by Measure and MeasureType from the measured height, so it only changes for SUB,
        /// ChemNum or SUP runs with non-empty text.
        /// </summary>
        protected double offset;
        /// <summary>
        /// 文字和第一行基准线的距离  下标的为正,上标为负
        /// </summary>
        public double Offset
        {
            get { return offset; }
            set { offset = value; }
        }
        /// <summary>
        /// When true, Measure and MeasureType return the stored Width and Height without
        /// recomputing; ReBuild sets it back to false.
        /// </summary>
        private bool isMeasure;
        public double Width
        {
            get;
            set;
        }

        public double Height
        {
            get;
            set;
        }

        public BaseSpan()
        {

        }
        protected DrawTypeEnum drawType;

        public DrawTypeEnum DrawType
        {
            get { return drawType; }
            set { drawType = value; }
        }
        protected FontStyleEnum fontStyle = FontStyleEnum.Default;

        public FontStyleEnum FontStyle
        {
            get { return fontStyle; }
            set { fontStyle = value; }
        }
        protected AlignEnum align = AlignEnum.Left;

        public AlignEnum Align
        {
            get { return align; }
            set { align = value; }
        }

        /// <summary>
        /// Cache filled by ReBuild: one entry for ordinary fonts, one per symbol or non-symbol run
        /// for the symbol font, or none when symbol-font text is empty.
        /// </summary>
        private List<FormattedText> formattedTexts = new List<FormattedText>();

        public List<FormattedText> GetFormatted()
        {
            // An empty list means "not built yet", so symbol-font spans with empty text run
            // ReBuild again on every call.
            if (formattedTexts.Count == 0)
            {
                ReBuild();
            }
            return formattedTexts;
        }

        /// <summary>
        /// 重新计算绘制所需的单元
        /// </summary>
        public void ReBuild()
        {
            isMeasure = false;
            formattedTexts.Clear();

            // With the symbol font, each KD-symbol run keeps Font while each run of other
            // characters has its typeface switched to FONT_DEFAULT, because the run type is
            // checked on its first character.
            if (Font.Equals(FontDataConfig.FONT_SYMBOL))
            {
                foreach (string str in SpliteTextBySymbol())
                {
                    if (!string.IsNullOrEmpty(str))
                    {

                        //构造格式化字符串
                        FormattedText formattedText = NewMeasure(str);
                        //为Symbol字体时,如果不是判断是否为kd的符号
                        if (!KDSymbolTool.IsKDSymbol(str[0]))
                        {
                            Typeface face = new Typeface(FontDataConfig.FONT_DEFAULT);

                            formattedText.SetFontTypeface(face);
                        }
                        formattedTexts.Add(formattedText);
                    }
                }
            }
            else
            {
                //构造格式化字符串
                FormattedText formattedText = NewMeasure(Text);
                formattedTexts.Add(formattedText);
            }
        }

        /// <summary>
        /// 计算高宽
        /// </summary>
        public Size Measure()
        {
            // Both branches start Width and Height at zero so symbol runs can be summed and maxed
            // into them.
            if (!isMeasure)
            {
                Width = 0;
                Height = 0;

                if (Font.Equals(FontDataConfig.FONT_SYMBOL))
                {
                    foreach (string str in SpliteTextBySymbol())
                    {
                        if (!string.IsNullOrEmpty(str))
                        {
                            // The clone has an empty cache and copies style and text, so changing
                            // its font and text here leaves this span untouched.
                            BaseSpan span = (BaseSpan)this.Clone();

                            //为Symbol字体时,如果不是判断是否为kd的符号
                            if (!KDSymbolTool.IsKDSymbol(str[0]))
                            {
                                span.font = FontDataConfig.FONT_DEFAULT;

                            }
                            span.text = str;
                            Size sizeSplit = span.mMeasure();
                            Width += sizeSplit.Width;
                            // Runs sit side by side: widths add, height is the tallest run. Runs
                            // of width 12 and 8 with heights 15 and 18 give 20 by 18.
                            Height = Math.Max(Height, sizeSplit.Height);
                        }
                    }
                }
                else
                {
                    Size size = mMeasure();
                    Width = size.Width;
                    Height = size.Height;
                }

                if (string.IsNullOrEmpty(text))
                {
                    // An empty run keeps its measured width but takes the height of a sample line
                    // of letters, so blank spans still take up line height; Offset is left
                    // unchanged.
                    Height = DefaultHeight();
                }
                else
                {
                    //调整offset的偏移
                    if (DrawType == DrawTypeEnum.SUB || DrawType == DrawTypeEnum.ChemNum)
                    {
                        // Subscripts move down by 80% of their own height and superscripts up by
                        // 30%: a height of 20 gives Offset 16 for SUB or ChemNum and -6 for SUP.
                        Offset = Height * 0.8f;
                    }
                    else if (DrawType == DrawTypeEnum.SUP)
                    {
                        Offset = Height * -0.3f;
                    }
                }
            }
            return new Size(Width, Height);
        }
        /// <summary>
        /// 计算类型
        /// </summary>
        public Size MeasureType()
        {
            if (!isMeasure)
            {
                Width = 0;
                Height = 0;

                if (string.IsNullOrEmpty(Text))
                {
                    Height = DefaultHeight();
                }
                else
                {
                    // The locals track the same values as Width and Height and feed the Offset
                    // step below.
                    double width = 0, height = 0;

                    if (Font.Equals(FontDataConfig.FONT_SYMBOL))
                    {
                        foreach (string str in SpliteTextBySymbol())
                        {
                            if (!string.IsNullOrEmpty(str))
                            {
                                BaseSpan span = (BaseSpan)this.Clone();

                                //为Symbol字体时,如果不是判断是否为kd的符号
                                if (!KDSymbolTool.IsKDSymbol(str[0]))
                                {
                                    span.font = FontDataConfig.FONT_DEFAULT;

                                }
                                span.text = str;
                                // Each run is measured with the metric rules in mMeasureType,
                                // using the clone's font.
                                Size sizeSplit = span.mMeasureType();
                                width += sizeSplit.Width;
                                height = Math.Max(height, sizeSplit.Height);

                                Width += sizeSplit.Width;
                                Height = Math.Max(Height, sizeSplit.Height);
                            }
                        }

                    }
                    else
                    {
                        Size size = mMeasureType();
                        width = size.Width;
                        height = size.Height;

                        Width = size.Width;
                        Height = size.Height;
                    }

                    //调整offset的偏移
                    if (DrawType == DrawTypeEnum.SUB || DrawType == DrawTypeEnum.ChemNum)
                    {
                        Offset = height * 0.8f;
                    }
                    else if (DrawType == DrawTypeEnum.SUP)
                    {
                        Offset = height * -0.3f;
                    }
                }

            }
            return new Size(Width, Height);
        }
        /// <summary>
        /// 计算高宽
        /// </summary>
        private Size mMeasure()
        {
            // Width includes trailing spaces so that runs ending in spaces still advance the caret
            // position.
            FormattedText formattedText = NewMeasure(Text);
            double width = formattedText.WidthIncludingTrailingWhitespace;
            double height = formattedText.Height;

            return new Size(width, height);
        }
        /// <summary>
        /// 计算类型
        /// </summary>
        private Size mMeasureType()
        {
            // Width comes from the scaled FormattedText, while every height below is rebuilt from
            // font-family metrics at the unscaled Size, so the FormattedText height is always
            // overwritten.
            double width = 0, height = 0;

            FormattedText formattedText = NewMeasure(Text);

            width = formattedText.WidthIncludingTrailingWhitespace;
            height = formattedText.Height;

            Typeface typeface = new Typeface(Font);
            double lineSpacing = Size * typeface.FontFamily.LineSpacing;
            double baseLine = Size * typeface.FontFamily.Baseline;


            // Example with Size 10, LineSpacing 1.2 and Baseline 0.9: lineSpacing 12, baseLine 9,
            // gap 3, CapitalLocate 6, upLowerLocate 3, mLowerLocate 2.25, upMLowerLocate 3.75.
            double gap = lineSpacing - baseLine;
            double CapitalLocate = lineSpacing / 2;

            double upLowerLocate = CapitalLocate - gap;

            double mLowerLocate = gap * 3 / 4;
            double upMLowerLocate = CapitalLocate - mLowerLocate;

            //如果含有中文
            if (KDStringUtil.HasChinese(text))
            {
                // With the example metrics: 3.75 + 3 + 1.125 + 1.5 = 9.375, or 10.875 when a
                // descending lowercase letter is also present.
                height = upMLowerLocate + upLowerLocate + mLowerLocate / 2 + gap / 2;
                if (KDStringUtil.HasLowercaseDown(text))
                {
                    height += gap / 2;//再加一个小写
                }
            }//如果含有小写，则高度为小写的上到下的高度
            else if (KDStringUtil.HasLowercase(text))
            {
                // Base lowercase height with the example metrics is 3 + 1.875 = 4.875; adding
                // capitals gives 6.75, and a descender as well gives 9.75.
                height = upLowerLocate + upMLowerLocate / 2;
                bool down = KDStringUtil.HasLowercaseDown(text);
                bool up = KDStringUtil.HasLowercaseUp(text);
                //再判断是否有大写
                if (KDStringUtil.HasCapital(text))
                {
                    height += upMLowerLocate / 2;
                    if (down)
                    {
                        height += gap;
                    }
                }
                else if (up && down)
                {
                    // Only the last match applies: an ascender plus a descender adds 1.875 + 3, an
                    // ascender alone 1.875, and a descender alone 3.
                    height += upMLowerLocate / 2 + gap;
                }
                else if (up)
                {
                    height += upMLowerLocate / 2;
                }
                else if (down)
                {
                    height += gap;
                }
            }
            else if (KDStringUtil.HasCapital(text) || KDStringUtil.HasNumber(text))
            {//大写的上到下是大写的高度
                // Capitals or digits with no lowercase and no Chinese give 3.75 + 3 = 6.75 with
                // the example metrics.
                height = upMLowerLocate + upLowerLocate;
            }
            else
            {
                // Text with none of these character classes, for example only punctuation, falls
                // back to the full line spacing.
                height = lineSpacing;
            }
            return new Size(width, height);
        }



        private FormattedText NewMeasure(string text)
        {
            Typeface typeface = new Typeface(Font);
            CultureInfo ci = CultureInfo.GetCultureInfo("zh-CN");
            string currentText = text;
            // Drawn size is Size × 1.3, further × 0.6 for ChemNum, SUB or SUP: size 10 gives 13,
            // or 7.8 for those draw types.
            float currentSize = size * 1.3f;
            if (DrawType == DrawTypeEnum.ChemNum || DrawType == DrawTypeEnum.SUB || DrawType == DrawTypeEnum.SUP)
            {
                currentSize *= 0.6f;
            }
            // The brush is always black here; the Color property is not applied to the
            // FormattedText.
            FormattedText formattedText = new FormattedText(currentText,
            ci,
            FlowDirection.LeftToRight,
            typeface,
            currentSize,
            Brushes.Black);
            if (fontStyle == FontStyleEnum.Bold || fontStyle == FontStyleEnum.BoldAndItalic)
            {
                formattedText.SetFontWeight(FontWeights.Bold);
            }
            if (fontStyle == FontStyleEnum.Italic || fontStyle == FontStyleEnum.BoldAndItalic)
            {
                formattedText.SetFontStyle(FontStyles.Italic);
            }
            return formattedText;
        }

        /// <summary>
        /// 根据符号进行分割一个字符串
        /// </summary>
        /// <returns></returns>
        private List<string> SpliteTextBySymbol()
        {
            // Groups consecutive characters by whether IsKDSymbol is true. With S for symbol
            // characters and N for others, "NNSSN" becomes ["NN","SS","N"]. Empty Text gives an
            // empty list.
            List<string> result = new List<string>();
            char[] chars = Text.ToCharArray();
            char lastChar = ' ';
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                if (i == 0)
                {
                    // The first character always starts a run, so the initial value of lastChar is
                    // never compared.
                    result.Add(c + "");
                    lastChar = c;
                }
                else
                {
                    if (KDSymbolTool.IsKDSymbol(c))
                    {
                        if (KDSymbolTool.IsKDSymbol(lastChar))
                        {
                            // Same class as the previous character: append to the current run; a
                            // change of class opens a new run below.
                            result[result.Count - 1] += c;
                        }
                        else
                        {
                            result.Add(c + "");
                        }

                    }
                    else
                    {
                        if (KDSymbolTool.IsKDSymbol(lastChar))
                        {
                            result.Add(c + "");
                        }
                        else
                        {
                            result[result.Count - 1] += c;
                        }
                    }
                    lastChar = c;
                }
            }
            return result;
        }

        /// <summary>
        /// 获取默认的一个高度
        /// </summary>
        /// <returns></returns>
        public double DefaultHeight()
        {
            // Uses the raw size without the 1.3 factor or draw-type scaling, and without bold or
            // italic.
            Typeface typeface = new Typeface(Font);
            CultureInfo ci = CultureInfo.GetCultureInfo("zh-CN");
            // The letter sample makes the height depend only on font and size, not on the span's
            // own characters.
            string currentText = "AaBbCcDdEeFfGgHhIiJjKkLlMmNnOoPpQqRrSsTtUuVvWwXxYyZz";
            FormattedText formattedText = new FormattedText(currentText,
            ci,
            FlowDirection.LeftToRight,
            typeface,
            size,
            Brushes.Black);
            return formattedText.Height;
        }
        /// <summary>
        /// 转换为html
        /// </summary>
        /// <returns></returns>
        public string ToHtml()
        {
            // Output has the form <span font="…" size="…" fstyle="n" drawtype="n" color="…"
            // align="n">text</span>, with the enums written as their integer values.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("<span");
            strBuilder.Append(" font=" + "\"" + font + "\"");
            strBuilder.Append(" size=" + "\"" + size + "\"");
            strBuilder.Append(" fstyle=" + "\"" + (int)fontStyle + "\"");
            strBuilder.Append(" drawtype=" + "\"" + (int)drawType + "\"");
            strBuilder.Append(" color=" + "\"" + color + "\"");
            strBuilder.Append(" align=" + "\"" + (int)align + "\"");
            strBuilder.Append(">");
            // Only the text goes through convertText; the attribute values are written as they
            // are.
            strBuilder.Append(convertText(text));
            strBuilder.Append("</span>");

            return strBuilder.ToString();
        }

        private string convertText(string text)
        {
            // Example: "a<b c\n" becomes "a&lt;b&nbsp;c<br/>"; all other characters pass through
            // unchanged.
            string result = "";
            foreach (char c in text)
            {
                if (c == '>')
                {
                    result += "&gt;";
                }
                else if (c == '<')
                {
                    result += "&lt;";
                }
                else if (c == ' ')
                {
                    result += "&nbsp;";
                }
                else if (c == '\n')
                {
                    result += "<br/>";
                }
                else
                {
                    result += c + "";
                }
            }
            return result;
        }

        /// <summary>
        /// Copies style fields, offset and text only; Width, Height, isMeasure and the
        /// FormattedText cache start fresh. Measure and MeasureType depend on this so that a cloned
        /// run is measured with its own font and text.
        /// </summary>
        public object Clone()
        {
            BaseSpan span = new BaseSpan();
            span.font = font;
            span.size = size;
            span.drawType = drawType;
            span.fontStyle = fontStyle;
            span.color = color;
            span.align = align;
            span.offset = offset;
            span.text = text;
            return span;
        }
    }
}
