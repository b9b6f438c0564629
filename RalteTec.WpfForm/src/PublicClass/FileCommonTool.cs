using Newtonsoft.Json;
using RalteTec.Config;
using RalteTec.WpfForm.CoreDataLibImpl;
using SharpVectors.Converters;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TalleFen;

namespace RalteTec.WpfForm.PublicClass
{
    /// <summary>
    /// File helpers of the open, paste and image paths.
    /// </summary>
    public static class FileCommonTool
    {
        /// <summary>
        /// Largest picture (width × height in pixels) that may be pasted or imported.
        /// </summary>
        public const double MaxImgSize = 5000 * 5000;

        /// <summary>
        /// Reads a drawing file (.king/.mol/.cdx/.kdx; with isOle a .kdxo, whose .kdx is unpacked
        /// first) into the engine's JSON model. Code 0 means the file was read.
        /// </summary>
        public static KDDataJsonModel GetFileContentJsonModel(string filePath, bool isOle)
        {
            string path = isOle ? OLE.KDXOUtil.ParseKdxo2Kdx(filePath) : filePath;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return new KDDataJsonModel { Code = -1 };
            }
            return KDPaletteUtil.GetFileJsonData(path) ?? new KDDataJsonModel { Code = -1 };
        }

        /// <summary>
        /// The engine JSON of the file, "" when it cannot be read.
        /// </summary>
        public static string GetFileContentJson(string filePath, bool isOle)
        {
            KDDataJsonModel model = GetFileContentJsonModel(filePath, isOle);
            return model.Code == 0 ? model.KDJson ?? "" : "";
        }

        /// <summary>
        /// Pastes a read file at point; a model that failed to read pastes nothing.
        /// </summary>
        public static void PasteStruct(KDDataJsonModel model, KDPoint point)
        {
            if (model != null && model.Code == 0 && !string.IsNullOrEmpty(model.KDJson))
            {
                KDPaletteUtil.PasteStruct(point, model.KDJson);
            }
        }

        /// <summary>
        /// Writes CDX data of the clipboard to a temporary .cdx file and returns its path.
        /// </summary>
        public static string SaveTempCdxFileInStream(MemoryStream data)
        {
            string path = NewTempMediaPath(".cdx");
            File.WriteAllBytes(path, data.ToArray());
            return path;
        }

        /// <summary>
        /// A new file path with the given extension in the temporary media folder, which is created
        /// when missing.
        /// </summary>
        private static string NewTempMediaPath(string extension)
        {
            string folder = PathConfig.GetTempMediaPath();
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>
        /// The chemistry data library's answer for a formula, as KDDataJsonModel JSON.
        /// </summary>
        public static string ChemFormulaParse(string formula)
        {
            IntPtr ptr = KDDataLibUtil.ChemFormulaParse(formula);
            string json = StringConvertTool.IntPtrToStringUniString(ptr);
            Marshal.FreeHGlobal(ptr);
            return json;
        }

        /// <summary>
        /// Renders the SVG picture through the SVG viewer into a PNG of the given size in the temporary
        /// folder and returns its path; "" when the file is missing or the size is empty.
        /// </summary>
        public static string GetPngFileForSVGFile(string svgPath, float width, float height)
        {
            if (!File.Exists(svgPath) || width < 1 || height < 1)
            {
                return "";
            }
            return Application.Current.Dispatcher.Invoke(() =>
            {
                var view = new SvgViewbox { Source = new Uri(Path.GetFullPath(svgPath)), Width = width, Height = height };
                view.Measure(new Size(width, height));
                view.Arrange(new Rect(0, 0, width, height));
                var bitmap = new RenderTargetBitmap((int)Math.Ceiling(width), (int)Math.Ceiling(height), 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(view);
                return SaveTempPng(bitmap);
            });
        }

        /// <summary>
        /// Writes the picture as a PNG in the temporary media folder and returns its path.
        /// </summary>
        public static string SaveTempPng(BitmapSource image)
        {
            string path = NewTempMediaPath(".png");
            using (var stream = File.Create(path))
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(image));
                encoder.Save(stream);
            }
            return path;
        }

        /// <summary>
        /// The picture, loaded completely so that the file stays free; null when it cannot be read.
        /// </summary>
        public static BitmapImage GetBitmapImage(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return null;
            }
            try
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(Path.GetFullPath(filePath), UriKind.Absolute);
                image.EndInit();
                image.Freeze();
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Pixel width and height of a picture file (read from its header).
        /// </summary>
        public static Size GetImgFileSize(string filePath)
        {
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                BitmapFrame frame = BitmapFrame.Create(stream, BitmapCreateOptions.DelayCreation, BitmapCacheOption.None);
                return new Size(frame.PixelWidth, frame.PixelHeight);
            }
        }

        /// <summary>
        /// File size in bytes.
        /// </summary>
        public static long GetFileMemorySize(string filePath)
        {
            return new FileInfo(filePath).Length;
        }

        /// <summary>
        /// A GDI+ bitmap of width × height holding the picture (the watermark of EMF exports).
        /// </summary>
        public static System.Drawing.Bitmap ImageSourceToBitmap(ImageSource source, float width, float height)
        {
            var bitmap = new System.Drawing.Bitmap(Math.Max(1, (int)width), Math.Max(1, (int)height));
            if (!(source is BitmapSource bitmapSource))
            {
                return bitmap;
            }
            using (var stream = new MemoryStream())
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                encoder.Save(stream);
                using (var picture = new System.Drawing.Bitmap(stream))
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    graphics.DrawImage(picture, 0, 0, bitmap.Width, bitmap.Height);
                }
            }
            return bitmap;
        }
    }
}
