/*
 * Draws a list of shape groups into an enhanced metafile held in memory, then writes that metafile
 * to disk as .emf or plays it back into a bitmap saved as .png or .jpg, fitted and centred in a
 * limit size when one is given. Coordinates come in at 96 pixels per inch and are scaled to the
 * screen's logical DPI, which the first constructor reads once and keeps in static fields. The
 * graphics field points at the surface of the current stage, so the private drawing methods only
 * work while the public Draw has it set to the metafile. The public Draw disposes and nulls both
 * pens at its end, so an instance serves a single export.
 */
using System;
using System.Management;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Web;
using TalleFen;
using RalteTec.WpfForm.WPFCanvasCore;
using RalteTec.WpfForm.PublicClass;
namespace RalteTec.WpfForm.ExportPalette
{
    public class KDEmfImgs
    {
        /// <summary>
        /// Logical X DPI divided by 96, reset by every constructor and shared by all instances;
        /// e.g. 144 dpi gives 1.5. Text drawing receives it as its size factor.
        /// </summary>
        public static float scale = 1.0f;
        /// <summary>
        /// Once set, later constructors skip the WMI and screen DPI lookup, so the DPI read by the
        /// first instance is kept for the whole process.
        /// </summary>
        private static bool GetDPI = false;
        /// <summary>
        /// When a caller sets this, the next filled polygon is filled a second time and the flag is
        /// cleared, so each setting affects exactly one polygon.
        /// </summary>
        public static bool ReDrawPlogn = false;
        private static string MaskHtml = "<span font=\"Arial\" size=\"36\" fstyle=\"2\" drawtype=\"0\" color=\"#FFD9D9D9\">RalteTec</span>";

        /// <summary>
        /// Only the X value feeds the size conversions (cm2pt and scale), so horizontal and
        /// vertical lengths are scaled the same way.
        /// </summary>
        public static int PixelsPerXLogicalInch;
        public static int PixelsPerYLogicalInch;
        /// <summary>
        /// Copies a metafile handle into a file at the given path and returns a handle to the copy;
        /// both handles are freed with DeleteEnhMetaFile.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, string lpszFile);
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        public static extern bool DeleteEnhMetaFile(IntPtr hemf);

        /// <summary>
        /// Reads logical DPI from the first Win32_DesktopMonitor instance only. With no instances,
        /// or when that instance has no DPI value, both values are read from the screen device
        /// context instead.
        /// </summary>
        public static void GetDpi()
        {
            using (ManagementClass mc = new ManagementClass("Win32_DesktopMonitor"))
            {
                using (ManagementObjectCollection moc = mc.GetInstances())
                {
                    PixelsPerXLogicalInch = 0;
                    PixelsPerYLogicalInch = 0;
                    // Each branch of the loop body leaves the loop, so only the first monitor
                    // instance is examined.
                    foreach (ManagementObject mo in moc)
                    {
                        object dpiX = mo.Properties["PixelsPerXLogicalInch"].Value;
                        object dpiY = mo.Properties["PixelsPerYLogicalInch"].Value;
                        if (dpiX == null || dpiY == null)
                            break;
                        PixelsPerXLogicalInch = int.Parse(dpiX.ToString());
                        PixelsPerYLogicalInch = int.Parse(dpiY.ToString());
                        return;
                    }
                    // A Graphics made from the zero window handle measures the whole screen; its
                    // DPI is rounded, e.g. 120.0 becomes 120.
                    using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                    {
                        PixelsPerXLogicalInch = (int)Math.Round(g.DpiX);
                        PixelsPerYLogicalInch = (int)Math.Round(g.DpiY);
                    }
                    return;
                }
            }
        }
        private Bitmap bitmap;
        /// <summary>
        /// Every private drawing method draws here; the public Draw points it first at the screen,
        /// then at the metafile being recorded, then at the output bitmap.
        /// </summary>
        private Graphics graphics;

        /// <summary>
        /// Read by MetafileCallback during playback; it is set just before enumeration because Draw
        /// works on a local variable of the same name.
        /// </summary>
        private System.Drawing.Imaging.Metafile picMetafile;
        /// <summary>
        /// Kept in a field, so the callback delegate stays reachable as long as the instance does.
        /// </summary>
        Graphics.EnumerateMetafileProc metafileDelegate;

        /// <summary>
        /// Reconfigured by TransformPen, or set directly for gradient outlines, before every
        /// outline; fillPen is only used for the brush that follows its Color.
        /// </summary>
        private Pen pen = new Pen(System.Drawing.Color.Black);
        private Pen fillPen = new Pen(System.Drawing.Color.Black);

