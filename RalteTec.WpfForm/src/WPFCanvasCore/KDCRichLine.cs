using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TextEditerControl.Document;
using Drawing = System.Drawing;

namespace RalteTec.WpfForm.WPFCanvasCore
{
    /// <summary>
    /// One line of canvas text (atom labels, text boxes), given as rich-text HTML: measured and
    /// drawn run by run with WPF, or with GDI for the image export. Sub- and superscripts sit at
    /// their span's Offset from the line's top; DrawStartX is the indent that centre or right
    /// alignment gives the line within its block.
    /// </summary>
    public class KDCRichLine
    {
        private readonly List<KDCRichText> texts;

        public KDCRichLine(string html)
        {
            // All parsed lines are flattened into one run list, so a line break in the HTML does
            // not start a new line here.
            List<List<BaseSpan>> lines = HtmlPars.ParseHtml(html);
            texts = lines.SelectMany(line => line).Select(span => new KDCRichText(span)).ToList();
        }

        public float DrawStartX { get; set; }

        public List<KDCRichText> GetTextList()
        {
            return texts;
        }

        public KDCRichSize Measure()
        {
            return MeasureSpans(span => span.Measure());
        }

        /// <summary>
        /// The tighter size of node (atom) labels, from the glyph bands the text really uses.
        /// </summary>
        public KDCRichSize MeasureType()
        {
            return MeasureSpans(span =>
            {
                // MeasureType is read only after Measure has run on the span.
                span.Measure();
                return span.MeasureType();
            });
        }

        public KDCRichSize MeasureGDI(float scale)
        {
            // This scales the WPF measurement and does not measure with GDI; e.g. a width of 40 at
            // scale 2 gives 80.
            KDCRichSize size = Measure();
            return new KDCRichSize(size.Width * scale, size.Height * scale) { OffsetY = size.OffsetY * scale };
        }

        public KDCRichSize DrawInPoint(DrawingContext context, Point point)
        {
            // The returned size is the plain measure, while drawing always starts DrawStartX past
            // the point.
            KDCRichSize size = Measure();
            Draw(context, new Point(point.X + DrawStartX, point.Y));
            return size;
        }

        public KDCRichSize DrawNodeInPoint(DrawingContext context, Point point)
        {
            // Returns the tighter node size but draws exactly as DrawInPoint does.
            KDCRichSize size = MeasureType();
            Draw(context, new Point(point.X + DrawStartX, point.Y));
            return size;
        }

        public KDCRichSize GDIDrawInPoint(Drawing.Graphics g, Drawing.PointF point, float scale)
        {
            KDCRichSize size = Measure();
            // DrawStartX is in WPF units, so it is scaled here. The returned size is not scaled,
            // unlike MeasureGDI's.
            GDIDraw(g, new Drawing.PointF(point.X + DrawStartX * scale, point.Y), scale);
            return size;
        }

        public KDCRichSize GDIDrawNodeInPoint(Drawing.Graphics g, Drawing.PointF point, float scale)
        {
            KDCRichSize size = MeasureType();
            GDIDraw(g, new Drawing.PointF(point.X + DrawStartX * scale, point.Y), scale);
            return size;
        }

        public KDCRichSize AddInCanvas(Canvas canvas, Point point)
        {
            KDCRichSize size = Measure();
            double x = point.X + DrawStartX;
            foreach (KDCRichText text in texts)
            {
                BaseSpan span = text.Span;
                foreach (FormattedText formatted in span.GetFormatted())
                {
                    // Each formatted piece becomes its own Image built from its geometry, so each
                    // piece is placed on its own.
                    var image = new Image { Source = new DrawingImage(TextDrawing(formatted, span.Color)), Width = formatted.WidthIncludingTrailingWhitespace, Height = formatted.Height };
                    Canvas.SetLeft(image, x);
                    Canvas.SetTop(image, point.Y + span.Offset);
                    canvas.Children.Add(image);
                    // Advances by the width including trailing whitespace so that spaces at the
                    // end of a piece keep their gap.
                    x += formatted.WidthIncludingTrailingWhitespace;
                }
            }
            return size;
        }

