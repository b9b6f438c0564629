using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImageAnnotationTool.Common
{
    /// <summary>
    /// 屏幕尺寸与 DPI 缩放。
    /// </summary>
    internal static class ScreenHelper
    {
        /// <summary>
        /// 水平 DPI 缩放（1.0 为 96 DPI）。
        /// </summary>
        public static double ScaleX => GetDpi(true) / 96.0;

        /// <summary>
        /// 垂直 DPI 缩放（1.0 为 96 DPI）。
        /// </summary>
        public static double ScaleY => GetDpi(false) / 96.0;

        /// <summary>
        /// 所有显示器组成的虚拟屏幕范围，单位为物理像素。
        /// </summary>
        public static Rectangle GetVirtualScreenBounds()
        {
            return SystemInformation.VirtualScreen;
        }

        private static float GetDpi(bool horizontal)
        {
            // The desktop's device context gives the system DPI; it is queried in the same DPI
            // awareness as the bounds above, so bounds / scale are device-independent units.
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return horizontal ? graphics.DpiX : graphics.DpiY;
            }
        }
    }
}
