// Stand-in for the absent native image library (ImageConvertCpp) that turns the exported PNG of a
// drawing into the JPEG and the thumbnail packed into a .kdx file. Done here with System.Drawing;
// as from the native library, a PNG that is missing or can't be read gives false.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace ImageConvertCpp
{
    public static class ImageConvertWrapper
    {
        /// <summary>JPEG has no transparency, so the picture is laid on white.</summary>
        public static bool PngToJpeg(string pngPath, string jpegPath)
        {
            using (Image png = Open(pngPath))
            {
                return png != null && Save(png, png.Width, png.Height, jpegPath, ImageFormat.Jpeg, Color.White);
            }
        }

        /// <summary>A PNG that fits within width x height, keeping the proportions.</summary>
        public static bool PngToThumbnail(string pngPath, string thumbPath, int width, int height)
        {
            using (Image png = Open(pngPath))
            {
                if (png == null)
                {
                    return false;
                }
                double scale = Math.Min(1, Math.Min((double)width / png.Width, (double)height / png.Height));
                return Save(png, Math.Max(1, (int)(png.Width * scale)), Math.Max(1, (int)(png.Height * scale)), thumbPath, ImageFormat.Png, Color.Transparent);
            }
        }

        static Image Open(string path)
        {
            try
            {
                return Image.FromFile(path);
            }
            catch (Exception)
            {
                return null;
            }
        }

        static bool Save(Image source, int width, int height, string path, ImageFormat format, Color background)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(background);
                g.DrawImage(source, 0, 0, width, height);
                bitmap.Save(path, format);
            }
            return true;
        }
    }
}