        private KDCRichSize MeasureSpans(Func<BaseSpan, Size> measure)
        {
            float width = 0;
            float height = 0;
            // Starts at zero and is only lowered, so OffsetY is never positive.
            float offsetY = 0;
            foreach (KDCRichText text in texts)
            {
                Size spanSize = measure(text.Span);
                width += (float)spanSize.Width;
                // Sub- and superscripts hang below or above the line and do not make it taller.
                if (text.DrawType == KDCDrawType.SUB || text.DrawType == KDCDrawType.SUP || text.DrawType == KDCDrawType.ChemNum)
                {
                    // Only the most negative offset is kept; a downward (positive) subscript
                    // offset leaves OffsetY at zero.
                    offsetY = Math.Min(offsetY, (float)text.Span.Offset);
                }
                else
                {
                    height = Math.Max(height, (float)spanSize.Height);
                }
            }
            // A line made only of scripts would measure zero height, so the tallest span's height
            // is used. An empty line measures 0 by 0.
            if (height == 0 && texts.Count > 0)
            {
                height = (float)texts.Max(t => t.Span.Height);
            }
            return new KDCRichSize(width, height) { OffsetY = offsetY };
        }

        private void Draw(DrawingContext context, Point origin)
        {
            double x = origin.X;
            foreach (KDCRichText text in texts)
            {
                BaseSpan span = text.Span;
                // Measure runs before GetFormatted on every draw, even when the caller has already
                // measured.
                span.Measure();
                Brush brush = ToBrush(span.Color);
                foreach (FormattedText formatted in span.GetFormatted())
                {
                    formatted.SetForegroundBrush(brush);
                    context.DrawText(formatted, new Point(x, origin.Y + span.Offset));
                    x += formatted.WidthIncludingTrailingWhitespace;
                }
            }
        }

        private void GDIDraw(Drawing.Graphics g, Drawing.PointF origin, float scale)
        {
            float x = origin.X;
            foreach (KDCRichText text in texts)
            {
                BaseSpan span = text.Span;
                span.Measure();
                // The size is the span's Size times 1.3, then the scale, and scripts use 60% of
                // that. E.g. size 10 at scale 2 gives 26 px, or 15.6 px for a subscript.
                float emSize = span.Size * 1.3f * scale;
                if (text.DrawType == KDCDrawType.SUB || text.DrawType == KDCDrawType.SUP || text.DrawType == KDCDrawType.ChemNum)
                {
                    emSize *= 0.6f;
                }
                Drawing.FontStyle style = Drawing.FontStyle.Regular;
                if (text.FontStyle == KDCFontStyle.Bold || text.FontStyle == KDCFontStyle.BoldAndItalic)
                {
                    style |= Drawing.FontStyle.Bold;
                }
                if (text.FontStyle == KDCFontStyle.Italic || text.FontStyle == KDCFontStyle.BoldAndItalic)
                {
                    style |= Drawing.FontStyle.Italic;
                }
                Color color = ToColor(span.Color);
                // Clamped to 0.1 px because a GDI font cannot be created with a size of zero or
                // less.
                using (var font = new Drawing.Font(span.Font, Math.Max(emSize, 0.1f), style, Drawing.GraphicsUnit.Pixel))
                using (var brush = new Drawing.SolidBrush(Drawing.Color.FromArgb(color.A, color.R, color.G, color.B)))
                {
                    // GenericTypographic drops GDI's extra padding, so runs sit next to each other
                    // as they do in the WPF layout.
                    g.DrawString(span.Text, font, brush, x, origin.Y + (float)span.Offset * scale, Drawing.StringFormat.GenericTypographic);
                }
                // Advances by the span's scaled WPF width, not by what GDI would measure, so both
                // exports keep the same spacing.
                x += (float)span.Width * scale;
            }
        }

        private static GeometryDrawing TextDrawing(FormattedText formatted, string color)
        {
            // Built at the origin; the Image's Canvas position places it.
            return new GeometryDrawing(ToBrush(color), null, formatted.BuildGeometry(new Point(0, 0)));
        }

        private static Brush ToBrush(string color)
        {
            return new SolidColorBrush(ToColor(color));
        }

        private static Color ToColor(string color)
        {
            try
            {
                // Text that is not a valid colour falls back to black.
                return (Color)ColorConverter.ConvertFromString(color);
            }
            catch (FormatException)
            {
                return Colors.Black;
            }
        }
    }
}
