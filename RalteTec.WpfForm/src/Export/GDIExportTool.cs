/*
 * Renders a list of drawing options into an in-memory GDI+ bitmap and exports it as a file plus a
 * Base64 JPEG string. Draw(size, list) creates the bitmap and its Graphics, which are held in
 * fields and shared by all the private shape routines. Each option's paths go through a switch on
 * PathType to the line, arc, ellipse, rectangle, polygon or text routine, in list order, so later
 * paths paint over earlier ones. Save then writes the bitmap, flattens it onto white and
 * re-encodes it, and Close disposes both fields. Draw must therefore run before Save and Close.
 */
using System;

using System.Collections.Generic;

using System.Linq;


using TalleFen;

using System.IO;

using System.Drawing;

using System.Drawing.Drawing2D;

using System.Drawing.Text;

using RalteTec.Common;

using RalteTec.WpfForm.WPFCanvasCore;

namespace RalteTec.WpfForm.Export
{
    public  class GDIExportTool

    {
        /// <summary>
        /// Graphics bound to bmp. It is created in Draw, used by every shape routine, and disposed
        /// in Close.
        /// </summary>
        Graphics g;

        /// <summary>
        /// Target bitmap sized from the Size passed to Draw. It is written to disk by Save.
        /// </summary>
        Bitmap bmp;
        public GDIExportTool()

        {


        }
        /// <summary>
        /// Returns a Base64 JPEG of the image at path, or null on any failure, in which case the
        /// file at path is deleted.
        /// </summary>
        public  string Save(string path)
        {
            try
            {

                // With no bitmap drawn yet, nothing is written, and the method goes on to read
                // whatever file already exists at path.
                if (bmp!=null)
                {
                    bmp.Save(path);

                }

                byte[] buffer;

                // The image is reloaded from disk so the export step works on the saved file
                // rather than on the live bitmap.
                using (Image i = Image.FromFile(path))

                {

                    // JPEG has no alpha channel, so the image is drawn onto a white-cleared copy
                    // of the same pixel size. Transparent areas then come out white instead of an
                    // undefined colour.
                    using (Bitmap bitmap = new Bitmap(i.Width, i.Height))

                    {

                        using (MemoryStream memoryStream = new MemoryStream())

                        {

                            // DrawImageUnscaled sizes the image by its physical resolution;
                            // matching the DPI keeps the copy at a 1:1 pixel mapping.
                            bitmap.SetResolution(i.HorizontalResolution, i.VerticalResolution);

                            using (Graphics graphics = Graphics.FromImage(bitmap))

                            {

                                graphics.Clear(System.Drawing.Color.White);

                                graphics.DrawImageUnscaled(i, 0, 0);

                            }

                            bitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);

                            buffer = new byte[memoryStream.Length];

                            // Saving leaves the stream position at the end, so it is rewound
                            // before the bytes are read back.
                            memoryStream.Position = 0;

                            memoryStream.Read(buffer, 0, (int)memoryStream.Length);

                        }

                    }

                }

                // Only the returned string is flattened JPEG; the file at path keeps the bitmap
                // exactly as bmp.Save wrote it.
                return Convert.ToBase64String(buffer);

            }

            catch (Exception)

            {

                // Any exception, whether from writing, loading or encoding, ends here, so callers
                // can only tell failure apart by the null result.
                File.Delete(path);

                return null;

            }

        }

        /// <summary>
        /// Requires a prior Draw; before that both fields are null and the first Dispose throws
        /// NullReferenceException.
        /// </summary>
        public  void Close()
        {
            g.Dispose();

            bmp.Dispose();
        }


        /// <summary>
        /// The size is rounded with Convert.ToInt32, which rounds halves to even, so 10.5 gives 10
        /// and 11.5 gives 12. Each element of os is cast to KDOptionCLR by the foreach, so an
        /// element of another type throws InvalidCastException.
        /// </summary>
        public  void Draw(System.Windows.Size s,System.Collections.ArrayList os)