        private static int Max_Size { get { return 5000; } }
        /// <summary>
        /// Only the first instance queries the DPI; every instance recomputes scale from the stored
        /// X value, e.g. 120 dpi gives 1.25.
        /// </summary>
        public KDEmfImgs()
        {
            if (!GetDPI)
            {
                KDEmfImgs.GetDpi();
                GetDPI = true;
            }
            KDEmfImgs.scale = KDEmfImgs.PixelsPerXLogicalInch / 96.0f;
        }

        public System.Drawing.Size GetScreenSize()
        {
            int w = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            int h = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            return new System.Drawing.Size(w, h);
        }

        /// <summary>
        /// Turns a 96-per-inch pixel length into centimetres: pt * 25.4 / 96 gives millimetres, /
        /// 10 gives centimetres; e.g. 96 becomes 2.54.
        /// </summary>
        private static float pt2cm(float pt)
        {
            return (float)((pt * 25.4 / 96) / 10);
        }

        /// <summary>
        /// Turns centimetres into pixels at the logical X DPI: cm * 10 / 25.4 gives inches, times
        /// the DPI gives pixels; e.g. 2.54 cm at 144 dpi gives 144.
        /// </summary>
        private static float cm2pt(float cmVal)
        {
            return (float)(cmVal * 10 / 25.4 * KDEmfImgs.PixelsPerXLogicalInch);
        }

        /// <summary>
        /// Net effect is value * dpi / 96, e.g. 100 at 120 dpi becomes 125; at exactly 96 the value
        /// comes back unchanged with no float round trip.
        /// </summary>
        private static float DpiTr(float value)
        {
            if (KDEmfImgs.PixelsPerXLogicalInch == 96)
                return value;
            return KDEmfImgs.cm2pt(KDEmfImgs.pt2cm(value));
        }

