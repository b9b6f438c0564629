// Stand-in for the absent native drawing engine: the native types the TalleFen bridge points at.
// Only the layouts the bridge reads are kept; nothing here is the engine's real data.
using System;
using System.Runtime.InteropServices;

namespace KDCore
{
    /// <summary>A palette handle; the stand-in keeps the palette's state in managed tables keyed by Id.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct KDPalette
    {
        public int Id;
    }

    /// <summary>One drawn element: a block of Count paths.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct KDOption
    {
        public int Count;
        public KPath* Paths;
    }

    /// <summary>One engine path. Which fields count depends on Type (KPathType).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct KPath
    {
        public int Type;
        public int PointCount;
        public KDGraph.KPoint* Points;
        public KDGraph.KRectangle Bounds;
        public float RadiusX, RadiusY, Radian, StartRadian, EndRadian, RoundedRadius;
        public byte Clockwise, Fill, Rounded, IsNode;
        public float LineWidth, DashedS, DashedT;
        public int LineCap, LineStyle;
        public uint LineColor, FillColor;
        public char* Text;
    }

    /// <summary>KPath.Type values: line, arc, circle, rectangle, polygon, orbital, text, image.</summary>
    public enum KPathType
    {
        Line = 0, Arc = 1, Circle = 2, Rectangle = 3, Polygon = 4, Orbital = 5, Text = 6, Image = 7,
    }
}

namespace KDGraph
{
    [StructLayout(LayoutKind.Sequential)]
    public struct KPoint
    {
        public float x, y, z;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct KRectangle
    {
        public float left, top, right, bottom;
    }
}

namespace KDModel
{
    /// <summary>An atom record; the bridge's KDAtom reads it at fixed offsets.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 220)]
    public struct GAtom
    {
        [FieldOffset(0)] public int Index;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct GKDConfigValue
    {
        public int Style;
        public byte NormalColor;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct KDThreadModel
    {
        public int Id;
        public double Seconds;
    }
}
