namespace TalleFen
{
    public class KDPoint
    {
        /// <summary>
        /// X, Y and Z stay 0. KDOptionCLR.Point returns this for an index past PointCount.
        /// </summary>
        public KDPoint()
        {
        }

        public KDPoint(float x, float y)
        {
            X = x;
            Y = y;
        }

        public KDPoint(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }

    public class KDRectangle
    {
        public KDRectangle(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }
        public float Width => Right - Left;
        public float Height => Bottom - Top;

        /// <summary>
        /// True when the rectangle encloses no area.
        /// </summary>
        public bool Empty()
        {
            // Zero and inverted extents both count as empty. For example, left 10 and right 5 give
            // Width -5.
            return Width <= 0 || Height <= 0;
        }
    }

    public class KDColor
    {
        /// <summary>
        /// From the engine's packed 0xAARRGGBB value.
        /// </summary>
        public KDColor(uint argb)
        {
            // No mask is needed because a uint shift leaves 8 bits. For example, 0x80FF0000 gives
            // Alpha 128 and Red 255.
            Alpha = (int)(argb >> 24);
            Red = (int)(argb >> 16 & 0xFF);
            Green = (int)(argb >> 8 & 0xFF);
            Blue = (int)(argb & 0xFF);
        }

        public int Alpha { get; set; }
        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }
    }
}
