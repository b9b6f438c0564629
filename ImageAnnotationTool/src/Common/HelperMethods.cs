using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ImageAnnotationTool.Common
{
    /// <summary>
    /// 屏幕截图与图像转换。
    /// </summary>
    internal static class HelperMethods
    {
        /// <summary>
        /// 截取整个虚拟屏幕；无法截取时（如桌面已锁定）返回 null。
        /// </summary>
        public static Bitmap GetScreenSnapshot()
        {
            // Bounds are in physical pixels. X and Y can be negative when a display sits left of
            // or above the primary one.
            var bounds = ScreenHelper.GetVirtualScreenBounds();
            var bitmap = new Bitmap(bounds.Width, bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            try
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    // The copy reads from the virtual-screen origin and writes to the bitmap's
                    // top-left corner, so the bitmap always starts at 0,0.
                    graphics.CopyFromScreen(bounds.X, bounds.Y, 0, 0, bounds.Size);
                }
                return bitmap;
            }
            catch (Win32Exception)
            {
                // The caller gets no bitmap, so it has to be released here.
                bitmap.Dispose();
                return null;
            }
        }

        /// <summary>
        /// 将 GDI+ 位图转换为 WPF 的 BitmapSource（复制像素，之后与原位图无关）。
        /// </summary>
        public static BitmapSource ToBitmapSource(Bitmap bitmap)
        {
            var data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            try
            {
                // Format32bppArgb is stored in memory as B, G, R, A bytes, which matches Bgra32.
                // The buffer is stride times height bytes, and Create copies it before UnlockBits
                // runs.
                return BitmapSource.Create(bitmap.Width, bitmap.Height, bitmap.HorizontalResolution,
                    bitmap.VerticalResolution, PixelFormats.Bgra32, null, data.Scan0, data.Stride * bitmap.Height,
                    data.Stride);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }
    }
}
