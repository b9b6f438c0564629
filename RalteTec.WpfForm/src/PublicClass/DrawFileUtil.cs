using RalteTec.WpfForm.CoreWPFImpl;
using RalteTec.WpfForm.Export;
using RalteTec.WpfForm.ExportPalette;
using System;
using System.IO;
using System.Windows;
using TalleFen;

namespace RalteTec.WpfForm.PublicClass
{
    /// <summary>
    /// Writes a drawing (engine JSON plus format JSON) to an image file: the engine lays it out on
    /// an off-screen image palette, and the Export classes draw the resulting paths.
    /// </summary>
    public static class DrawFileUtil
    {
        /// <summary>
        /// Image generation and the work-folder reads that use it run one at a time.
        /// </summary>
        public static readonly object LockReadObject = new object();

        /// <summary>
        /// PNG or JPG (type), the size of the drawing; drawMask adds the watermark.
        /// </summary>
        public static bool GenericDrawImage(string kdJson, string formatJson, string filePath, ExportFactory.ExportType type, bool drawMask)
        {
            return Render(kdJson, formatJson, result =>
            {
                var size = new Size
                {
                    Height = result.Frame.bottom + result.Frame.top + 3,
                    Width = result.Frame.right + result.Frame.left + 3
                };
                IExportFactory export = new ExportFactory().Create(type);
                export.Draw(size, result.Options, drawMask);
                export.Close(size, 96, filePath, 0);
            }, filePath);
        }

        /// <summary>
        /// EMF (vector) image of the drawing, used for the OLE preview.
        /// </summary>
        public static bool GenericEmfImage(string kdJson, string formatJson, string filePath, bool drawMask)
        {
            return Render(kdJson, formatJson, result =>
            {
                new KDEmfImgs().Draw(DrawingSize(result), result.Options, filePath, System.Drawing.Size.Empty, drawMask);
            }, filePath);
        }

        /// <summary>
        /// A .png/.jpg of exactly size with the drawing fitted and centred in it (.emf: drawing size).
        /// </summary>
        public static bool GenericThumailImage(string kdJson, string formatJson, string filePath, Size size)
        {
            return Render(kdJson, formatJson, result =>
            {
                new KDEmfImgs().Draw(DrawingSize(result), result.Options, filePath,
                    new System.Drawing.Size((int)size.Width, (int)size.Height), false);
            }, filePath);
        }

        private static System.Drawing.Size DrawingSize(KDImageResult result)
        {
            return new System.Drawing.Size((int)Math.Ceiling(result.Frame.right + result.Frame.left),
                (int)Math.Ceiling(result.Frame.bottom + result.Frame.top));
        }

        /// <summary>
        /// False when the drawing is empty or the file was not written.
        /// </summary>
        private static bool Render(string kdJson, string formatJson, Action<KDImageResult> write, string filePath)
        {
            lock (LockReadObject)
            {
                string paletteId = CoreImagePaletteUtil.GenerateImagePalette(new KDImageCanvas(), formatJson, 0, 0);
                try
                {
                    KDImageResult result = CoreImagePaletteUtil.Draw(kdJson, formatJson, paletteId);
                    if (result == null || result.Options == null || result.Options.Count <= 0)
                    {
                        return false;
                    }
                    string folder = Path.GetDirectoryName(filePath);
                    if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    write(result);
                    return File.Exists(filePath);
                }
                catch (Exception ex)
                {
                    RalteTec.WpfForm.KDLogger.Error("DrawFileUtil", "Render", ex);
                    return false;
                }
                finally
                {
                    CoreImagePaletteUtil.DeleteImagePalette(paletteId);
                }
            }
        }
    }
}
