/*
 * Builds frozen WPF bitmaps from bytes or streams. It also makes JPEG and thumbnail copies of PNG
 * files under fresh GUID names in a temp folder, leaving the pixel work to ImageConvertBindCpp.
 * Each conversion returns the target path it chose.
 */
using RalteTec.WpfForm.ExportPalette;
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace RalteTec.WpfForm.HelpToolClass
{
    class ImageConvertorTool
    {
        public static BitmapImage ByteArrayToImage(byte[] longBytes)
        {
            BitmapImage image = new BitmapImage();
            using (var ms = new MemoryStream(longBytes))
            {
                image.BeginInit();
                // OnLoad reads all pixels during EndInit, so the MemoryStream can be disposed
                // right after; Freeze makes the image usable from other threads.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = ms;
                image.EndInit();
                image.Freeze();
            }
            return image;
        }

        public static BitmapImage ByteArrayToImage(Stream ms)
        {
            // With both decode sizes set, the image decodes at 100 by 100 pixels whatever the
            // source aspect ratio. The stream is not disposed here.
            BitmapImage image = new BitmapImage
            {
                DecodePixelHeight = 100,
                DecodePixelWidth = 100
            };
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = ms;
            image.EndInit();
            image.Freeze();
            return image;
        }

        public static string ConvertPngToJpgImage(string tempPath, string kdxOrignalImagePath)
        {
            var jpgImagePath = Path.Combine(tempPath, Guid.NewGuid().ToString("N") + ".jpg");
            ImageConvertBindCpp.Png2Jpeg(kdxOrignalImagePath, jpgImagePath);
            return jpgImagePath;
        }

        public static string ConvertPngToThumbnail(string tempPath, string kdxOrignalImagePath)
        {
            // Default bounds of 300 by 300 are passed to the overload below.
            int limitWidth = 300;
            int limitHeight = 300;
            return ConvertPngToThumbnail(tempPath, kdxOrignalImagePath, limitWidth, limitHeight);
        }

        public static string ConvertPngToThumbnail(string tempPath, string kdxOrignalImagePath, int limitW, int limitH)
        {

            var thumbnailPath = Path.Combine(tempPath, Guid.NewGuid().ToString("N") + ".png");
            ImageConvertBindCpp.Png2Thumb(kdxOrignalImagePath, thumbnailPath, limitW, limitH);
            return thumbnailPath;
        }
    }
}
