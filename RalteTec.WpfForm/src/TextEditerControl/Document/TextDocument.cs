using RalteTec.WpfForm.WPFCanvasCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace TextEditerControl.Document
{
    /// <summary>
    /// The text of a TextEditor: lines of styled spans. Every edit measures the lines again,
    /// moves the caret behind the edit and reports the changed range to the editor.
    /// </summary>
    public class TextDocument
    {
        /// <summary>
        /// Never empty: the constructor and Clear add a line, and Remove keeps the first line of a
        /// range.
        /// </summary>
        private readonly List<DocumentlLine> lines = new List<DocumentlLine>();

        /// <summary>
        /// Widest a line may be laid out (lines are not wrapped).
        /// </summary>
        public double MAX_WIDTH = 100000;

        public TextDocument(TextEditor editor)
        {
            Editor = editor;
            lines.Add(new DocumentlLine(this));
        }

        public TextEditor Editor { get; }

        public double Width { get; private set; }

        public double Height { get; private set; }

        public List<DocumentlLine> GetLines()
        {
            return lines;
        }

        public DocumentlLine GetLine(TextViewPosition position)
        {
            // Null instead of an exception for a null or out-of-range position.
            return position != null && position.Line >= 0 && position.Line < lines.Count ? lines[position.Line] : null;
        }

        public bool IsEmpty()
        {
            // True for one empty line and for several.
            return lines.All(line => line.Length() == 0);
        }

        public void Clear()
        {
            lines.Clear();
            lines.Add(new DocumentlLine(this));
            MeasureOverride();
        }

        public void Insert(TextViewPosition position, string text)
        {
            Insert(position, ToSpans(text));
        }

        public void Insert(TextViewPosition position, List<List<BaseSpan>> content)
        {
            if (content == null || content.Count == 0)
            {
                return;
            }
            // Out-of-range positions move to the nearest valid one.
            position = Clamp(position);
            DocumentlLine line = lines[position.Line];
            (List<BaseSpan> left, List<BaseSpan> right) = Split(line.Spans, position.Offset);
            // Example: inserting the two lines "1" and "2" at offset 2 of "abcd" leaves "ab1" and
            // "2cd", ending at the next line, offset 1.
            line.Spans.Clear();
            line.Spans.AddRange(left);
            // Clones keep the caller's spans out of the document.
            line.Spans.AddRange(content[0].Select(span => (BaseSpan)span.Clone()));
            DocumentlLine last = line;
            for (int i = 1; i < content.Count; i++)
            {
                last = new DocumentlLine(this);
                last.Spans.AddRange(content[i].Select(span => (BaseSpan)span.Clone()));
                lines.Insert(position.Line + i, last);
            }
            // Taken before the right part is added, so end lies just after the inserted text.
            int endOffset = last.Length();
            last.Spans.AddRange(right);
            var end = new TextViewPosition(position.Line + content.Count - 1, endOffset);
            Changed(position, end);
        }

        public void ReplaceSelectionWithText(TextViewPosition start, TextViewPosition end, string text)
        {
            ReplaceSelectionWithText(start, end, ToSpans(text));
        }

        public void ReplaceSelectionWithText(TextViewPosition start, TextViewPosition end, List<List<BaseSpan>> content)
        {
            Remove(start, end);
            // Content without any text, such as an empty string or only line breaks, inserts
            // nothing; the selection is still deleted.
            if (content != null && content.Count > 0 && content.Any(line => line.Any(span => span.Text.Length > 0)))
            {
                Insert(start, content);
            }
        }

        /// <summary>
        /// Deletes the text between start and end (in either order).
        /// </summary>
        public void Remove(TextViewPosition start, TextViewPosition end)
        {
            Selection range = Selection.SortPostion(new Selection(Clamp(start), Clamp(end)));
            DocumentlLine first = lines[range.Start.Line];
            List<BaseSpan> left = Split(first.Spans, range.Start.Offset).Item1;
            List<BaseSpan> right = Split(lines[range.End.Line].Spans, range.End.Offset).Item2;
            // The count is zero when the range lies on one line.
            lines.RemoveRange(range.Start.Line + 1, range.End.Line - range.Start.Line);
            first.Spans.Clear();
            first.Spans.AddRange(left);
            first.Spans.AddRange(right);
            // Caret and reported range both collapse to the start.
            Changed(range.Start, range.Start);
        }

        /// <summary>
        /// Copies of the spans between start and end, line by line.
        /// </summary>
        public List<List<BaseSpan>> GetSelectionText(TextViewPosition start, TextViewPosition end)
        {
            Selection range = Selection.SortPostion(new Selection(Clamp(start), Clamp(end)));
            var result = new List<List<BaseSpan>>();
            for (int i = range.Start.Line; i <= range.End.Line; i++)
            {
                List<BaseSpan> spans = lines[i].Spans;
                int from = i == range.Start.Line ? range.Start.Offset : 0;
                int to = i == range.End.Line ? range.End.Offset : lines[i].Length();
                // Cut at the end first; the start offset is unchanged by that cut.
                result.Add(Split(Split(spans, to).Item1, from).Item2);
            }
            return result;
        }

        /// <summary>
        /// After the tools restyled spans: joins neighbouring spans of one style and lays the
        /// lines out again.
        /// </summary>
        public void OnDocumentChangle(TextViewPosition start, TextViewPosition end)
        {
            // Merges across every line, not just between start and end.
            foreach (DocumentlLine line in lines)
            {
                // Runs backwards so RemoveAt does not shift spans still to visit; a run of equal
                // spans collapses into its first.
                for (int i = line.Spans.Count - 1; i > 0; i--)
                {
                    BaseSpan a = line.Spans[i - 1];
                    BaseSpan b = line.Spans[i];
                    if (SameStyle(a, b))
                    {
                        a.Text += b.Text;
                        line.Spans.RemoveAt(i);
                    }
                }
            }
            // Repaints without calling OnDocumentChanged.
            MeasureOverride();
        }

        /// <summary>
        /// Measures every line, stacks them and aligns them as the first span asks.
        /// </summary>
        public void MeasureOverride()
        {
            BuildLine();
            Editor.InvalidateAllVisual();
        }

        public void BuildLine()
        {
            double top = 0;
            Width = 0;
            foreach (DocumentlLine line in lines)
            {
                line.BuildLine(MAX_WIDTH);
                line.Top = top;
                top += line.Height;
                Width = Math.Max(Width, line.Width);
            }
            Height = top;
            // One alignment for all lines, taken from the first span in the document; Left when
            // there are no spans.
            AlignEnum align = lines.SelectMany(line => line.Spans).Select(span => span.Align).DefaultIfEmpty(AlignEnum.Left).First();
            foreach (DocumentlLine line in lines)
            {
                line.DrawStartX = align == AlignEnum.Center ? (Width - line.Width) / 2 : align == AlignEnum.Right ? Width - line.Width : 0;
            }
        }

        /// <summary>
        /// Size of the first character's span (node text is placed by the centre of its first
        /// character).
        /// </summary>
        public KDCRichSize GetFirstChaSpanSize()
        {
            // Empty spans are skipped; an empty document gives 0 by 0.
            BaseSpan first = lines.SelectMany(line => line.Spans).FirstOrDefault(span => span.Text.Length > 0);
            if (first == null)
            {
                return new KDCRichSize(0, 0);
            }
            BaseSpan character = (BaseSpan)first.Clone();
            character.Text = first.Text.Substring(0, 1);
            Size size = character.Measure();
            return new KDCRichSize((float)size.Width, (float)size.Height) { OffsetY = (float)character.Offset };
        }

        public TextViewPosition EndPosition()
        {
            return new TextViewPosition(lines.Count - 1, lines[lines.Count - 1].Length());
        }

        private void Changed(TextViewPosition start, TextViewPosition end)
        {
            foreach (DocumentlLine line in lines)
            {
                // Splits at span edges leave empty spans; they are dropped, but empty lines stay.
                line.Spans.RemoveAll(span => span.Text.Length == 0);
            }
            BuildLine();
            // Layout is done first, so the editor sees the new line sizes.
            Editor.OnDocumentChanged(start, end);
        }

        private TextViewPosition Clamp(TextViewPosition position)
        {
            // A null position counts as 0,0; the line is clamped first because it bounds the
            // offset.
            int line = Math.Max(0, Math.Min(position?.Line ?? 0, lines.Count - 1));
            int offset = Math.Max(0, Math.Min(position?.Offset ?? 0, lines[line].Length()));
            return new TextViewPosition(line, offset);
        }

        private List<List<BaseSpan>> ToSpans(string text)
        {
            var result = new List<List<BaseSpan>>();
            // CRLF, CR and LF each break a line; null or empty text gives one empty span. Each
            // line gets a fresh default span.
            foreach (string part in (text ?? "").Replace("\r\n", "\n").Replace('\r', '\n').Split('\n'))
            {
                BaseSpan span = Editor.GetInputDefaultSpan();
                span.Text = part;
                result.Add(new List<BaseSpan> { span });
            }
            return result;
        }

        /// <summary>
        /// Copies of the spans before and after a line offset.
        /// </summary>
        private static (List<BaseSpan>, List<BaseSpan>) Split(List<BaseSpan> spans, int offset)
        {
            var left = new List<BaseSpan>();
            var right = new List<BaseSpan>();
            foreach (BaseSpan span in spans)
            {
                int length = span.Text.Length;
                // offset is relative to the current span; a span ending exactly at the cut goes
                // left.
                if (offset >= length)
                {
                    left.Add((BaseSpan)span.Clone());
                }
                else if (offset <= 0)
                {
                    right.Add((BaseSpan)span.Clone());
                }
                else
                {
                    BaseSpan head = (BaseSpan)span.Clone();
                    head.Text = span.Text.Substring(0, offset);
                    BaseSpan tail = (BaseSpan)span.Clone();
                    tail.Text = span.Text.Substring(offset);
                    left.Add(head);
                    right.Add(tail);
                }
                // Goes negative past the cut, which sends every later span right.
                offset -= length;
            }
            return (left, right);
        }

        private static bool SameStyle(BaseSpan a, BaseSpan b)
        {
            // Size is compared exactly, fonts and colours as case-sensitive strings.
            return a.Font == b.Font && a.Size == b.Size && a.Color == b.Color && a.DrawType == b.DrawType
                && a.FontStyle == b.FontStyle && a.Align == b.Align;
        }
    }
}
