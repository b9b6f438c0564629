using ImageConvertCpp;

namespace RalteTec.WpfForm.ExportPalette
{
    /// <summary>
    /// 这个使用的是从C#到C++ 的操作
    /// </summary>
    public class ImageConvertBindCpp
    {
        /// <summary>
        /// 转换成jpg格式
        /// </summary>
        /// <param name="path_png"></param>
        /// <param name="path_jpeg"></param>
        /// <returns></returns>
        public static bool Png2Jpeg(string path_png, string path_jpeg)
        {
            // Conversion is done by the native wrapper; the returned flag is its success result
            // and is passed on unchanged.
            return ImageConvertWrapper.PngToJpeg(path_png, path_jpeg);
        }

        /// <summary>
        /// 转换成指定宽高的jpg格式
        /// </summary>
        /// <param name="path_png"></param>
        /// <param name="path_thumb"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static bool Png2Thumb(string path_png, string path_thumb, int width, int height) {
            // Width and height are handed to the native thumbnail call as given, with no range
            // check here.
            return ImageConvertWrapper.PngToThumbnail(path_png, path_thumb, width, height);
        }
    }
}
