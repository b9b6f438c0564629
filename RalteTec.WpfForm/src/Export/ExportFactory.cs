/*
 * Renders drawing options onto an off-screen WPF canvas and writes the result to an image file,
 * optionally returning it as Base64. ExportFactory picks an exporter for the requested format.
 * ExportImgs first draws through a palette visual bound to its own canvas, then Close saves that
 * canvas and encodes the file. CanScale clamps every size so the longer side stays within
 * MAX_SIZE, and both drawing and saving apply the factor it returns. Draw must therefore run
 * before Close.
 */
using KDModel;
using RalteTec.WpfForm.CoreWPFImpl;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.WPFCanvasCore;
using TalleFen;
using System;
using System.Collections;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace RalteTec.WpfForm.Export
{
    public class ExportFactory
    {
        /// <summary>
        /// Kept between calls, so an ExportType value that no case handles returns the exporter
        /// from the previous call, or null on the first call.
        /// </summary>
        private IExportFactory f;
        public IExportFactory Create(ExportType imageType)
        {
            switch (imageType)
            {
                case ExportType.PNG:
                case ExportType.JPG:
                    // PNG and JPG render at scale 1 and produce non-OLE output.
                    f = new ExportImgs(1, imageType, false);
                    break;
                case ExportType.OLE:
                    // OLE renders at four times the size and marks the output as OLE, so Close
                    // returns bare Base64 without a data-URI prefix.
                    f = new ExportImgs(4, ExportType.OLE, true);
                    break;
                case ExportType.BLANK:
                    f =new BlankImage ();
                    break;
            }

            return f;
        }

        /// <summary>
        /// The numeric values are fixed: PNG 0, OLE 1, BLANK 2, JPG 3.
        /// </summary>
        public enum ExportType
        {
            PNG =0,
            OLE,
            BLANK,
            JPG = 3
        }
    }

    /// <summary>
    /// Each instance owns one canvas and one visual. A single Draw followed by Close yields one
    /// image file.
    /// </summary>
    public class ExportImgs : IExportFactory
    {
        private readonly ExportFactory.ExportType imageType;

        /// <summary>
        /// Returns a factor that keeps the longer side within MAX_SIZE; the first item is true in
        /// every branch. For example, 6000×3000 is already over the limit, so the factor is
        /// 5000/6000 ≈ 0.83. At Scale 2, 3000×1000 would reach 6000, so the factor is 5000/6000 ≈
        /// 0.83. 1000×500 at Scale 2 stays within the limit and returns 2.
        /// </summary>
        public (bool, double) CanScale(Size size)
        {
            double Cscale;
            if (size.Width > MAX_SIZE || size.Height > MAX_SIZE)
            {
                if (size.Width > size.Height)
                {
                    Cscale = MAX_SIZE / size.Width;
                }
                else
                {
                    Cscale = MAX_SIZE / size.Height;
                }

                return (true, Cscale);
            }

            // The raw size fits, but multiplying by Scale would exceed the limit, so the factor is
            // computed against the scaled side.
            if (size.Width * Scale > MAX_SIZE || size.Height * Scale > MAX_SIZE)
            {
                if (size.Width > size.Height)
                {
                    Cscale = MAX_SIZE / (size.Width * Scale);
                }
                else
                {
                    Cscale = MAX_SIZE / (size.Height * Scale);
                }
                return (true, Cscale);
            }

            // Fits even after scaling, so the configured Scale is used unchanged.
            Cscale = Scale;
            return (true, Cscale);
        }

        /// <summary>
        /// Upper bound in pixels for the longer side of an exported image.
        /// </summary>
        public static int MAX_SIZE
        {
            get
            {
                return 5000;
            }
        }

        /// <summary>
        /// Fits the size into a MAX_SIZE square and keeps the aspect ratio. For example, 10000×5000
        /// gives a ratio of 2, so the result is 5000×2500. A tall 1000×4000 gives a ratio of 0.25,
        /// so the result is 1250×5000.
        /// </summary>
        public Size LimitSize(Size size)
        {
            double w = MAX_SIZE;
            double h = MAX_SIZE;
            double s = (size.Width * 1 / size.Height);
            double width, height;
            if (s > 1)
            {
                width = System.Convert.ToInt32(Math.Ceiling(w));
                height = System.Convert.ToInt32(Math.Ceiling(w / s));
            }
            else
            {
                width = System.Convert.ToInt32(Math.Ceiling(h * s));
                height = System.Convert.ToInt32(Math.Ceiling(h));
            }

            return new Size { Width = width, Height = height };
        }

        /// <summary>
        /// Only a size whose raw width or height exceeds MAX_SIZE is shrunk. A smaller size is
        /// returned unchanged even if Scale would enlarge it.
        /// </summary>
        public Size AutoLimitSize(Size size)
        {
            var scale = CanScale(size);
            if (size.Width > MAX_SIZE || size.Height > MAX_SIZE)
            {
                size = new Size(size.Width * scale.Item2, size.Height * scale.Item2);
            }

            return size;
        }


        /// <summary>
        /// The default of 2 is always replaced by the constructor's argument.
        /// </summary>
        private readonly float Scale = 2;

        public ExportImgs(float scale, ExportFactory.ExportType imageType, bool isole)
        {
            Scale = scale;
            this.imageType = imageType;
            IsOLE = isole;
            canvas = new KDDrawingCanvas();
            visual = new KDPaletteVisualDrawing(canvas);
        }

        private readonly KDDrawingCanvas canvas;
        private readonly KDPaletteVisualDrawing visual;
        private readonly bool IsOLE;

        /// <summary>
        /// Draws onto the canvas between OnDrawStart and OnDrawEnd. Because CanScale always reports
        /// true, the CanScale factor is always applied before anything is drawn.
        /// </summary>
        public void Draw(Size s, ArrayList os, bool drawMask)
        {
            visual.OnDrawStart();
            var scale = CanScale(s);
            if (scale.Item1)
            {
                visual.Scale(scale.Item2, scale.Item2);
            }

            // OLE and JPG get a white background. JPEG has no transparency, so a background must
            // be painted in.
            if (imageType == ExportFactory.ExportType.OLE || imageType == ExportFactory.ExportType.JPG)
            {
                Rect rect = new Rect(0, 0, s.Width, s.Height);
                visual.FillRect(Brushes.White, rect);
            }

            // The mask keeps a 5:1 shape centred on the canvas. For 1000×100 the ratio is 10, so
            // the height is 50 and the width 250, placed at (375, 25). For 400×400 the width is
            // 200 and the height 40.
            if (drawMask)
            {
                var width = 0f;
                var height = 0f;
                if (s.Width / s.Height > 5)
                {
                    height = (float) (s.Height / 2);
                    width = height * 5;
                }
                else
                {
                    width = (float) (s.Width / 2);
                    height = width / 5;
                }

                visual.DrawMaskImage(RalteTec.Config.PathConfig.ImgMaskFile, (float) (s.Width / 2 - width / 2),
                    (float) (s.Height / 2 - height / 2), width, height);
            }
            // Every element of the list is cast to KDOptionCLR, so an element of any other type
            // throws InvalidCastException.
            foreach (KDOptionCLR opt in os)
            {
                DrawPalettePaths(opt);
            }

            visual.OnDrawEnd();
        }

        public void SetBackgroud(Brush brush)
        {
            canvas.Background = brush;
        }

        /// <summary>
        /// Saves the canvas to filePath at 96 DPI. When type is 1, the saved file is read back and
        /// returned as Base64; OLE output is bare, and other output gets a data-URI header. Any
        /// other type returns null after saving. A failed read returns null and deletes the file.
        /// </summary>
        public string Close(Size size, int dpi, string filePath, int type)
        {
            SaveCanvas(canvas, size, 96, filePath, imageType);
            if (type == 1)
            {
                if (IsOLE)
                {
                    return ImgToBase64(filePath);
                }
                else
                {
                    return "data:image/png;base64," + ImgToBase64(filePath);
                }
            }

            return null;
        }

        /// <summary>
        /// Rasterises the canvas to a file. The size is first clamped with CanScale. A non-OLE
        /// image smaller than the thumbnail minimum in both directions is enlarged to meet that
        /// minimum. The OLE test reads the instance's export type, while the encoder is chosen from
        /// the imgType argument.
        /// </summary>
        public void SaveCanvas(Canvas canvas, Size size, int dpi, string filePath, ExportFactory.ExportType imgType)
        {
            int newWidth = 0;
            int newHeight = 0;
            // Returns when either side is zero, since no bitmap can be made from it.
            if (size.Width == 0 || size.Height == 0)
            {
                return;
            }

            // This uses the same factor Draw applied, so the bitmap matches the drawn content.
            var scale = CanScale(size);
            if (scale.Item1)
            {
                size = new Size(size.Width * scale.Item2, size.Height * scale.Item2);
            }

            canvas.Measure(size);
            if (imageType == ExportFactory.ExportType.OLE)
            {
                newWidth = (int) size.Width;
                newHeight = (int) size.Height;
            }
            else if (size.Width < Config.FixedConfigData.ThumbnailImageConfig.MinWidth &&
                     size.Height < Config.FixedConfigData.ThumbnailImageConfig.MinHeight)
            {
                // Whichever side is proportionally larger is pinned to its minimum, and the other
                // side follows the aspect ratio. For example, with a 200×100 minimum, a 100×20
                // size has ratio 5, which is above 2. The width becomes 200 and the height becomes
                // 200/5 = 40.
                if (size.Width / size.Height >
                    Config.FixedConfigData.ThumbnailImageConfig.MinWidth / Config.FixedConfigData.ThumbnailImageConfig.MinHeight)
                {
                    newWidth = (int) Config.FixedConfigData.ThumbnailImageConfig.MinWidth;
                    newHeight = (int) (Config.FixedConfigData.ThumbnailImageConfig.MinWidth / (size.Width / size.Height));
                }
                else
                {
                    newHeight = (int) Config.FixedConfigData.ThumbnailImageConfig.MinHeight;
                    newWidth = (int) (Config.FixedConfigData.ThumbnailImageConfig.MinHeight * size.Width / size.Height);
                }
            }
            else
            {
                newWidth = (int)size.Width;
                newHeight = (int)size.Height;
            }

            // Waits for pending finalizers before the large bitmap is allocated, then forces
            // collections once the file is written so that memory can be reclaimed.
            GC.WaitForPendingFinalizers();
            RenderTargetBitmap rtb =
                new RenderTargetBitmap(newWidth, newHeight, dpi, dpi, PixelFormats.Pbgra32);
            rtb.Render(canvas);
            SaveToImageFile(rtb, filePath, imgType);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// FileMode.Create overwrites any existing file. PNG and BLANK keep the PNG encoder, while
        /// JPG and OLE switch to JPEG.
        /// </summary>
        private void SaveToImageFile(RenderTargetBitmap bmp, string filePath, ExportFactory.ExportType imgType)
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Create))
            {
                BitmapEncoder encoder = new PngBitmapEncoder();
                switch (imgType)
                {
                    case ExportFactory.ExportType.PNG:
                        break;
                    case ExportFactory.ExportType.JPG:
                    case ExportFactory.ExportType.OLE:
                        encoder = new JpegBitmapEncoder();
                        break;             
                }
                encoder.Frames.Add(BitmapFrame.Create(bmp));
                encoder.Save(stream);
            }
        }

        /// <summary>
        /// Re-encodes the file as JPEG and returns Base64. The image is drawn over a white fill at
        /// the same size and resolution, so transparent areas turn white. On any exception the file
        /// is deleted and null is returned.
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
                            // The stream is rewound because Save leaves its position at the end.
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
            catch (System.Exception)
            {
                File.Delete(ImageFileName);
                return null;
            }
        }



        #region 私有方法

        /// <summary>
        /// Dispatches each path by its PathType to the matching visual call. A path whose typed
        /// member is null, or whose type has no case, is skipped.
        /// </summary>
        private void DrawPalettePaths(KDOptionCLR option)
        {
            foreach (KDDrawPath path in option.Paths)
            {
                switch (path.PathType)
                {
                    case KDPathType.LineSegment:
                        if (path.LineSegment != null)
                        {
                            KDLineSegmentPath line = path.LineSegment;
                            visual.DrawSegmentLine(line, line.StartPoint.X, line.StartPoint.Y, line.EndPoint.X,
                                line.EndPoint.Y);
                        }

                        break;
                    case KDPathType.ArcLine:
                        if (path.ArcLine != null)
                        {
                            KDArcLinePath arc = path.ArcLine;
                            visual.DrawArc(arc, arc.StartPoint.X, arc.StartPoint.Y, arc.Radius, arc.Radian, arc.EndPoint.X,
                                arc.EndPoint.Y, arc.Clockwise);
                        }

                        break;
                    case KDPathType.Ellipse:
                        if (path.Circle != null)
                        {
                            KDCirclePath ellipse = path.Circle;
                            visual.DrawEllipse(ellipse, ellipse.Center.X, ellipse.Center.Y, ellipse.RadiusX, ellipse.RadiusY);
                        }

                        break;
                    case KDPathType.Rect:
                        if (path.Rectangle != null)
                        {
                            KDRectanglePath rect = path.Rectangle;
                            visual.DrawRectangle(rect, rect.Bounds.Left, rect.Bounds.Top, rect.Bounds.Width,
                                rect.Bounds.Height);
                        }

                        break;
                    case KDPathType.Polygon:
                        if (path.Polygon != null)
                        {
                            KDPolygonPath Polygon = path.Polygon;
                            visual.DrawPolygon(Polygon, Polygon.Points);
                        }

                        break;
                    case KDPathType.Orbital:
                        if (path.OrbitalPath != null)
                        {
                            KDOrbitalPath Orbital = path.OrbitalPath;
                            visual.DrawOrbital(Orbital, Orbital.Points);
                        }

                        break;
                    case KDPathType.Text:
                        if (path.Text != null)
                        {
                            KDTextPath text = path.Text;
                            visual.DrawKDText(text, text.Point.X, text.Point.Y);
                        }

                        break;
                    case KDPathType.Image:
                        if (path.Image != null)
                        {
                            KDImagePath img = path.Image;
                            visual.DrawImage(img, img.Bounds.Left, img.Bounds.Top, img.Bounds.Width, img.Bounds.Height);
                        }

                        break;
                }
            }
        }

        #endregion
    }
}
