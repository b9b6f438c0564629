using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace TextEditerControl.Document
{
    /// <summary>
    /// One line of the rich-text document: its spans side by side, measured by BuildLine. Top
    /// and DrawStartX (the indent of centred or right-aligned lines) are set by the document.
    /// </summary>
    public class DocumentlLine
    {
        public DocumentlLine(TextDocument document)
        {
            Document = document;
        }

        public TextDocument Document { get; }

        public List<BaseSpan> Spans { get; } = new List<BaseSpan>();

        public double Top { get; set; }

        public double DrawStartX { get; set; }

        public double Width { get; private set; }

        public double Height { get; private set; }

        public int Length()
        {
            return Spans.Sum(span => span.Text.Length);
        }

        /// <summary>
        /// Measures the spans again; a line without text takes the height of the span typing
        /// would add. Lines are not wrapped, so maxWidth only caps the width reported.
        /// </summary>
        public void BuildLine(double maxWidth)
        {
            Width = 0;
            Height = 0;
            foreach (BaseSpan span in Spans)
            {
                span.ReBuild();
                Size size = span.Measure();
                Width += size.Width;
                // Subscript, superscript and ChemNum spans do not raise the line; they are drawn
                // shifted by their Offset.
                if (span.DrawType != DrawTypeEnum.SUB && span.DrawType != DrawTypeEnum.SUP && span.DrawType != DrawTypeEnum.ChemNum)
                {
                    Height = Math.Max(Height, size.Height);
                }
            }
            // Zero when the line has no spans or only such spans.
            if (Height == 0)
            {
                BaseSpan span = Spans.FirstOrDefault() ?? Document.Editor.GetInputDefaultSpan();
                // An empty span gets the height of "A" in its style, so an empty line is as tall
                // as one with text.
                Height = Spans.Count > 0 && !string.IsNullOrEmpty(span.Text) ? span.Height : EmptyHeight(span);
            }
            // DrawStartX is later computed from this capped width.
            Width = Math.Min(Width, maxWidth);
        }

        /// <summary>
        /// Distance from the line's left edge to the given offset.
        /// </summary>
        public double GetX(int offset)
        {
            double x = DrawStartX;
            foreach (BaseSpan span in Spans)
            {
                // An offset on a span boundary belongs to the earlier span: with spans "ab" and
                // "cd", offset 2 is the end of "ab".
                if (offset <= span.Text.Length)
                {
                    return x + PrefixWidth(span, offset);
                }
                offset -= span.Text.Length;
                x += span.Width;
            }
            // Offsets past the end give the right edge of the line.
            return x;
        }

        /// <summary>
        /// The offset nearest to x (a distance from the line's left edge).
        /// </summary>
        public int GetOffset(double x)
        {
            int offset = 0;
            double left = DrawStartX;
            foreach (BaseSpan span in Spans)
            {
                if (x <= left + span.Width)
                {
                    for (int i = 1; i <= span.Text.Length; i++)
                    {
                        double previous = PrefixWidth(span, i - 1);
                        double next = PrefixWidth(span, i);
                        // Rounds to the nearer character edge: for a character from 10 to 20, x 14
                        // gives the offset before it and x 16 the one after.
                        if (x < left + (previous + next) / 2)
                        {
                            return offset + i - 1;
                        }
                    }
                    return offset + span.Text.Length;
                }
                left += span.Width;
                offset += span.Text.Length;
            }
            // An x to the right of the line gives the line's length.
            return offset;
        }

        public Rect CalcCaretRectangle(TextViewPosition position)
        {
            // One unit wide; CaretLayer divides this width by its scale.
            return new Rect(GetX(position.Offset) + TextEditor.TextMargin, Top + TextEditor.TextMargin, 1, Height);
        }

        public void Draw(DrawingContext context, Point origin)
        {
            double x = origin.X + DrawStartX;
            foreach (BaseSpan span in Spans)
            {
                Brush brush = new SolidColorBrush(ParseColor(span.Color));
                foreach (FormattedText formatted in span.GetFormatted())
                {
                    formatted.SetForegroundBrush(brush);
                    context.DrawText(formatted, new Point(x, origin.Y + Top + span.Offset));
                    // A span can yield several pieces; trailing spaces keep their width.
                    x += formatted.WidthIncludingTrailingWhitespace;
                }
            }
        }

        private static double PrefixWidth(BaseSpan span, int length)
        {
            if (length <= 0)
            {
                return 0;
            }
            if (length >= span.Text.Length)
            {
                return span.Width;
            }
            // Measured on a clone so the span keeps its text; GetOffset measures twice per
            // character it passes.
            BaseSpan part = (BaseSpan)span.Clone();
            part.Text = span.Text.Substring(0, length);
            return part.Measure().Width;
        }

        private static double EmptyHeight(BaseSpan span)
        {
            BaseSpan sample = (BaseSpan)span.Clone();
            sample.Text = "A";
            return sample.Measure().Height;
        }

        internal static Color ParseColor(string color)
        {
            try
            {
                return (Color)ColorConverter.ConvertFromString(color);
            }
            catch (FormatException)
            {
                // Anything ColorConverter cannot read is drawn black.
                return Colors.Black;
            }
        }
    }
}
