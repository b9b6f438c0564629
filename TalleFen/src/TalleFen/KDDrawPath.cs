/*
 * Holds one drawable path as an unmanaged KDCore.KPath pointer, one field per shape kind, and a
 * PathType value.
 */
using System.Drawing;
using System.Windows;

namespace TalleFen
{
	public class KDDrawPath
	{
		private unsafe KDCore.KPath * path;
		public KDCirclePath Circle;
		public KDLineSegmentPath LineSegment;
		public KDArcLinePath ArcLine;
		public KDPolygonPath Polygon;
		public KDRectanglePath Rectangle;
		public KDTextPath Text;
		public KDImagePath Image;
		public KDOrbitalPath OrbitalPath;
		public KDPathType PathType;
	}
}