        {

            int width = Convert.ToInt32(s.Width);

            int height = Convert.ToInt32(s.Height);

            bmp = new Bitmap(width, height);

            g = Graphics.FromImage(bmp);

            g.Clear(System.Drawing.Color.White);

            g.SmoothingMode = SmoothingMode.AntiAlias; //抗锯齿

            g.CompositingQuality = CompositingQuality.HighQuality; //质量更高

            // This later assignment replaces the AntiAlias value set just above; both select
            // anti-aliased rendering.
            g.SmoothingMode = SmoothingMode.HighQuality;

            // Interpolation affects only scaled image drawing, not the vector shapes drawn here.
            g.InterpolationMode = InterpolationMode.NearestNeighbor; //图像缩放算法

            g.PixelOffsetMode = PixelOffsetMode.Half;

            foreach (KDOptionCLR option in os)

            {

                Draw(option);

            }

            // Graphics.Save only captures a GraphicsState, which is discarded here; nothing is
            // written to disk until Save(path).
            g.Save();

        }

         /// <summary>
         /// Dispatches each path by PathType. A path whose matching payload is null is skipped, and
         /// unknown types fall to the default branch and draw nothing.
         /// </summary>
         void Draw(KDOptionCLR option)

        {

            foreach (KDDrawPath path in option.Paths)

            {

                switch (path.PathType)

                {

                    case KDPathType.Line:

                        if (path.LineSegment != null)

                        {

                            KDLineSegmentPath line = path.LineSegment;

                            DrawLine(line);

                        }

                        break;

                    case KDPathType.Arc:

                        if (path.ArcLine != null)

                        {

                            KDArcLinePath arc = path.ArcLine;

                            DrawArc(arc);

                        }

                        break;

                    case KDPathType.Circle:

                        if (path.Circle != null)

                        {

                            KDCirclePath circle = path.Circle;

                            DrawCircle(circle);

                        }

                        break;

                 

                    case KDPathType.Rectangle:

                        if (path.Rectangle != null)

                        {

                            KDRectanglePath rect = path.Rectangle;

                            DrawRect(rect);

                        }

                        break;

                    case KDPathType.Polygon:

                        if (path.Polygon != null)

                        {

                            KDPolygonPath ploygon = path.Polygon;

                            DrawPloygon(ploygon);

                        }

                        break;

                    case KDPathType.Text:

                        if (path.Text != null)

                        {

                            KDTextPath text = path.Text;

                            DrawKDText(text);

                        }

                        break;

                    default:

                        break;

                }

            }

        }

        #region 绘制线条

        void DrawLine(KDLineSegmentPath line)

        {

            try

            {

               // Only Dotted maps to a dashed pen and only Round to round dash caps; every other
               // style is solid with flat caps. The same mapping is repeated for every outlined
               // shape below.
               Pen pen = new Pen(GetColor(line.LineColor), line.LineWidth)

                {

                    DashStyle = line.LineStyle == KDLineStyle.Dotted ? System.Drawing.Drawing2D.DashStyle.Dash : System.Drawing.Drawing2D.DashStyle.Solid,

                    DashCap = line.LineCap == KDLineCap.Round ? System.Drawing.Drawing2D.DashCap.Round : System.Drawing.Drawing2D.DashCap.Flat,

                };



                float sx = line.StartPoint.X;

                float sy = line.StartPoint.Y;

                float ex = line.EndPoint.X;

                float ey = line.EndPoint.Y;

                // The float endpoints are truncated toward zero to whole pixels, so 10.7 becomes
                // 10 and -0.5 becomes 0.
                Point ps = new Point((int)sx, (int)sy);

                Point pe = new Point((int)ex, (int)ey);

                g.DrawLine(pen, ps, pe);

            }

            catch (Exception)

            {

                // The failure is only logged to the console; the line is skipped and drawing
                // continues with the next path.
                Console.WriteLine("DrawLine has Exception.");

            }



        }



        void DrawArc(KDArcLinePath arc)

