/*
 * Draws lists of palette paths into a region of a canvas and saves it as a PNG file. The static
 * helpers write PNG, JPG, EMF or thumbnail files under a temporary folder, each with a GUID-based
 * name, through DrawFileUtil. The constructor shifts drawing so the bounds' top-left corner
 * becomes the origin. Draw applies Scale and renders every path list. SaveImage then rasterises
 * the same canvas, so Draw must come first.
 */
using RalteTec.Config;
using RalteTec.WpfForm.CoreWPFImpl;
using RalteTec.WpfForm.OLE;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.WPFCanvasCore;
using TalleFen;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace RalteTec.WpfForm.Export
{
    public class PaleeteImageGeneric
    {
        KDDrawingCanvas canvas;
        KDPaletteVisualDrawing drawingVisual;

        Size paletteSize;

        /// <summary>
        /// The size is taken from the bounds, unscaled; the bitmap is enlarged by Scale only when
        /// it is saved.
        /// </summary>
        public PaleeteImageGeneric(KDRectangle bounds, float scale =1)
        {
            Scale = scale;
            paletteSize = new Size(bounds.Width, bounds.Height);

            canvas = new KDDrawingCanvas()
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                Margin = new Thickness(0),
                ClipToBounds =true,
            };

            drawingVisual = new KDPaletteVisualDrawing(canvas);
            // Translates by the negative of the bounds' offset. For example, bounds starting at
            // (50, 20) put a point drawn at (50, 20) at the canvas origin.
            drawingVisual.SetImageMatrix(new Matrix(1, 0, 0, 1, -bounds.Left, -bounds.Top));
        }

        float Scale = 1;

        /// <summary>
        /// Scaling is applied once per drawing pass, before any list is drawn.
        /// </summary>
        public void Draw(List<List<KDPath>> optPaths)
        {
            drawingVisual.OnDrawStart();
            drawingVisual.Scale(Scale, Scale);
            foreach (var opt in optPaths)
            {
                Draw(opt);
            }
            drawingVisual.OnDrawEnd();
        }

        public void SetBackgroud(Brush brush)
        {
            canvas.Background = brush;
        }

        public void SaveImage(int dpi, string filePath)
        {
            SaveCanvas(canvas, dpi, filePath);
        }

        /// <summary>
        /// Uses the canvas argument, not the field; SaveImage passes the field. Measure takes the
        /// unscaled size, while the bitmap is sized by Scale and rounded up. For example, 100.2×50
        /// at scale 2 gives 201×100 pixels.
        /// </summary>
        public void SaveCanvas(Canvas canvas, int dpi, string file)
        {
            // Returns early when either side is zero, since no bitmap can be made from it.
            if(paletteSize.Width==0 || paletteSize.Height == 0)
            {
                return;
            }
            // Waits for pending finalizers before allocating the bitmap, and forces collections
            // after the file is written.
            GC.WaitForPendingFinalizers();
            canvas.Measure(paletteSize);
            RenderTargetBitmap rtb = new RenderTargetBitmap(Convert.ToInt32(Math.Ceiling(paletteSize.Width*Scale)), Convert.ToInt32(Math.Ceiling(paletteSize.Height*Scale)), dpi, dpi, PixelFormats.Pbgra32);

            rtb.Render(canvas);
            SaveRTBAsPNG(rtb, file);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file at the path.
        /// </summary>
        private static void SaveRTBAsPNG(RenderTargetBitmap bmp, string filename)
        {
            using (FileStream stream = new FileStream(filename, FileMode.Create))
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bmp));
                encoder.Save(stream);
            }
        }

        /// <summary>
        /// Flattens the image onto white, re-encodes it as JPEG and returns Base64. On any failure
        /// it deletes the source file and returns null.
        /// </summary>
        public static string ImgToBase64(string ImageFileName)
        {
            try
            {
                System.Byte[] b;
                using (System.Drawing.Image bmp1 = System.Drawing.Image.FromFile(ImageFileName))
                {
                    using (System.Drawing.Bitmap bmp2 = new System.Drawing.Bitmap(bmp1.Width, bmp1.Height))
                    {
                        using (MemoryStream ms = new System.IO.MemoryStream())
                        {
                            bmp2.SetResolution(bmp1.HorizontalResolution, bmp1.VerticalResolution);
                            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp2))
                            {
                                g.Clear(System.Drawing.Color.White);
                                g.DrawImageUnscaled(bmp1, 0, 0);

                            }
                            bmp2.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                            // to get Bytes out of the stream:
                            b = new byte[ms.Length];
                            ms.Position = 0;
                            ms.Read(b, 0, (int)ms.Length);
                        }
                    }
                }
               return System.Convert.ToBase64String(b);
                
            }
            catch (Exception)
            {
                File.Delete(ImageFileName);
                return null;
            }
        }

        /// <summary>
        /// Each path is cast to the subtype named by its PathType, so a mismatch throws
        /// InvalidCastException. Types without a case are skipped.
        /// </summary>
        private void Draw(List<KDPath> paths)
        {
            foreach (var path in paths)
            {
                switch (path.PathType)
                {
                    case KDPathType.LineSegment:
                        var line = (KDLineSegmentPath)path;
                        drawingVisual.DrawSegmentLine(line, line.StartPoint.X, line.StartPoint.Y, line.EndPoint.X, line.EndPoint.Y);
                        break;
                    case KDPathType.ArcLine:
                        var arc = (KDArcLinePath)path;
                        drawingVisual.DrawArc(arc, arc.StartPoint.X, arc.StartPoint.Y, arc.Radius, arc.Radian, arc.EndPoint.X, arc.EndPoint.Y, arc.Clockwise);
                        break;
                    case KDPathType.Ellipse:
                        var ellipse = (KDCirclePath)path;
                        drawingVisual.DrawEllipse(ellipse, ellipse.Center.X, ellipse.Center.Y, ellipse.RadiusX, ellipse.RadiusY);
                        break;
                    case KDPathType.Rect:
                        var rect = (KDRectanglePath)path;
                        drawingVisual.DrawRectangle(rect, rect.Bounds.Left, rect.Bounds.Top, rect.Bounds.Width, rect.Bounds.Height);
                        break;
                    case KDPathType.Polygon:
                        var Polygon = (KDPolygonPath)path;
                        drawingVisual.DrawPolygon(Polygon, Polygon.Points);
                        break;
                    case KDPathType.Orbital:
                        var Orbital = (KDOrbitalPath)path;
                        drawingVisual.DrawOrbital(Orbital, Orbital.Points);
                        break;
                    case KDPathType.Text:
                        var text = (KDTextPath)path;
                        drawingVisual.DrawKDText(text, text.Point.X, text.Point.Y);
                        break;
                    case KDPathType.Image:
                        var img = (KDImagePath)path;
                        drawingVisual.DrawImage(img, img.Bounds.Left, img.Bounds.Top, img.Bounds.Width, img.Bounds.Height);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the target path whatever the result of the generation call.
        /// </summary>
        private static string GetDrawImage(string tempPath, string paletteContentJsonString, string paletteFormatValue, string pngImageFilePath, ExportFactory.ExportType type)
        {
            DrawFileUtil.GenericDrawImage(paletteContentJsonString, paletteFormatValue, pngImageFilePath,type, false);
            return pngImageFilePath;
        }

        /// <summary>
        /// Writes an EMF file with a unique name under tempPath. Returns the file's path on success
        /// and an empty string on failure.
        /// </summary>
        public static string GetOLEImage(string tempPath, string paletteContentJsonString, string paletteFormatValue, KDXODefine.KDXO_PREVIEW_TYPE type)
        {
            var fileExtName = KDXOExtDefine.EMF;

            var emfImageFilePath = System.IO.Path.Combine(tempPath, Guid.NewGuid().ToString("N") + fileExtName);
            if (DrawFileUtil.GenericEmfImage(paletteContentJsonString, paletteFormatValue, emfImageFilePath,false))
            {
                return emfImageFilePath;
            }
            else
            {
                return "";
            }

        }

        public static string GetPngImage(string tempPath, string paletteContentJsonString, string paletteFormatValue)
        {
            var pngImageFilePath = System.IO.Path.Combine(tempPath, Guid.NewGuid().ToString("N") + ".png");
            return GetDrawImage(tempPath, paletteContentJsonString, paletteFormatValue, pngImageFilePath,ExportFactory.ExportType.PNG);
        }

        /// <summary>
        /// The extension follows the export type: OLE gives .emf, JPG gives .jpg, and PNG or BLANK
        /// give .png. Returns an empty string when generation fails.
        /// </summary>
        public static string GetThumailImage(string tempPath, string paletteContentJsonString, string paletteFormatValue, Size size, ExportFactory.ExportType exportType)
        {
            var thumailImageFilePath = "";
            if(exportType == ExportFactory.ExportType.OLE)
            {
                thumailImageFilePath = Path.Combine(tempPath, Guid.NewGuid().ToString("N") + ".emf");
            }
            else if(exportType == ExportFactory.ExportType.JPG)
            {
                thumailImageFilePath = Path.Combine(tempPath, Guid.NewGuid().ToString("N") + ".jpg");
            }
            else
            {
                thumailImageFilePath = Path.Combine(tempPath, Guid.NewGuid().ToString("N") + ".png");
            }
         
            if (DrawFileUtil.GenericThumailImage(paletteContentJsonString, paletteFormatValue, thumailImageFilePath, size))
            {
                return thumailImageFilePath;
            }
            else
            {
                return "";
            }
           
        }

        /// <summary>
        /// Same flow as GetPngImage, but with a .jpg name and the JPG export type.
        /// </summary>
        public static string GetJpgImage(string tempPath, string paletteContentJsonString, string paletteFormatValue)
        {
            var pngImageFilePath = Path.Combine(tempPath, Guid.NewGuid().ToString("N") + ".jpg");
            return GetDrawImage(tempPath, paletteContentJsonString, paletteFormatValue, pngImageFilePath, ExportFactory.ExportType.JPG);
        }
    }
}
