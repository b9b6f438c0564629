using System.Collections.Generic;

namespace TalleFen
{
    /// <summary>
    /// The kind of a drawn path. Callers name the kinds in several ways, so each kind has aliases
    /// with the same value; the values follow the engine's path types.
    /// </summary>
    public enum KDPathType
    {
        /// <summary>
        /// Aliases share one value, so a switch can list only one alias per kind; a second is a
        /// duplicate case label. ToString may print any of the aliases.
        /// </summary>
        LineSegment = 0, Line = 0, kdptLine = 0,
        ArcLine = 1, Arc = 1, kdptArcLine = 1,
        Ellipse = 2, Circle = 2, kdptCircle = 2,
        Rect = 3, Rectangle = 3, kdptRectangle = 3,
        Polygon = 4, kdptPolygon = 4,
        Orbital = 5, kdptOrbital = 5,
        Text = 6, PathText = 6, TEXT_PATH = 6, kdptText = 6,
        Image = 7, kdptImage = 7,
    }

    public abstract class KDPath
    {
        /// <summary>
        /// KDOptionCLR.Convert sets this from the engine's raw type. A value outside the listed
        /// ones is kept as it is.
        /// </summary>
        public KDPathType PathType { get; set; }
    }

    /// <summary>
    /// Stroke style; the line and arc paths carry it themselves, the shapes hold one as LinePath.
    /// </summary>
    public class KDLinePath : KDPath
    {
        public float LineWidth { get; set; }
        public KDColor LineColor { get; set; }
        public KDLineCap LineCap { get; set; }
        public KDLineStyle LineStyle { get; set; }
        public float Dashed_S_W { get; set; }
        public float Dashed_T_W { get; set; }
    }

    public class KDLineSegmentPath : KDLinePath
    {
        public KDPoint StartPoint { get; set; }
        public KDPoint EndPoint { get; set; }
    }

    public class KDArcLinePath : KDLinePath
    {
        public KDPoint StartPoint { get; set; }
        public KDPoint EndPoint { get; set; }
        public KDPoint Center { get; set; }
        /// <summary>
        /// Filled from the engine's RadiusX; any separate Y radius is not carried over.
        /// </summary>
        public float Radius { get; set; }
        public float Radian { get; set; }
        public float StartRadian { get; set; }
        public float EndRadian { get; set; }
        public bool Clockwise { get; set; }
    }

    /// <summary>
    /// What the closed shapes share: outline, fill, shadow and gradient.
    /// </summary>
    public abstract class KDFillPath : KDPath
    {
        /// <summary>
        /// Set by KDOptionCLR.Filled. The line's PathType inside stays 0 (Line), not the shape's
        /// kind.
        /// </summary>
        public KDLinePath LinePath { get; set; }
        public bool Fill { get; set; }
        public KDColor FillColor { get; set; }
        /// <summary>
        /// KDOptionCLR.Convert never sets the shadow or gradient members, so converted shapes keep
        /// false, null and 0 here.
        /// </summary>
        public bool Shadow { get; set; }
        public KDColor ShadowColor { get; set; }
        public float ShadowXOffset { get; set; }
        public float ShadowYOffset { get; set; }
        public bool Gradient { get; set; }
        public KDColor GradientSColor { get; set; }
        public KDColor GradientEColor { get; set; }
    }

    public class KDCirclePath : KDFillPath
    {
        public KDPoint Center { get; set; }
        /// <summary>
        /// Separate radii let this hold an ellipse; equal values give a circle.
        /// </summary>
        public float RadiusX { get; set; }
        public float RadiusY { get; set; }
        public float Radian { get; set; }
    }

    public class KDRectanglePath : KDFillPath
    {
        public KDRectangle Bounds { get; set; }
        public bool Rounded { get; set; }
        public float RoundedRadius { get; set; }
        public float Radian { get; set; }
    }

    public class KDPolygonPath : KDFillPath
    {
        /// <summary>
        /// Empty when the engine path's PointCount is 0.
        /// </summary>
        public List<KDPoint> Points { get; set; }
    }

    public class KDOrbitalPath : KDFillPath
    {
        public List<KDPoint> Points { get; set; }
    }

    public class KDTextPath : KDPath
    {
        /// <summary>
        /// Read from the engine's null-terminated Text field.
        /// </summary>
        public string Html { get; set; }
        public bool IsNode { get; set; }
        public KDPoint Point { get; set; }
        public float Radian { get; set; }
    }

    public class KDImagePath : KDPath
    {
        /// <summary>
        /// Comes from the same Text field that text paths read as Html.
        /// </summary>
        public string Url { get; set; }
        public KDRectangle Bounds { get; set; }
        public float Radian { get; set; }
    }
}
