using RalteTec.WpfForm.WPFCanvasCore;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using TalleFen;

namespace RalteTec.WpfForm.PublicClass
{
    /// <summary>
    /// Geometry, colour and text-measure helpers of the drawing code.
    /// </summary>
    public static class DrawingCommonTool
    {
        public static double AngleToRadian(double angle)
        {
            return angle * Math.PI / 180;
        }

        public static Color TransformColor(KDColor color)
        {
            return Color.FromArgb((byte)color.Alpha, (byte)color.Red, (byte)color.Green, (byte)color.Blue);
        }

        /// <summary>
        /// Fill of a gradient shape: the start colour in the centre, the end colour at the rim.
        /// </summary>
        public static RadialGradientBrush GetRadialGradientBrush(KDColor start, KDColor end)
        {
            return new RadialGradientBrush(TransformColor(start), TransformColor(end));
        }

        /// <summary>
        /// A closed, filled figure from start through the points.
        /// </summary>
        public static PathFigure GetLineFigure(Point start, List<Point> points)
        {
            var figure = new PathFigure { StartPoint = start, IsClosed = true, IsFilled = true };
            figure.Segments.Add(new PolyLineSegment(points, true));
            return figure;
        }

        public static PathFigure GetLineFigure(Point start, List<KDPoint> points)
        {
            return GetLineFigure(start, points.Select(p => new Point(p.X, p.Y)).ToList());
        }

        /// <summary>
        /// The outline of an orbital as the engine hands it: one closed figure through its points.
        /// </summary>
        public static PathFigureCollection GetOrbitalFigure(List<KDPoint> points)
        {
            return new PathFigureCollection { GetLineFigure(new Point(points[0].X, points[0].Y), points) };
        }

        /// <summary>
        /// Bounds of the text of the first path: its point is the top-left corner and measure
        /// gives the size of the decoded text.
        /// </summary>
        public static KDRectangle TextBoundsMeasure(KDOptionCLR opts, Func<string, KDCRichSize> measure)
        {
            KDTextPath text = opts.Paths[0].Text;
            KDCRichSize size = measure(System.Web.HttpUtility.HtmlDecode(text.Html ?? ""));
            return new KDRectangle(text.Point.X, text.Point.Y, text.Point.X + size.Width, text.Point.Y + size.Height);
        }

        public static double GetTextDisplayWidth(string text, FontFamily fontFamily, System.Windows.FontStyle fontStyle, FontWeight fontWeight,
            FontStretch fontStretch, double fontSize, FlowDirection flowDirection)
        {
            var formatted = new FormattedText(text ?? "", CultureInfo.CurrentUICulture, flowDirection,
                new Typeface(fontFamily, fontStyle, fontWeight, fontStretch), fontSize, Brushes.Black);
            return formatted.WidthIncludingTrailingWhitespace;
        }
    }
}