        {

            try

            {



                Pen pen = new Pen(GetColor(arc.LineColor), arc.LineWidth)

                {

                    DashStyle = arc.LineStyle == KDLineStyle.Dotted ? System.Drawing.Drawing2D.DashStyle.Dash : System.Drawing.Drawing2D.DashStyle.Solid,

                    DashCap = arc.LineCap == KDLineCap.Round ? System.Drawing.Drawing2D.DashCap.Round : System.Drawing.Drawing2D.DashCap.Flat,

                };

                float x = (float)arc.Center.X;

                float y = (float)arc.Center.Y;

                bool clockwise = arc.Clockwise;

                float r = arc.Radius;

                // GDI+ sweeps clockwise for positive angles; a counter-clockwise arc is drawn from
                // its start radian with a negated sweep so it covers the same span.
                float startRadian = arc.StartRadian;

                float radian = clockwise ? arc.Radian : -arc.Radian;

                // Radians are converted to GDI+ degrees, so π/2 becomes 90. GDI+ measures angles
                // clockwise from the positive x axis because y points down.
                float startAngle = (float)(startRadian * 180 / Math.PI);

                float sweepAngle = (float)(radian * 180 / Math.PI);

                // The bounding square of the circle is centred on the arc centre with side 2r. For
                // example, centre (50,50) with r 10 spans (40,40) to (60,60).
                RectangleF rect = RectangleF.FromLTRB(x - r, y - r, x + r, y + r);

                g.DrawArc(pen, rect, startAngle, sweepAngle);

            }

            catch (Exception ex)

            {

                Console.WriteLine("DrawArc has Exception:" + ex.Message);

            }

        }

        #endregion



        #region 绘制圆形

        void DrawCircle(KDCirclePath circle)

        {

            // 矩阵移动

            try

            {

                // (x, y) is the top-left and (xe, ye) the bottom-right corner of the unrotated
                // ellipse's bounding box. So w and h come out as twice RadiusX and twice RadiusY.
                float x = Convert.ToSingle(circle.Center.X) - Convert.ToSingle(circle.RadiusX);

                float y = Convert.ToSingle(circle.Center.Y) - circle.RadiusY;

                float xe = Convert.ToSingle(circle.Center.X) + Convert.ToSingle(circle.RadiusX);

                float ye = Convert.ToSingle(circle.Center.Y) + Convert.ToSingle(circle.RadiusY);



                float w = Math.Abs(xe - x);

                float h = Math.Abs(ye - y);

                // The rotation comes from radians, for example π/4 gives 45°. It is applied around
                // the ellipse centre so the shape tilts in place instead of swinging around the
                // canvas origin.
                float rotate = (float)(circle.Radian * 180 / Math.PI);



                Matrix m = new Matrix();

                m.RotateAt(rotate, new PointF()

                {

                    X = Convert.ToSingle(circle.Center.X),

                    Y = Convert.ToSingle(circle.Center.Y)

                });



                // Assigning Transform replaces any earlier transform on g, so the rotation applies
                // to every ellipse call below.
                g.Transform = m;





                // The shadow is drawn first so the outline and fill sit on top of it. It is
                // shifted by the shadow offsets within the rotated frame.
                if (circle.Shadow)

                {

                    g.FillEllipse(GetBrush(circle.ShadowColor),

                        x + circle.ShadowXOffset,

                        y + circle.ShadowYOffset,

                        Convert.ToSingle(w),

                        Convert.ToSingle(h));

                }



                if (circle.LinePath != null)

                {

                    Pen pen = new Pen(GetColor(circle.LinePath.LineColor),

                        circle.LinePath.LineWidth)

                    {

                        DashStyle = circle.LinePath.LineStyle == KDLineStyle.Dotted ? System.Drawing.Drawing2D.DashStyle.Dash : System.Drawing.Drawing2D.DashStyle.Solid,

                        DashCap = circle.LinePath.LineCap == KDLineCap.Round ? System.Drawing.Drawing2D.DashCap.Round : System.Drawing.Drawing2D.DashCap.Flat,

                    };



                    g.DrawEllipse(pen, x, y, Convert.ToSingle(w), Convert.ToSingle(h));

                }





                Brush brush = null;



                // Fill takes precedence over Gradient: when both are set, only the solid fill is
                // painted. Because the fill comes after the outline, it covers the inner half of
                // the outline stroke.
                if (circle.Fill)

                {

                    brush = GetBrush(circle.FillColor);

                    g.FillEllipse(brush, x, y, Convert.ToSingle(w), Convert.ToSingle(h));



                }

                else if (circle.Gradient)

                {

                    PointF p = new PointF()

                    {

                        X = Convert.ToSingle(x),

                        Y = Convert.ToSingle(y)

                    };

                    RectangleF rect = new RectangleF(p, new System.Drawing.SizeF()

                    {

                        Width = Convert.ToSingle(w),

                        Height = Convert.ToSingle(h)

                    });



                    GraphicsPath path = new GraphicsPath();

                    path.AddEllipse(rect);

                    // The gradient is centred on the ellipse centre: the start colour is at the
                    // middle and blends to the end colour at the edge.
                    brush = GetGradientBrush(path, Convert.ToSingle(circle.Center.X), Convert.ToSingle(circle.Center.Y),

                        circle.GradientSColor, circle.GradientEColor);

                    g.FillPath(brush, path);

                }





                // Restores the identity transform so that later shapes are not drawn rotated.
                g.ResetTransform();

            }

            catch (Exception)

            {

                Console.WriteLine("DrawCircle has Exception.");

            }



        }