        /// <summary>
        /// size is in 96-per-inch pixels. The extension of filePath decides the output: .png or
        /// .jpg for a bitmap, .emf for the metafile itself. Any other extension records the drawing
        /// but writes no file. An empty limitSize keeps the bitmap at the scaled drawing size.
        /// </summary>
        public void Draw(System.Drawing.Size size, ArrayList os, string filePath,Size limitSize,bool drawMask)
        {
            int width2 = size.Width;
            int height2 = size.Height;
            // Same scaling as DpiTr, cut to int; e.g. 801 x 601 at 120 dpi gives 1001 x 751.
            if (KDEmfImgs.PixelsPerXLogicalInch != 96)
            {
                width2 = (int)KDEmfImgs.cm2pt(KDEmfImgs.pt2cm(size.Width));
                height2 = (int)KDEmfImgs.cm2pt(KDEmfImgs.pt2cm(size.Height));
            }
            // The frame, and the bitmap when there is no limit, is 3 pixels larger in each
            // direction than the scaled size; e.g. 800 x 600 at 96 dpi gives 803 x 603.
            width2 = width2 + 3;
            height2 = height2 + 3;
            MemoryStream stream = new MemoryStream();
            System.Drawing.Imaging.Metafile picMetafile;
            // The metafile constructor needs a reference device context, so the screen's HDC is
            // borrowed and released before its Graphics is disposed. EmfPlusDual records both EMF+
            // and plain GDI records into the memory stream, with the frame measured in pixels.
            using (Graphics g = this.graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                IntPtr hdc = g.GetHdc();
                picMetafile = new System.Drawing.Imaging.Metafile(stream, hdc, new System.Drawing.RectangleF(0f, 0f, width2, height2), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
                g.ReleaseHdc(hdc);
            }
            // Recording ends when this Graphics is disposed, which has to happen before the
            // metafile is played back or copied below.
            using (Graphics g2 = this.graphics = Graphics.FromImage(picMetafile))
            {
                this.Draw(os, drawMask,width2, height2);
            }

            string extension = System.IO.Path.GetExtension(filePath);

            // The comparison is exact, so an extension such as ".PNG" matches none of the branches
            // and no file is written.
            if (extension == ".png" || extension == ".jpg")
            {
                Bitmap img = null;
                if (limitSize.IsEmpty)
                {
                     img= new Bitmap(width2, height2);
                }
                else
                {
                     img = new Bitmap(limitSize.Width, limitSize.Height);
                }
              
                using (Graphics g3 = graphics = System.Drawing.Graphics.FromImage(img))
                {
                    float xx = 0;
                    float yy = 0;
                    float ww= width2;
                    float hh= height2;
                    // Scales the drawing to fit inside the limit size, keeping its aspect ratio,
                    // and centres it. E.g. a 1003 x 503 drawing in 400 x 400: wScale 2.5075 is at
                    // least hScale 1.2575, so the target is 400 x about 200.6, placed at x 0, y
                    // about 99.7. The strip left over stays unpainted.
                    if (!limitSize.IsEmpty)
                    {                     
                        //等比缩放
                        float wScale = width2 / (float)limitSize.Width;
                        float hScale = height2 / (float)limitSize.Height;

                        float tagW = 0, tagH = 0;
                        if(wScale>=hScale)
                        {
                            tagW = limitSize.Width;
                            tagH = height2 / wScale;
                        }
                        else
                        {
                            tagH = limitSize.Height;
                            tagW = width2 / hScale;
                        }
                        ww = tagW; hh = tagH;
                        xx = (limitSize.Width - ww) / 2;
                        yy = (limitSize.Height - hh) / 2;
                    }

                    // MetafileCallback reads the field, so the field has to be set before
                    // EnumerateMetafile runs.
                    this.picMetafile = picMetafile;
                    metafileDelegate = new Graphics.EnumerateMetafileProc(MetafileCallback);
                    // Each recorded command is passed to the callback and played onto g3, mapped
                    // into the destination rectangle worked out above.
                    g3.EnumerateMetafile(picMetafile, new System.Drawing.RectangleF(xx,yy,ww,hh), metafileDelegate);
                }
                if (extension == ".png")
                {
                    img.Save(filePath, ImageFormat.Png);
                }
                else
                {
                    img.Save(filePath, ImageFormat.Jpeg);
                }
                img.Dispose();
                picMetafile.Dispose();
            }
            else if (extension == ".emf")
            {
                // After GetHenhmetafile the Metafile object is no longer usable and this code owns
                // the returned handle. That is why the handle and the handle to the copy are both
                // deleted here.
                IntPtr hEmf = picMetafile.GetHenhmetafile();
                if (hEmf != IntPtr.Zero)
                {
                    IntPtr hCopyEmf = CopyEnhMetaFile(hEmf, filePath);
                    if (hCopyEmf != IntPtr.Zero)
                    {
                        DeleteEnhMetaFile(hCopyEmf);
                    }
                    DeleteEnhMetaFile(hEmf);
                    picMetafile.Dispose();
                }
            }
            // The pens are disposed and set to null, so a second call would fail when TransformPen
            // touches the pen.
            stream.Dispose();
            this.pen.Dispose();
            this.pen = null;
            this.fillPen.Dispose();
            this.fillPen = null;
        }


        /// <summary>
        /// Called for each record during enumeration. A record with no data is played with a null
        /// array; otherwise its bytes are first copied into managed memory. Returning true keeps
        /// the enumeration going through every record.
        /// </summary>
        private bool MetafileCallback(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data, PlayRecordCallback callbackData)
        {
            byte[] dataArray = null;
            if (data != IntPtr.Zero)
            {
                // Copy the unmanaged record to a managed byte buffer 
                // that can be used by PlayRecord.
                dataArray = new byte[dataSize];
                System.Runtime.InteropServices.Marshal.Copy(data, dataArray, 0, dataSize);
            }

            picMetafile.PlayRecord(recordType, flags, dataSize, dataArray);

            return true;
        }
        /// <summary>
        /// Quality and unit settings are applied to the recording surface before anything is drawn.
        /// The mask goes first so the shapes cover it, and groups are drawn in list order, so later
        /// ones sit on top. width and height are the scaled frame size, including the 3-pixel
        /// margin.
        /// </summary>
        private void Draw(ArrayList os, bool drawMask, float width, float height)
        {
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.PageUnit = GraphicsUnit.Pixel;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // The mask keeps a 5:1 width-to-height ratio and is centred. A canvas wider than 5:1
            // gets a mask half its height tall, e.g. 2000 x 100 gives 250 x 50. Otherwise the mask
            // is half the canvas width wide, e.g. 1003 x 503 gives 501.5 x 100.3 at (250.75,
            // 201.35).
            if (drawMask)
            {
                float mask_h = 0.0f;
                float mask_w = 0.0f;
                if (width / height > 5)
                {
                    mask_h = height / 2;
                    mask_w = mask_h * 5;
                }
                else
                {
                    mask_w = width / 2;
                    mask_h = mask_w / 5;
                }
                DrawMaskImage(width / 2 - mask_w / 2, height / 2 - mask_h / 2, mask_w, mask_h);
            }
            // Each element is cast to KDOptionCLR, so an element of any other type throws
            // InvalidCastException.
            foreach (KDOptionCLR option in os)
            {
                DrawPalettePaths(option);
            }
        }

        /// <summary>
        /// Shapes are drawn in list order through one method per path type. A path whose data for
        /// its own type is null is skipped, and a type not listed here draws nothing.
        /// </summary>
        private void DrawPalettePaths(KDOptionCLR option)
        {
            foreach (KDDrawPath path in option.Paths)
            {
                KDPathType pathType = path.PathType;
                switch (pathType)
                {
                    case KDPathType.kdptLine:
                        {
                            if (!(path.LineSegment == null))
                            {
                                this.DrawSegmentLine(path.LineSegment);
                            }
                            break;
                        }
                    case KDPathType.kdptArcLine:
                        {
                            if (!(path.ArcLine == null))
                            {
                                this.DrawArc(path.ArcLine);
                            }
                            break;
                        }
                    case KDPathType.kdptCircle:
                        {
                            if (!(path.Circle == null))
                            {
                                this.DrawCircle(path.Circle);
                            }
                            break;
                        }
                    case KDPathType.kdptRectangle:
                        {
                            if (!(path.Rectangle == null))
                            {
                                this.DrawRectangle(path.Rectangle);
                            }
                            break;
                        }
                    case KDPathType.kdptPolygon:
                        {
                            if (!(path.Polygon == null))
                            {
                                this.DrawPolygon(path.Polygon);
                            }
                            break;
                        }
                    case KDPathType.kdptOrbital:
                        {
                            if (!(path.OrbitalPath == null))
                            {
                                this.DrawOrbital(path.OrbitalPath);
                            }
                            break;
                        }
                    case KDPathType.kdptText:
                        {
                            if (!(path.Text == null))
                            {
                                this.DrawText(path.Text);
                            }
                            break;
                        }
                    case KDPathType.kdptImage:
                        {
                            if (!(path.Image == null))
                            {
                                this.DrawImage(path.Image);
                            }
                            break;
                        }
                }
            }
        }
        private System.Drawing.Color TransformColor(KDColor color)
        {
            return System.Drawing.Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
        }

        /// <summary>
        /// Sets the shared pen's width, colour, caps, dash pattern and a miter join from the line
        /// description; any join change made after this call holds only until the next call.
        /// </summary>
        private void TransformPen(KDLinePath path)
        {
            this.pen.Width = KDEmfImgs.DpiTr(path.LineWidth);
            this.pen.Color = this.TransformColor(path.LineColor);
            this.pen.StartCap = ((path.LineCap == KDLineCap.kdlcRound) ? System.Drawing.Drawing2D.LineCap.Round : System.Drawing.Drawing2D.LineCap.Flat);
            this.pen.EndCap = ((path.LineCap == KDLineCap.kdlcRound) ? System.Drawing.Drawing2D.LineCap.Round : System.Drawing.Drawing2D.LineCap.Flat);
            if (path.LineStyle == KDLineStyle.kdlsDashed)
            {
                // GDI+ dash lengths are multiples of the pen width. Dividing by the scaled width
                // and then scaling again gives the unscaled length over the unscaled width: width
                // 2, dash 6 at 120 dpi gives pen 2.5, 6 / 2.5 = 2.4, times 1.25 = 3, which is 6 /
                // 2.
                float s_w = KDEmfImgs.DpiTr(path.Dashed_S_W / this.pen.Width);
                if (s_w < 0.1f)
                {
                    s_w = 0.1f;
                }
                float e_w = KDEmfImgs.DpiTr(path.Dashed_T_W / this.pen.Width);
                if (e_w < 0.1f)
                {
                    e_w = 0.1f;
                }
                // Both entries are at least 0.1, which keeps every dash and gap in the pattern
                // positive.
                float[] dashValues = new float[]
				{
					s_w,
					e_w
				};
                this.pen.DashPattern = dashValues;
                this.pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
            }
            else
            {
                this.pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            }
            this.pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Miter;
        }

        /// <summary>
        /// Rotates about the text anchor: the radians are turned into degrees, e.g. π/2 gives 90,
        /// and because the y axis points down a positive angle turns clockwise. The HTML is decoded
        /// before it is drawn.
        /// </summary>
        private void DrawText(KDTextPath path)
        {
            #region 旋转大小
            float ct_x = KDEmfImgs.DpiTr(path.Point.X);
            float ct_y = KDEmfImgs.DpiTr(path.Point.Y);
            float degree = (float)(path.Radian * 180 / Math.PI);  //角度
            this.graphics.TranslateTransform(ct_x, ct_y);
            this.graphics.RotateTransform(degree);
            this.graphics.TranslateTransform(-ct_x, -ct_y);
            #endregion
            if (path.IsNode)
                KDCTextUtils.GDIDrawNode(graphics, HttpUtility.HtmlDecode(path.Html), new System.Drawing.PointF(ct_x, ct_y), scale);
            else
                KDCTextUtils.GDIDraw(graphics, HttpUtility.HtmlDecode(path.Html), new System.Drawing.PointF(ct_x, ct_y), scale);
            // Clears the rotation so it does not carry over to the next shape.
            this.graphics.ResetTransform();
        }
        private void DrawMaskImage(float x, float y, float width, float height)
        {
            #region 旋转大小
            // The two translations cancel out, so the mask image is drawn unrotated at the given
            // rectangle.
            this.graphics.TranslateTransform(x + width / 2, y + height / 2);
            this.graphics.TranslateTransform(-x - width / 2, -y - height / 2);
            #endregion
            Bitmap b = FileCommonTool.ImageSourceToBitmap(FileCommonTool.GetBitmapImage(RalteTec.Config.PathConfig.ImgMaskFile), width, height);
            this.graphics.DrawImage(b, x, y, width, height);
            this.graphics.ResetTransform();
        }
        private void DrawImage(KDImagePath path)
        {
            // An empty Url draws nothing.
            if(path.Url.Length == 0) return;
            float x = DpiTr(path.Bounds.Left);
            float y = DpiTr(path.Bounds.Top);
            float width = DpiTr(path.Bounds.Width);
            float height = DpiTr(path.Bounds.Height);
            #region 旋转大小
            float degree = (float)(path.Radian * 180 / Math.PI);  //角度
            // Rotates about the centre of the scaled bounds.
            this.graphics.TranslateTransform(x + width / 2, y + height / 2);
            this.graphics.RotateTransform(degree);
            this.graphics.TranslateTransform(-x - width / 2, -y - height / 2);
            #endregion
            // The file is opened again for every image path and released when the image is
            // disposed.
            System.Drawing.Image img = System.Drawing.Image.FromFile(path.Url);
            this.graphics.DrawImage(img, x, y,
                width, height);
            img.Dispose();
            this.graphics.ResetTransform();
        }

        /// <summary>
        /// Draws a closed loop of two Bézier curves, and only for exactly six points. A solid fill
        /// takes precedence over a gradient. The outline from LinePath is drawn last, over either
        /// fill.
        /// </summary>
        private void DrawOrbital(KDOrbitalPath path)
        {
            if (path.Points.Count != 6)
            {
                return;
            }
            GraphicsPath gp = KDEmfImgs.CreateOrbitalPath(path.Points);
            if (path.Fill)
            {
                this.fillPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                this.fillPen.Color = this.TransformColor((path.FillColor));
                this.graphics.FillPath(this.fillPen.Brush, gp);
            }
            else if (path.Gradient)
            {
                // The gradient runs from the start colour at the centre of the path to the end
                // colour at its edge, then a 1-pixel outline in the end colour is drawn.
                System.Drawing.Color[] endColors = new System.Drawing.Color[]
				{
					this.TransformColor(path.GradientEColor)
				};
                PathGradientBrush pg = new PathGradientBrush(gp);
                pg.CenterColor = this.TransformColor(path.GradientSColor);
                pg.SurroundColors = endColors;
                this.graphics.FillPath(pg, gp);
                pg.Dispose();
                this.pen.Width = 1f;
                this.pen.Color = this.TransformColor(path.GradientEColor);
                this.pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                this.graphics.DrawPath(this.pen, gp);
            }
            if (path.LinePath != null)
            {
                this.TransformPen(path.LinePath);
                this.graphics.DrawPath(this.pen, gp);
            }
            gp.Dispose();
        }

        /// <summary>
        /// The arc lies on the circle whose bounding square has the scaled centre minus the radius
        /// as its corner; e.g. centre (100,100) and radius 50 at 96 dpi give the square (50, 50,
        /// 100, 100). The start angle and sweep are converted from radians to degrees.
        /// </summary>
        private void DrawArc(KDArcLinePath path)
        {
            float x = KDEmfImgs.DpiTr(path.Center.X) - KDEmfImgs.DpiTr(path.Radius);
            float y = KDEmfImgs.DpiTr(path.Center.Y) - KDEmfImgs.DpiTr(path.Radius);
            float width = KDEmfImgs.DpiTr(path.Radius) * 2f;
            float height = KDEmfImgs.DpiTr(path.Radius) * 2f;
            this.TransformPen(path);
            float startAngle = (float)(path.StartRadian * 180f / Math.PI);
            float sweepAngle = (float)(path.Radian * 180f / Math.PI);
            this.graphics.DrawArc(this.pen, new System.Drawing.RectangleF(x, y, width, height), startAngle, sweepAngle);
        }

        /// <summary>
        /// At least two points are needed; with two, the closed path is a line that doubles back on
        /// itself.
        /// </summary>
        private void DrawPolygon(KDPolygonPath path)
        {
            if (path.Points.Count <= 1)
            {
                return;
            }
            GraphicsPath gp = KDEmfImgs.CreatePolygonPath(path.Points);
            if (path.Fill)
            {
                this.fillPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                this.fillPen.Color = this.TransformColor((path.FillColor));
                this.graphics.FillPath(this.fillPen.Brush, gp);
                if (ReDrawPlogn)
                {
                    ReDrawPlogn = false;
                    this.graphics.FillPath(this.fillPen.Brush, gp);
                }
            }
            if (path.LinePath != null)
            {
                this.TransformPen(path.LinePath);
                // Overrides the miter join that TransformPen has just set, for this polygon's
                // outline only.
                this.pen.LineJoin = System.Drawing.Drawing2D.LineJoin.MiterClipped;
                this.graphics.DrawPath(this.pen, gp);
            }
            gp.Dispose();
        }

        /// <summary>
        /// Layers are painted in order: shadow, then a solid fill or a gradient, then the outline,
        /// each covering what came before. The whole rectangle rotates about its centre.
        /// </summary>
        private void DrawRectangle(KDRectanglePath path)
        {
            float x = KDEmfImgs.DpiTr(path.Bounds.Left);
            float y = KDEmfImgs.DpiTr(path.Bounds.Top);
            float width = KDEmfImgs.DpiTr(path.Bounds.Width);
            float height = KDEmfImgs.DpiTr(path.Bounds.Height);
            #region 旋转大小
            float ct_x = KDEmfImgs.DpiTr(path.Bounds.Width) / 2 + KDEmfImgs.DpiTr(path.Bounds.Left);
            float ct_y = KDEmfImgs.DpiTr(path.Bounds.Height) / 2 + KDEmfImgs.DpiTr(path.Bounds.Top);
            float degree = (float)(path.Radian * 180 / Math.PI);  //角度
            this.graphics.TranslateTransform(ct_x, ct_y);
            this.graphics.RotateTransform(degree);
            this.graphics.TranslateTransform(-ct_x, -ct_y);
            #endregion
            // The shadow offset is added after the rotation is set, so it moves along the rotated
            // axes.
            if (path.Shadow)
            {
                this.fillPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                this.fillPen.Color = this.TransformColor((path.ShadowColor));
                if (path.Rounded)
                {
                    GraphicsPath gp = KDEmfImgs.CreateRoundedRectanglePath(new System.Drawing.RectangleF(x + KDEmfImgs.DpiTr(path.ShadowXOffset), y + KDEmfImgs.DpiTr(path.ShadowYOffset), width, height), KDEmfImgs.DpiTr(path.RoundedRadius));
                    this.graphics.FillPath(this.fillPen.Brush, gp);
                    gp.Dispose();
                }
                else
                {
                    this.graphics.FillRectangle(this.fillPen.Brush, new System.Drawing.RectangleF(x + KDEmfImgs.DpiTr(path.ShadowXOffset), y + KDEmfImgs.DpiTr(path.ShadowYOffset), width, height));
                }
            }
            if (path.Fill)
            {
                this.fillPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                this.fillPen.Color = this.TransformColor(path.FillColor);
                if (path.Rounded)
                {
                    GraphicsPath gp2 = KDEmfImgs.CreateRoundedRectanglePath(new System.Drawing.RectangleF(x, y, width, height), KDEmfImgs.DpiTr(path.RoundedRadius));
                    this.graphics.FillPath(this.fillPen.Brush, gp2);
                    gp2.Dispose();
                }
                else
                {
                    this.graphics.FillRectangle(this.fillPen.Brush, new System.Drawing.RectangleF(x, y, width, height));
                }
            }
            else if (path.Gradient)
            {
                // The area is first filled solidly in the end colour, then painted with a gradient
                // built on the inscribed ellipse. The gradient brush leaves the area outside the
                // ellipse unpainted, so the corners show the solid end colour.
                GraphicsPath gp3 = null;
                if (path.Rounded)
                {
                    gp3 = KDEmfImgs.CreateRoundedRectanglePath(new System.Drawing.RectangleF(x, y, width, height), KDEmfImgs.DpiTr(path.RoundedRadius));
                }
                else
                {
                    gp3 = new GraphicsPath();
                    gp3.AddRectangle(new System.Drawing.RectangleF(x, y, width, height));
                }
                GraphicsPath gp4 = new GraphicsPath();
                gp4.AddEllipse(new System.Drawing.RectangleF(x, y, width, height));
                System.Drawing.Color[] endColors = new System.Drawing.Color[]
				{
					this.TransformColor(path.GradientEColor)
				};
                PathGradientBrush pg = new PathGradientBrush(gp4);
                pg.CenterColor = this.TransformColor(path.GradientSColor);
                pg.SurroundColors = endColors;
                this.fillPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                this.fillPen.Color = this.TransformColor(path.GradientEColor);
                this.graphics.FillPath(this.fillPen.Brush, gp3);
                this.graphics.FillPath(pg, gp3);
                pg.Dispose();
                gp3.Dispose();
                gp4.Dispose();
            }
            if (path.LinePath != null)
            {
                this.TransformPen(path.LinePath);
                if (path.Rounded)
                {
                    GraphicsPath gp5 = KDEmfImgs.CreateRoundedRectanglePath(new System.Drawing.RectangleF(x, y, width, height), KDEmfImgs.DpiTr(path.RoundedRadius));
                    this.graphics.DrawPath(this.pen, gp5);
                    gp5.Dispose();
                }
                else
                {
                    this.graphics.DrawRectangle(this.pen, x, y, width, height);
                }
            }
            // Clears the rotation before the next shape is drawn.
            this.graphics.ResetTransform();
        }

        /// <summary>
        /// Draws an ellipse with radii RadiusX and RadiusY, rotated about its centre. Layers go in
        /// the same order as for rectangles: shadow, then fill or gradient, then outline.
        /// </summary>
        private void DrawCircle(KDCirclePath path)
        {
            float x = KDEmfImgs.DpiTr(path.Center.X) - KDEmfImgs.DpiTr(path.RadiusX);
            float y = KDEmfImgs.DpiTr(path.Center.Y) - KDEmfImgs.DpiTr(path.RadiusY);
            float width = KDEmfImgs.DpiTr(path.RadiusX) * 2f;
            float height = KDEmfImgs.DpiTr(path.RadiusY) * 2f;

            float degree = (float)(path.Radian * 180 / Math.PI);  //角度
            this.graphics.TranslateTransform((KDEmfImgs.DpiTr(path.Center.X)), (KDEmfImgs.DpiTr(path.Center.Y)));
            this.graphics.RotateTransform(degree);
            this.graphics.TranslateTransform(-(KDEmfImgs.DpiTr(path.Center.X)), -(KDEmfImgs.DpiTr(path.Center.Y)));
            if (path.Shadow)
            {
                this.fillPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                this.fillPen.Color = this.TransformColor((path.ShadowColor));
                this.graphics.FillEllipse(this.fillPen.Brush, new System.Drawing.RectangleF(x + KDEmfImgs.DpiTr(path.ShadowXOffset), y + KDEmfImgs.DpiTr(path.ShadowYOffset), width, height));
            }
            if (path.Fill)
            {
                this.fillPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                this.fillPen.Color = this.TransformColor((path.FillColor));
                this.graphics.FillEllipse(this.fillPen.Brush, new System.Drawing.RectangleF(x, y, width, height));
            }
            else if (path.Gradient)
            {
                GraphicsPath gp = new GraphicsPath();
                gp.AddEllipse(new System.Drawing.RectangleF(x, y, width, height));
                System.Drawing.Color[] endColors = new System.Drawing.Color[]
				{
					this.TransformColor(path.GradientEColor)
				};
                PathGradientBrush pg = new PathGradientBrush(gp);
                pg.CenterColor = this.TransformColor(path.GradientSColor);
                pg.SurroundColors = endColors;
                this.graphics.FillPath(pg, gp);
                pg.Dispose();
                this.pen.Width = 1f;
                this.pen.Color = this.TransformColor(path.GradientEColor);
                this.pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                this.graphics.DrawPath(this.pen, gp);
                gp.Dispose();
            }
            if (path.LinePath != null)
            {
                this.TransformPen(path.LinePath);
                this.graphics.DrawEllipse(this.pen, x, y, width, height);
            }
            this.graphics.ResetTransform();
        }

        /// <summary>
        /// Draws a straight segment between the scaled end points with the pen set up from this
        /// path.
        /// </summary>
        private void DrawSegmentLine(KDLineSegmentPath path)
        {
            this.TransformPen(path);
            float start_x = KDEmfImgs.DpiTr(path.StartPoint.X);
            float start_y = KDEmfImgs.DpiTr(path.StartPoint.Y);
            float end_x = KDEmfImgs.DpiTr(path.EndPoint.X);
            float end_y = KDEmfImgs.DpiTr(path.EndPoint.Y);
            System.Drawing.PointF startPoint = new System.Drawing.PointF(start_x, start_y);
            System.Drawing.PointF endPoint = new System.Drawing.PointF(end_x, end_y);
            this.graphics.DrawLine(this.pen, startPoint, endPoint);
        }

        /// <summary>
        /// The first curve runs from point 0 to point 3 with points 1 and 2 as controls; the second
        /// runs from point 3 back to point 0 with points 4 and 5 as controls, which closes the
        /// loop. Any count other than six gives null.
        /// </summary>
        private static GraphicsPath CreateOrbitalPath(List<KDPoint> points)
        {
            if (points.Count != 6)
            {
                return null;
            }
            GraphicsPath gp = new GraphicsPath();
            gp.AddBezier(new System.Drawing.PointF(KDEmfImgs.DpiTr(points[0].X), KDEmfImgs.DpiTr(points[0].Y)), new System.Drawing.PointF(KDEmfImgs.DpiTr(points[1].X), KDEmfImgs.DpiTr(points[1].Y)), new System.Drawing.PointF(KDEmfImgs.DpiTr(points[2].X), KDEmfImgs.DpiTr(points[2].Y)), new System.Drawing.PointF(KDEmfImgs.DpiTr(points[3].X), KDEmfImgs.DpiTr(points[3].Y)));
            gp.AddBezier(new System.Drawing.PointF(KDEmfImgs.DpiTr(points[3].X), KDEmfImgs.DpiTr(points[3].Y)), new System.Drawing.PointF(KDEmfImgs.DpiTr(points[4].X), KDEmfImgs.DpiTr(points[4].Y)), new System.Drawing.PointF(KDEmfImgs.DpiTr(points[5].X), KDEmfImgs.DpiTr(points[5].Y)), new System.Drawing.PointF(KDEmfImgs.DpiTr(points[0].X), KDEmfImgs.DpiTr(points[0].Y)));
            gp.CloseFigure();
            return gp;
        }

        /// <summary>
        /// n points give n - 1 edges, and CloseFigure adds the edge from the last point back to the
        /// first; e.g. three points give a triangle.
        /// </summary>
        private static GraphicsPath CreatePolygonPath(List<KDPoint> points)
        {
            int ptsCount = points.Count;
            if (ptsCount <= 1)
            {
                return null;
            }
            GraphicsPath gp = new GraphicsPath();
            KDPoint prevPoint = points[0];
            for (int i = 1; i < ptsCount; i++)
            {
                KDPoint curPoint = points[i];
                gp.AddLine(new System.Drawing.PointF(KDEmfImgs.DpiTr(prevPoint.X), KDEmfImgs.DpiTr(prevPoint.Y)), new System.Drawing.PointF(KDEmfImgs.DpiTr(curPoint.X), KDEmfImgs.DpiTr(curPoint.Y)));
                prevPoint = curPoint;
            }
            gp.CloseFigure();
            return gp;
        }
        /// <summary>
        /// A radius of at least half the width or height is reduced to 1, e.g. a 10 x 40 rectangle
        /// with radius 8 gets radius 1. A rectangle with zero width or height becomes a 1 x 1
        /// square at its top-left corner.
        /// </summary>
        private static GraphicsPath CreateRoundedRectanglePath(System.Drawing.RectangleF rect, float cornerRadius)
        {
            GraphicsPath roundedRect = new GraphicsPath();
            if (rect.Width <= cornerRadius * 2 || rect.Height <= cornerRadius * 2)
            {
                if (rect.Width == 0 || rect.Height == 0)
                {
                    roundedRect.AddRectangle(System.Drawing.RectangleF.FromLTRB(rect.Left, rect.Top, rect.Left + 1, rect.Top + 1));
                    return roundedRect;
                }
                else if (rect.Width < rect.Height)
                {
                    cornerRadius = 1;
                }
                else
                {
                    cornerRadius = 1;
                }
            }

            // The corner arcs go clockwise from the top-left corner. Each segment added to the
            // GraphicsPath is joined to the end of the one before it, so the outline stays
            // continuous.
            roundedRect.AddArc(rect.X, rect.Y, cornerRadius * 2, cornerRadius * 2, 180, 90);
            roundedRect.AddLine(rect.X + cornerRadius, rect.Y, rect.Right - (cornerRadius * 2), rect.Y);

            roundedRect.AddArc(rect.X + rect.Width - (cornerRadius * 2), rect.Y, cornerRadius * 2, cornerRadius * 2, 270, 90);
            roundedRect.AddLine(rect.Right, rect.Y + (cornerRadius * 2), rect.Right, rect.Y + rect.Height - (cornerRadius * 2));

            roundedRect.AddArc(rect.X + rect.Width - (cornerRadius * 2), rect.Y + rect.Height - (cornerRadius * 2), cornerRadius * 2, cornerRadius * 2, 0, 90);
            roundedRect.AddLine(rect.Right - (cornerRadius * 2), rect.Bottom, rect.X + (cornerRadius * 2), rect.Bottom);

            roundedRect.AddArc(rect.X, rect.Bottom - (cornerRadius * 2), cornerRadius * 2, cornerRadius * 2, 90, 90);
            roundedRect.AddLine(rect.X, rect.Bottom - (cornerRadius * 2), rect.X, rect.Y + (cornerRadius * 2));

            roundedRect.CloseFigure();
            return roundedRect;
        }

    }
}
