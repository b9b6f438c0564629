using System.Collections.Generic;
using KDCore;

namespace TalleFen
{
    /// <summary>
    /// One drawn element: the engine's paths converted into KDDrawPath (Paths) and the typed paths
    /// themselves (Shape), in the engine's order.
    /// </summary>
    public unsafe class KDOptionCLR
    {
        /// <summary>
        /// opts must be non-null, and opts-&gt;Paths must point to at least Count consecutive KPath
        /// entries.
        /// </summary>
        public KDOptionCLR(KDOption* opts)
        {
            Paths = new List<KDDrawPath>();
            Shape = new List<KDPath>();
            // Paths and Shape grow together, so index i refers to the same engine path in both.
            for (int i = 0; i < opts->Count; i++)
            {
                Paths.Add(Convert(opts->Paths + i, out KDPath path));
                Shape.Add(path);
            }
        }

        public IList<KDDrawPath> Paths { get; }
        public IList<KDPath> Shape { get; }

        static KDDrawPath Convert(KPath* p, out KDPath path)
        {
            // PathType is copied from the raw type even when no case below handles it.
            KDDrawPath result = new KDDrawPath { PathType = (KDPathType)p->Type };
            path = null;
            switch ((KPathType)p->Type)
            {
                case KPathType.Line:
                    path = result.LineSegment = Stroke(p, new KDLineSegmentPath { StartPoint = Point(p, 0), EndPoint = Point(p, 1) });
                    break;
                case KPathType.Arc:
                    path = result.ArcLine = Stroke(p, new KDArcLinePath
                    {
                        StartPoint = Point(p, 0), EndPoint = Point(p, 1), Center = Point(p, 2), Radius = p->RadiusX,
                        Radian = p->Radian, StartRadian = p->StartRadian, EndRadian = p->EndRadian, Clockwise = p->Clockwise != 0,
                    });
                    break;
                case KPathType.Circle:
                    path = result.Circle = Filled(p, new KDCirclePath { Center = Point(p, 0), RadiusX = p->RadiusX, RadiusY = p->RadiusY, Radian = p->Radian });
                    break;
                case KPathType.Rectangle:
                    path = result.Rectangle = Filled(p, new KDRectanglePath { Bounds = Bounds(p), Rounded = p->Rounded != 0, RoundedRadius = p->RoundedRadius, Radian = p->Radian });
                    break;
                case KPathType.Polygon:
                    path = result.Polygon = Filled(p, new KDPolygonPath { Points = Points(p) });
                    break;
                case KPathType.Orbital:
                    path = result.OrbitalPath = Filled(p, new KDOrbitalPath { Points = Points(p) });
                    break;
                case KPathType.Text:
                    // new string(char*) reads up to the first null char, so Text must be
                    // null-terminated. Image reuses the same field for its Url.
                    path = result.Text = new KDTextPath { Html = new string(p->Text), IsNode = p->IsNode != 0, Point = Point(p, 0), Radian = p->Radian };
                    break;
                case KPathType.Image:
                    path = result.Image = new KDImagePath { Url = new string(p->Text), Bounds = Bounds(p), Radian = p->Radian };
                    break;
            }
            // For an unhandled type, path stays null. Shape then holds null while Paths holds a
            // KDDrawPath with only PathType set.
            if (path != null)
            {
                path.PathType = result.PathType;
            }
            return result;
        }

        static T Stroke<T>(KPath* p, T line) where T : KDLinePath
        {
            line.LineWidth = p->LineWidth;
            line.LineColor = new KDColor(p->LineColor);
            line.LineCap = (KDLineCap)p->LineCap;
            line.LineStyle = (KDLineStyle)p->LineStyle;
            line.Dashed_S_W = p->DashedS;
            line.Dashed_T_W = p->DashedT;
            return line;
        }

        static T Filled<T>(KPath* p, T shape) where T : KDFillPath
        {
            // The outline goes into a separate KDLinePath. Its own PathType is never set, so it
            // stays 0 (Line).
            shape.LinePath = Stroke(p, new KDLinePath());
            shape.Fill = p->Fill != 0;
            shape.FillColor = new KDColor(p->FillColor);
            return shape;
        }

        static KDPoint Point(KPath* p, int i)
        {
            // The bounds check keeps reads inside Points. A missing point comes back as (0, 0, 0).
            return i < p->PointCount ? new KDPoint(p->Points[i].x, p->Points[i].y, p->Points[i].z) : new KDPoint();
        }

        static List<KDPoint> Points(KPath* p)
        {
            List<KDPoint> points = new List<KDPoint>();
            for (int i = 0; i < p->PointCount; i++)
            {
                points.Add(Point(p, i));
            }
            return points;
        }

        static KDRectangle Bounds(KPath* p)
        {
            return new KDRectangle(p->Bounds.left, p->Bounds.top, p->Bounds.right, p->Bounds.bottom);
        }
    }
}