        #endregion



        void DrawRect(KDRectanglePath rect)

        {

            // Rounded rectangles need a GraphicsPath with corner arcs; square-cornered ones use
            // the plain rectangle calls.
            if (rect.Rounded)

            {

                DrawRoundRectangle(rect);

            }

            else

            {

                DrawTipRectangle(rect);

            }

        }

        void DrawTipRectangle(KDRectanglePath rect)

        {

            float left = rect.Bounds.Left;

            float top = rect.Bounds.Top;

            float w = rect.Bounds.Width;

            float h = rect.Bounds.Height;

            // (x, y) is the centre of the bounds, used only as the centre point of the gradient.
            float x = left + w / 2.0f;

            float y = top + h / 2.0f;





            // The order is the same as for ellipses: shadow first, then outline, then a solid fill
            // that wins over a gradient and covers the inner half of the outline.
            if (rect.Shadow)

            {

                g.FillRectangle(GetBrush(rect.ShadowColor),

                    left + rect.ShadowXOffset,

                    top + rect.ShadowYOffset,

                     w,

                     h);

            }

            if (rect.LinePath != null)

            {

                Pen pen = new Pen(GetColor(rect.LinePath.LineColor), rect.LinePath.LineWidth)

                {

                    DashStyle = rect.LinePath.LineStyle == KDLineStyle.Dotted ? System.Drawing.Drawing2D.DashStyle.Dash : System.Drawing.Drawing2D.DashStyle.Solid,

                    DashCap = rect.LinePath.LineCap == KDLineCap.Round ? System.Drawing.Drawing2D.DashCap.Round : System.Drawing.Drawing2D.DashCap.Flat,

                };



                g.DrawRectangle(pen, left, top, w, h);

            }

            if (rect.Fill)

            {

                Brush brush = GetBrush(rect.FillColor);

                g.FillRectangle(brush, left, top, w, h);

                return;

            }

            else if (rect.Gradient)

            {

                PointF p = new PointF()

                {

                    X = left,

                    Y = top

                };

                RectangleF r = new RectangleF(p, new System.Drawing.SizeF()

                {

                    Width = w,

                    Height = h

                });

                GraphicsPath path = new GraphicsPath();

                path.AddRectangle(r);

                Brush brush = GetGradientBrush(path, x, y, rect.GradientSColor, rect.GradientEColor);

                g.FillPath(brush, path);

            }

        }

        void DrawRoundRectangle(KDRectanglePath rect)

