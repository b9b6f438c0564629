/*
 * Adds a chemical-formula attribute held in a span's DrawType. Applying it cuts the chosen text
 * into runs of digits and runs of other characters, marking digit runs ChemNum and the rest
 * ChemText. Removal resets DrawType to Default through the base RemoveFontStyle. ApplyFontStyle
 * keeps the base span cutting, but every covered piece goes through getChemSpans, which splits the
 * text with SeparateLable and makes one clone of the source span per run. Because DrawType holds a
 * single value, this attribute replaces a subscript or superscript on the same text.
 */
using System;
using System.Collections.Generic;
using TextEditerControl.Document;

namespace TextEditerRichControl
{
    public class ChemTool : BaseSpanTool
    {
        public ChemTool(BaseToolView toolView) : base(toolView)
        {

        }

        /// <summary>
        /// A span counts as styled if it has either chem kind, so removal clears both kinds alike.
        /// </summary>
        protected override bool checkStyle(BaseSpan span)
        {
            if (span.DrawType == DrawTypeEnum.ChemText | span.DrawType == DrawTypeEnum.ChemNum)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reached only in the empty-span case, where there is no text to split, so ChemText is
        /// used.
        /// </summary>
        protected override TextEditerControl.Document.BaseSpan AddProperty(BaseSpan span)
        {
            span.DrawType = DrawTypeEnum.ChemText;
            return span;
        }

        protected override TextEditerControl.Document.BaseSpan RemoveProperty(TextEditerControl.Document.BaseSpan span)
        {
            span.DrawType =  DrawTypeEnum.Default;
            return span;
        }

        public override void ApplyFontStyle(TextEditerControl.Document.DocumentlLine line, int start, int end)
        {
            int startSpanOffset;
            int endSpanOffset;
            int startIndex = FindSpan(line, start, out startSpanOffset);
            int endIndex = FindSpan(line, end, out endSpanOffset);
            if (startIndex == endIndex && endIndex == -1)
            {
                return;
            }
            // When the range lies inside one span, the result is an unchanged head, chem runs for
            // the middle and an unchanged tail. For span "xH2Oy" with offsets 1..4 this gives "x",
            // "H" (ChemText), "2" (ChemNum), "O" (ChemText), "y".
            if (startIndex == endIndex)
            {
                TextEditerControl.Document.BaseSpan span = line.Spans[startIndex];
                List<TextEditerControl.Document.BaseSpan> spans = new List<TextEditerControl.Document.BaseSpan>();

                if (startSpanOffset > 0)
                {
                    TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                    newSpan.Text = span.Text.Substring(0, startSpanOffset);
                    spans.Add(newSpan);
                }
                if ((endSpanOffset - startSpanOffset) > 0)
                {
                    string text = span.Text.Substring(startSpanOffset, endSpanOffset - startSpanOffset);
                    List<TextEditerControl.Document.BaseSpan> resSpans = getChemSpans(span, text);
                    spans.AddRange(resSpans);
                }
                if (endSpanOffset < span.Text.Length)
                {
                    TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                    newSpan.Text = span.Text.Substring(endSpanOffset, span.Text.Length - endSpanOffset);
                    spans.Add(newSpan);
                }

                if (spans.Count == 0 && String.IsNullOrEmpty(span.Text))
                {
                    TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                    newSpan = AddProperty(newSpan);
                    spans.Add(newSpan);
                }
                if (spans.Count > 0)
                {
                    line.Spans.RemoveAt(startIndex);
                    line.Spans.InsertRange(startIndex, spans);
                }
            }
            else
            {
                List<BaseSpan> spans = new List<BaseSpan>();
                for (int i = startIndex; i <= endIndex; i++)
                {
                    BaseSpan span = line.Spans[i];
                    spans.Add(span);
                }

                for (int i = 0; i < spans.Count; i++)
                {
                    BaseSpan span = spans[i];
                    int resIndex = line.Spans.IndexOf(span);
                    // First span: the head before startSpanOffset is unchanged and the remainder
                    // is split into chem runs; if the offset sits at the span's end, only the
                    // unchanged head is left.
                    if (i == 0)
                    {
                        List<BaseSpan> newSpans = new List<BaseSpan>();
                         if (startSpanOffset > 0)
                            {
                                BaseSpan newSpan = (BaseSpan)span.Clone();
                                newSpan.Text = span.Text.Substring(0, startSpanOffset);
                                newSpans.Add(newSpan);
                            }
                        if (startSpanOffset < span.Text.Length)
                        {
                              
                                string text = span.Text.Substring(startSpanOffset, span.Text.Length - startSpanOffset);

                                List<TextEditerControl.Document.BaseSpan> resSpans = getChemSpans(span, text);
                                newSpans.AddRange(resSpans);
                        }
                        if (newSpans.Count > 0)
                        {
                            line.Spans.RemoveAt(resIndex);
                            line.Spans.InsertRange(resIndex, newSpans);
                        }
                    }
                    else if (i == spans.Count - 1)
                    {
                        List<BaseSpan> newSpans = new List<BaseSpan>();
                        if (endSpanOffset > 0)
                        {
                            string text = span.Text.Substring(0, endSpanOffset);
                            List<TextEditerControl.Document.BaseSpan> resSpans = getChemSpans(span, text);
                            newSpans.AddRange(resSpans);
                        }
                        if (endSpanOffset < span.Text.Length)
                        {
                            BaseSpan newSpan = (BaseSpan)span.Clone();
                            newSpan.Text = span.Text.Substring(endSpanOffset, span.Text.Length - endSpanOffset);
                            newSpans.Add(newSpan);
                        }
                        if (newSpans.Count > 0)
                        {
                            line.Spans.RemoveAt(resIndex);
                            line.Spans.InsertRange(resIndex, newSpans);
                        }
                    }
                    else
                    {
                        // A middle span is split whole; an empty span gives no runs and is kept as
                        // it was.
                        List<BaseSpan> newSpans = getChemSpans(span, span.Text);
                        if (newSpans.Count > 0)
                        {
                            line.Spans.RemoveAt(resIndex);
                            line.Spans.InsertRange(resIndex, newSpans);
                        }
                    }
                }
            }
            line.BuildLine(line.Document.MAX_WIDTH);
        }


        /// <summary>
        /// Clones the source span once per run so each piece keeps its font and other attributes.
        /// The kind comes from the run's first character, since each run is either all digits or
        /// all non-digits.
        /// </summary>
        private List<BaseSpan> getChemSpans(BaseSpan span,string text)
        {
            List<BaseSpan> spans = new List<BaseSpan>();
            List<string> labels = SeparateLable(text);
            for (int i = 0; i < labels.Count; i++)
            {
                string label = labels[i];
                if (!String.IsNullOrEmpty(label))
                {
                    BaseSpan newSpan = (BaseSpan)span.Clone();
                    if (Char.IsDigit(label[0]))
                    {
                        newSpan.DrawType = DrawTypeEnum.ChemNum;
                    }
                    else
                    {
                        newSpan.DrawType=DrawTypeEnum.ChemText;
                    }
                    newSpan.Text = label;
                    spans.Add(newSpan);
                }
            }
            return spans;
        }

        /// <summary>
        /// Groups consecutive characters into alternating runs of digits and non-digits using
        /// Char.IsDigit, which accepts any Unicode decimal digit. "CuSO4" gives "CuSO" and "4";
        /// "12ab3" gives "12", "ab" and "3"; an empty string gives an empty list.
        /// </summary>
        private List<string> SeparateLable(string label)
        {
            List<string> resStrings = new List<string>();
            char last = ' ';
            foreach (char c in label)
            {
                // The first character always opens a run, so the starting value of last never
                // affects the result.
                if (resStrings.Count == 0)
                {
                    resStrings.Add(c.ToString());
                }
                else
                {
                    // A new run starts only when the character's digit-ness differs from the
                    // previous one.
                    if (Char.IsDigit(c))
                    {
                        if (Char.IsDigit(last))
                        {
                            resStrings[resStrings.Count - 1] += c.ToString();
                        }
                        else
                        {
                            resStrings.Add(c.ToString());
                        }
                    }
                    else
                    {
                        if (Char.IsDigit(last))
                        {
                            resStrings.Add(c.ToString());
                        }
                        else
                        {
                            resStrings[resStrings.Count - 1] += c.ToString();
                        }
                    }
                }
                last = c;
            }
            return resStrings;
        }
    }
}