        {

            float left = rect.Bounds.Left;

            float top = rect.Bounds.Top;

            float right = rect.Bounds.Right;

            float bottom = rect.Bounds.Bottom;

            float w = rect.Bounds.Width;

            float h = rect.Bounds.Height;

            float x = left + w / 2.0f;

            float y = top + h / 2.0f;



            // Each corner arc lies in a square of side 2*round. For example, Bounds (0,0,100,50)
            // with round 10 puts the top-left arc in (0,0)-(20,20), sweeping 180° to 270°. If
            // 2*round is larger than w or h, the corner arcs overlap.
            float round = rect.RoundedRadius;



            if (rect.Shadow)

            {

                float ls = rect.ShadowXOffset + left;

                float ts = rect.ShadowYOffset + top;

                float rs = rect.ShadowXOffset + right;

                float bs = rect.ShadowYOffset + bottom;



                // The shadow outline is the same rounded shape as below, built from bounds shifted
                // by the shadow offsets. It is filled before the main shape so the main shape
                // covers it.
                GraphicsPath sPath = new GraphicsPath();

                sPath.StartFigure();

                sPath.AddArc(new RectangleF(new System.Drawing.PointF(ls, ts), new System.Drawing.SizeF(2 * round, 2 * round)), 180, 90);

                sPath.AddLine(new System.Drawing.PointF(ls + round, ts), new System.Drawing.PointF(rs - round, ts));

                sPath.AddArc(new RectangleF(new System.Drawing.PointF(rs - 2 * round, ts), new System.Drawing.SizeF(2 * round, 2 * round)), 270, 90);

                sPath.AddLine(new System.Drawing.PointF(rs, ts + round), new System.Drawing.PointF(rs, bs - round));

                sPath.AddArc(new RectangleF(new System.Drawing.PointF(rs - 2 * round, bs - 2 * round), new System.Drawing.SizeF(2 * round, 2 * round)), 0, 90);

                sPath.AddLine(new System.Drawing.PointF(rs - round, bs), new System.Drawing.PointF(ls + round, bs));

                sPath.AddArc(new RectangleF(new System.Drawing.PointF(ls, bs - 2 * round), new System.Drawing.SizeF(2 * round, 2 * round)), 90, 90);

                sPath.AddLine(new System.Drawing.PointF(ls, bs - round), new System.Drawing.PointF(ls, ts + round));

                sPath.CloseFigure();

                g.FillPath(GetBrush(rect.ShadowColor), sPath);

            }



            RectangleF re = new RectangleF(left, top, w, h);

            GraphicsPath path = new GraphicsPath();

            path.StartFigure();

            // The outline is traced clockwise: top-left arc, top edge, top-right arc (270° plus
            // 90°), right edge, bottom-right arc (0° plus 90°), bottom edge, bottom-left arc (90°
            // plus 90°), left edge. CloseFigure then joins the end back to the start.
            path.AddArc(new RectangleF(new System.Drawing.PointF(re.X, re.Y), new System.Drawing.SizeF(2 * round, 2 * round)), 180, 90);

            path.AddLine(new System.Drawing.PointF(re.X + round, re.Y), new System.Drawing.PointF(re.Right - round, re.Y));

            path.AddArc(new RectangleF(new System.Drawing.PointF(re.Right - 2 * round, re.Y), new System.Drawing.SizeF(2 * round, 2 * round)), 270, 90);

            path.AddLine(new System.Drawing.PointF(re.Right, re.Y + round), new System.Drawing.PointF(re.Right, re.Bottom - round));

            path.AddArc(new RectangleF(new System.Drawing.PointF(re.Right - 2 * round, re.Bottom - 2 * round), new System.Drawing.SizeF(2 * round, 2 * round)), 0, 90);

            path.AddLine(new System.Drawing.PointF(re.Right - round, re.Bottom), new System.Drawing.PointF(re.X + round, re.Bottom));

            path.AddArc(new RectangleF(new System.Drawing.PointF(re.X, re.Bottom - 2 * round), new System.Drawing.SizeF(2 * round, 2 * round)), 90, 90);

            path.AddLine(new System.Drawing.PointF(re.X, re.Bottom - round), new System.Drawing.PointF(re.X, re.Y + round));

            path.CloseFigure();



            // The same path is reused for the stroke, the fill and the gradient, so all three
            // follow identical rounded edges.
            if (rect.LinePath != null)

            {

                Pen pen = new Pen(GetColor(rect.LinePath.LineColor), rect.LinePath.LineWidth)

                {

                    DashStyle = rect.LinePath.LineStyle == KDLineStyle.Dotted ? System.Drawing.Drawing2D.DashStyle.Dash : System.Drawing.Drawing2D.DashStyle.Solid,

                    DashCap = rect.LinePath.LineCap == KDLineCap.Round ? System.Drawing.Drawing2D.DashCap.Round : System.Drawing.Drawing2D.DashCap.Flat,

                };

                g.DrawPath(pen, path);

            }

            if (rect.Fill)

            {

                Brush brush = GetBrush(rect.FillColor);

                g.FillPath(brush, path);

                return;

            }

            else if (rect.Gradient)

            {

                Brush brush = GetGradientBrush(path, x, y, rect.GradientSColor, rect.GradientEColor);

                g.FillPath(brush, path);

            }



        }



        /// <summary>
        /// Converts the points in order and outlines them as a closed polygon, with DrawPolygon
        /// joining the last point back to the first. There is no shadow or gradient branch; a solid
        /// fill is painted over the outline.
        /// </summary>
        void DrawPloygon(KDPolygonPath ploygon)

        {

            List<PointF> ps = new List<PointF>();



            foreach (KDPoint point in ploygon.Points)

            {

                ps.Add(new PointF(point.X, point.Y));

            }



            if (ploygon.LinePath != null)

            {

                Pen pen = new Pen(GetColor(ploygon.LinePath.LineColor),

                    ploygon.LinePath.LineWidth)

                {

                    DashStyle = ploygon.LinePath.LineStyle == KDLineStyle.Dotted ? System.Drawing.Drawing2D.DashStyle.Dash : System.Drawing.Drawing2D.DashStyle.Solid,

                    DashCap = ploygon.LinePath.LineCap == KDLineCap.Round ? System.Drawing.Drawing2D.DashCap.Round : System.Drawing.Drawing2D.DashCap.Flat,

                };

                g.DrawPolygon(pen, ps.ToArray());

            }

            if (ploygon.Fill)

            {

                SolidBrush brush = new SolidBrush(GetColor(ploygon.FillColor));

                g.FillPolygon(brush, ps.ToArray());

            }

        }



        void DrawKDText(KDTextPath text)

        {

            PointF p = new PointF()

            {

                X = text.Point.X,

                Y = text.Point.Y

            };



            // HTML entities are decoded before drawing, so "&lt;" becomes "<". Exceptions are not
            // caught here, so they escape from Draw.
            KDCTextUtils.GDIDraw(g, System.Web.HttpUtility.HtmlDecode(text.Html), p, 1f);

        }



        public Color GetColor(KDColor kdColor)

        {

            // Each channel goes through Convert.ToByte, so a value outside 0–255 throws
            // OverflowException instead of being clamped.
            return Color.FromArgb(Convert.ToInt32(Convert.ToByte(kdColor.Alpha)),

                Convert.ToInt32(Convert.ToByte(kdColor.Red)),

                Convert.ToInt32(Convert.ToByte(kdColor.Green)),

                Convert.ToInt32(Convert.ToByte(kdColor.Blue)));

        }



        public Pen GetPen(KDColor kdColor)

        {

            return new Pen(GetColor(kdColor));

        }



        public System.Drawing.Brush GetBrush(KDColor kdColor)

        {

            return new SolidBrush(GetColor(kdColor));

        }



        /// <summary>
        /// Builds a radial-style brush over the given path. The start colour sits at (rx, ry), and
        /// the single surround colour is applied to every boundary point, so the colour blends from
        /// the centre point to the outline.
        /// </summary>
        public System.Drawing.Brush GetGradientBrush(GraphicsPath graphicsPath, float rx, float ry, KDColor startColor, KDColor endColor)

        {

            Color cs = GetColor(startColor);

            Color ce = GetColor(endColor);



            PathGradientBrush pgb = new PathGradientBrush(graphicsPath);

            pgb.CenterColor = cs;

            pgb.CenterPoint = new PointF(rx, ry);

            pgb.WrapMode = System.Drawing.Drawing2D.WrapMode.Tile;

            pgb.SurroundColors = new Color[] { ce };



            return pgb;

        }

    }

}
