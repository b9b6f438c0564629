/*
 * Renders shape paths into a single WPF DrawingVisual, which the constructor registers with the
 * canvas. Each instance override passes the shared chemDrawingContext to a static renderer that
 * takes an explicit DrawingContext, so the same statics can draw into any other open context. That
 * field holds an open context only between OnDrawStart, which opens it with RenderOpen, and
 * OnDrawEnd, which closes it and clears it again; draw calls made outside that window hand the
 * statics a null context. Loaded images are cached by url in one dictionary that DrawImage and
 * DrawMaskImage share until Clean empties it. Matrix calls set the visual's own Transform and
 * raise events, and a second static class sets canvas selection tools through
 * KDPaletteUtil.SetBaseTool.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;
using TalleFen;
using RalteTec.WpfForm.WPFCanvasCore;
using System.Diagnostics;
using RalteTec.WpfForm.PublicClass;

namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// Drawing backend whose instance state is the visual, its open context, the image cache and
    /// timing; per-shape pen and brush setup lives in the static methods below.
    /// </summary>
    public class KDPaletteVisualDrawing : DrawCanvasContext
    {
        /// <summary>
        /// 缓存图
        /// </summary>
        Dictionary<string, ImageSource> ImgCache = new Dictionary<string, ImageSource>();
        /// <summary>
        /// Used only by MeasureTextBounds, which passes its Measure or MeasureType method to the
        /// shared bounds routine.
        /// </summary>
        readonly KDCTextUtils kdText;
        /// <summary>
        /// All shape drawing in this class ends up in this visual, and each RenderOpen replaces
        /// what it showed before.
        /// </summary>
        public readonly DrawingVisual chemDrawingVisual;
        /// <summary>
        /// Non-null only between OnDrawStart and OnDrawEnd; the forwarding overrides and Scale,
        /// FillRect and DrawMaskImage depend on being called inside that window.
        /// </summary>
        private DrawingContext chemDrawingContext = null;
        readonly Stopwatch lineWatch = new Stopwatch();
        /// <summary>
        /// Restarted in OnDrawStart and stopped in OnDrawEnd, so it times one full drawing pass.
        /// </summary>
        readonly Stopwatch allDrawWatch = new Stopwatch();
        public void Clean()
        {
            // Drops every cached image, so the next DrawImage or DrawMaskImage reloads its source
            // from the url.
            ImgCache.Clear();
            // Forces a garbage collection straight after the cache references are released.
            GC.Collect();
        }
        public KDPaletteVisualDrawing(KDDrawingCanvas chemDrawCanvas)
        {
            kdText = new KDCTextUtils();
            this.chemDrawingVisual = new DrawingVisual();
            // Registering the visual with the canvas is what makes anything drawn into it appear
            // on screen.
            chemDrawCanvas.AddVisual(chemDrawingVisual);
        }
        #region DrawBasePath
        public override void DrawSegmentLine(KDLineSegmentPath path, float sx, float sy, float ex, float ey)
        {
            // Forwards with the instance context; when no pass is open that context is null.
            DrawSegmentLine(chemDrawingContext, path, sx, sy, ex, ey);
        }
        public override void DrawArc(KDArcLinePath path, float x, float y, float radius, float radian, float ex, float ey, bool isClockwise)
        {
            DrawArc(chemDrawingContext, path, x, y, radius, radian, ex, ey, isClockwise);
        }

        public override void DrawEllipse(KDCirclePath path, float cx, float cy, float rx, float ry)
        {
            DrawEllipse(chemDrawingContext, path, cx, cy, rx, ry);
        }

        public override void DrawRectangle(KDRectanglePath path, float x, float y, float width, float height)
        {
            DrawRectangle(chemDrawingContext, path, x, y, width, height);
        }

        public override void DrawPolygon(KDPolygonPath path, List<KDPoint> points)
        {
            DrawPolygon(chemDrawingContext, path, points);
        }

        public override void DrawOrbital(KDOrbitalPath path, List<KDPoint> points)
        {
            DrawOrbital(chemDrawingContext, path, points);
        }
        public override void DrawKDText(KDTextPath path, float sx, float sy)
        {
            DrawKDText(chemDrawingContext, path, sx, sy);
        }
        public override void DrawImage(KDImagePath path, float x, float y, float width, float height)
        {
            ImageSource source = null;
            // A cache hit is used directly; a missing key and a stored null both fall through to a
            // fresh load below.
            if (ImgCache.ContainsKey(path.Url))
                source = ImgCache[path.Url];
            if (source == null)
            {
                source = FileCommonTool.GetBitmapImage(path.Url);
                // A failed load returns without drawing and without caching, so the same url is
                // tried again on the next call.
                if (source == null)
                    return;
                // Only successfully loaded sources are stored, keyed by the exact url string.
                ImgCache[path.Url] = source;
            }
            DrawImage(chemDrawingContext, source, path, x, y, width, height);
        }
        /// <summary>
        /// 绘制MaskImage
        /// </summary>
        /// <param name="path"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void DrawMaskImage(string path, float x, float y, float width, float height)
        {
            // Null or empty paths stop here, before the dictionary lookup, which would throw on a
            // null key.
            if (string.IsNullOrEmpty(path))
                return;
            ImageSource source = null;
            if (ImgCache.ContainsKey(path))
                source = ImgCache[path];
            if (source == null)
            {
                source = FileCommonTool.GetBitmapImage(path);
                if (source == null)
                    return;
                ImgCache[path] = source;
            }

            // Angle is left at its default of 0, so the pushed rotation about the image centre
            // leaves the drawing unchanged.
            var rt = new System.Windows.Media.RotateTransform() { CenterX = x + width / 2, CenterY = y + height / 2 };
            // Push and Pop are paired so the transform does not leak into later draws on the
            // shared context.
            this.chemDrawingContext.PushTransform(rt);
            chemDrawingContext.DrawImage(source, new Rect(x, y, width, height));
            this.chemDrawingContext.Pop();
        }

        #endregion


        #region DrawImp
        /// <summary>
        /// 绘制线
        /// </summary>
        /// <param name="drawingContext"></param>
        /// <param name="path"></param>
        /// <param name="sx"></param>
        /// <param name="sy"></param>
        /// <param name="ex"></param>
        /// <param name="ey"></param>
        public static void DrawSegmentLine(DrawingContext drawingContext, KDLineSegmentPath path, float sx, float sy, float ex, float ey)
        {
            // A new brush is built for every call and frozen, which makes it read-only so WPF can
            // share it while rendering.
            Brush brush = GetSolidColorBrush(path.LineColor);
            if (brush.CanFreeze)
                brush.Freeze();
            Pen pen = new Pen(brush, path.LineWidth);
            // Only ROUND_CAP gives round ends; any other cap value falls back to flat.
            pen.StartLineCap = pen.EndLineCap = path.LineCap == KDLineCap.ROUND_CAP ? PenLineCap.Round : PenLineCap.Flat;
            if (path.LineStyle == KDLineStyle.Dash)
            {
                DashStyle ds = new DashStyle { Offset = 0 };
                ds.Dashes = new DoubleCollection();
                // WPF dash entries are multiples of the pen thickness, so dividing by LineWidth
                // turns the path's widths into absolute lengths; Dashed_S_W 6 with LineWidth 2
                // gives 3, which draws a 6-unit dash.
                ds.Dashes.Add((double)path.Dashed_S_W / path.LineWidth);
                ds.Dashes.Add((double)path.Dashed_T_W / path.LineWidth);
                pen.DashStyle = ds;
                pen.DashCap = PenLineCap.Flat;
            }
            if (pen.CanFreeze)
                pen.Freeze();
            // Rendering errors are written to the console and swallowed, so one bad segment does
            // not stop the rest of the pass.
            try
            {
                drawingContext.DrawLine(pen, new Point() { X = sx, Y = sy }, new Point() { X = ex, Y = ey });
            }

            catch
            {
                Console.WriteLine("DrawLine has Exception.");
            }
        }

        /// <summary>
        /// 绘制弧线
        /// </summary>
        /// <param name="drawingContext"></param>
        /// <param name="path"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="radius"></param>
        /// <param name="radian"></param>
        /// <param name="ex"></param>
        /// <param name="ey"></param>
        /// <param name="isClockwise"></param>
        public static void DrawArc(DrawingContext drawingContext, KDArcLinePath path, float x, float y, float radius, float radian, float ex, float ey, bool isClockwise)
        {

            Brush brush = GetSolidColorBrush(path.LineColor);
            brush.Freeze();
            Pen pen = new Pen(brush, path.LineWidth);
            pen.StartLineCap = pen.EndLineCap = path.LineCap == KDLineCap.ROUND_CAP ? PenLineCap.Round : PenLineCap.Flat;
            if (path.LineStyle == KDLineStyle.Dash)
            {
                DashStyle ds = new DashStyle { Offset = 0 };
                ds.Dashes = new DoubleCollection();
                ds.Dashes.Add((double)path.Dashed_S_W / path.LineWidth);
                ds.Dashes.Add((double)path.Dashed_T_W / path.LineWidth);
                pen.DashStyle = ds;
                pen.DashCap = PenLineCap.Flat;
            }
            pen.Freeze();
            bool isLargeArc = false;
            // The large-arc flag is set once the sweep passes half a turn; a radian of 4 (about
            // 229 degrees) picks the long way round, while 2 picks the short one.
            if (Math.Abs(radian) > Math.PI)
            {
                isLargeArc = true;
            }
            // isClockwise maps straight onto WPF's sweep direction, with false meaning
            // counterclockwise.
            SweepDirection sweep = SweepDirection.Clockwise;
            if (!isClockwise)
            {
                sweep = SweepDirection.Counterclockwise;
            }
            // The arc runs from (x, y) to (ex, ey) on a circle of the given radius; because both
            // radii are equal, the rotation argument that receives radian does not change the
            // circle's shape.
            ArcSegment arc = new ArcSegment(new Point(ex, ey), new Size(radius, radius), radian, isLargeArc, sweep, true);
            PathFigure pathFigure = new PathFigure()
            {
                StartPoint = new Point(x, y),
                Segments = { arc }
            };
            PathGeometry arcGeometry = new PathGeometry()
            {
                Figures = { pathFigure }
            };
            arcGeometry.Freeze();
            try
            {
                // A null brush strokes the arc without filling the area it encloses.
                drawingContext.DrawGeometry(null, pen, arcGeometry);
            }
            catch
            {
                Console.WriteLine("DrawArc has Exception.");
            }
        }

        /// <summary>
        /// 绘制椭圆
        /// </summary>
        /// <param name="drawingContext"></param>
        /// <param name="path"></param>
        /// <param name="cx"></param>
        /// <param name="cy"></param>
        /// <param name="rx"></param>
        /// <param name="ry"></param>
        public static void DrawEllipse(DrawingContext drawingContext, KDCirclePath path, float cx, float cy, float rx, float ry)
        {
            Brush brush = null;
            Brush brushShadow = null;
            // Fill wins over Gradient here because of the else-if, so a path with both set gets a
            // solid fill.
            if (path.Fill)
            {
                brush = GetSolidColorBrush(path.FillColor);
            }
            else if (path.Gradient)
            {
                brush = DrawingCommonTool.GetRadialGradientBrush(path.GradientSColor, path.GradientEColor);
            }
            if (brush != null)
                brush.Freeze();
            Pen pen;
            if (path.LinePath != null)
            {
                // The outline pen comes from LinePath's colour, width and cap; Freeze at 258 also
                // freezes this unfrozen brush as a sub-object of the pen.
                pen = new Pen(GetSolidColorBrush(path.LinePath.LineColor), path.LinePath.LineWidth);
                pen.StartLineCap = pen.EndLineCap = path.LinePath.LineCap == KDLineCap.ROUND_CAP ? PenLineCap.Round : PenLineCap.Flat;
                if (path.LinePath.LineStyle == KDLineStyle.Dash)
                {
                    // Dash lengths are divided by the outline width for the same reason as in
                    // DrawSegmentLine.
                    DashStyle ds = new DashStyle { Offset = 0, Dashes = new DoubleCollection() { (double)path.LinePath.Dashed_S_W / path.LinePath.LineWidth, (double)path.LinePath.Dashed_T_W / path.LinePath.LineWidth } };
                    pen.DashStyle = ds;
                    pen.DashCap = PenLineCap.Flat;
                }
                // The shadow brush is only built when an outline exists; without LinePath,
                // brushShadow stays null and the shadow pass gets no fill.
                if (path.Shadow)
                {
                    brushShadow = GetSolidColorBrush(path.ShadowColor);
                    if (brushShadow.CanFreeze)
                        brushShadow.Freeze();
                }
            }
            else
            {
                // With no outline, the pen has zero thickness, so only the fill shows.
                pen = new Pen(brush, 0);
            }
            pen.Freeze();
            // Radians to degrees for RotateTransform; a Radian of π/2 gives 90.
            double angle = path.Radian * 180 / Math.PI;
            // The rotation is about the ellipse centre and also covers the shadow, so the shadow
            // offset turns with the shape.
            var rt = new System.Windows.Media.RotateTransform { Angle = angle, CenterX = cx, CenterY = cy };
            drawingContext.PushTransform(rt);
            try
            {
                if (path.Shadow)
                    drawingContext.DrawEllipse(brushShadow, pen, new Point { X = cx + path.ShadowXOffset, Y = cy + path.ShadowYOffset }, rx, ry);
                drawingContext.DrawEllipse(brush, pen, new Point { X = cx, Y = cy }, rx, ry);
            }
            catch
            {
                Console.WriteLine("DrawEllipse has Exception.");
            }
            // The Pop sits outside the try, and the catch swallows errors, so the pushed rotation
            // is removed even when a draw fails.
            drawingContext.Pop();
        }

        /// <summary>
        /// 绘制矩形
        /// </summary>
        /// <param name="drawingContext"></param>
        /// <param name="path"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public static void DrawRectangle(DrawingContext drawingContext, KDRectanglePath path, float x, float y, float width, float height)
        {
            Brush brush = null;
            Brush brushShadow = null;
            // Unlike DrawEllipse, these are two separate ifs, so when both flags are set the
            // gradient replaces the solid fill.
            if (path.Fill)
            {
                brush = GetSolidColorBrush(path.FillColor);
            }
            if (path.Gradient)
            {
                brush = DrawingCommonTool.GetRadialGradientBrush(path.GradientSColor, path.GradientEColor);
            }
            if (brush != null)
                brush.Freeze();
            Pen pen;
            if (path.LinePath != null)
            {
                Brush lbrush = GetSolidColorBrush(path.LinePath.LineColor);
                lbrush.Freeze();
                pen = new Pen(lbrush, path.LinePath.LineWidth);
                pen.StartLineCap = pen.EndLineCap = path.LinePath.LineCap == KDLineCap.ROUND_CAP ? PenLineCap.Round : PenLineCap.Flat;
                if (path.LinePath.LineStyle == KDLineStyle.Dash)
                {
                    DashStyle ds = new DashStyle
                    { Offset = 0, Dashes = new DoubleCollection() { path.LinePath.Dashed_S_W, path.LinePath.Dashed_T_W } };
                    pen.DashStyle = ds;
                }
                if (path.Shadow)
                {
                    brushShadow = GetSolidColorBrush(path.ShadowColor);
                    if (brushShadow.CanFreeze)
                        brushShadow.Freeze();
                }
            }
            else
            {
                pen = new Pen(brush, 0);
            }
            pen.Freeze();
            double angle = path.Radian * 180 / Math.PI;
            // Rotation centre is the rectangle centre; x 10, width 20, y 0, height 8 rotates about
            // (20, 4).
            var rt = new System.Windows.Media.RotateTransform { Angle = angle, CenterX = x + width / 2, CenterY = y + height / 2 };
            drawingContext.PushTransform(rt);
            try
            {
                // Rounded corners use RoundedRadius for both the x and y radius.
                if (path.Rounded)
                {
                    // As in DrawEllipse, the shadow is only filled when an outline exists, and it
                    // is drawn before the main rectangle so it sits underneath.
                    if (path.Shadow)
                        drawingContext.DrawRoundedRectangle(brushShadow, pen,
                new Rect(x + path.ShadowXOffset, y + path.ShadowYOffset, width, height),
                path.RoundedRadius, path.RoundedRadius);
                    drawingContext.DrawRoundedRectangle(brush, pen, new Rect(x, y, width, height),
                        path.RoundedRadius, path.RoundedRadius);
                }
                else
                {
                    if (path.Shadow)
                        drawingContext.DrawRectangle(brushShadow, pen, new Rect(x + path.ShadowXOffset, y + path.ShadowYOffset, width, height));
                    drawingContext.DrawRectangle(brush, pen, new Rect(x, y, width, height));
                }
            }
            catch
            {
                Console.WriteLine("DrawRect has Exception.");
            }
            drawingContext.Pop();
        }
        /// <summary>
        /// 绘制Polygon
        /// </summary>
        /// <param name="drawingContext"></param>
        /// <param name="path"></param>
        /// <param name="points"></param>
        public static void DrawPolygon(DrawingContext drawingContext, KDPolygonPath path, List<KDPoint> points)
        {
            Pen pen = null;
            Brush brush = null;
            // With Fill alone, the pen is a zero-width pen with the fill brush; a LinePath then
            // replaces that pen, and with neither set both brush and pen stay null.
            if (path.Fill)
            {
                brush = GetSolidColorBrush(path.FillColor);
                if (brush != null)
                    brush.Freeze();
                pen = new Pen(brush, 0);
            }
            if (path.LinePath != null)
            {
                Brush lbrush = GetSolidColorBrush(path.LinePath.LineColor);
                lbrush.Freeze();
                pen = new Pen(lbrush, path.LinePath.LineWidth);
                pen.StartLineCap = pen.EndLineCap = path.LinePath.LineCap == KDLineCap.ROUND_CAP ? PenLineCap.Round : PenLineCap.Flat;
                if (path.LinePath.LineStyle == KDLineStyle.Dash)
                {
                    DashStyle ds = new DashStyle { Offset = 0, Dashes = new DoubleCollection() };
                    ds.Dashes.Add((double)path.LinePath.Dashed_S_W / path.LinePath.LineWidth);
                    ds.Dashes.Add((double)path.LinePath.Dashed_T_W / path.LinePath.LineWidth);
                    pen.DashStyle = ds;
                    pen.DashCap = PenLineCap.Flat;
                }
                pen.Freeze();
            }
            // Fewer than two points draws nothing; otherwise the figure starts at the first point
            // and is built from the whole list by GetLineFigure.
            if (points.Count > 1)
            {
                PathGeometry boundaryGeometry = new PathGeometry();
                PathFigure boundaryFigure = DrawingCommonTool.GetLineFigure(new Point(points[0].X, points[0].Y), points);
                boundaryGeometry.Figures.Add(boundaryFigure);
                boundaryGeometry.Freeze();
                try
                {
                    // Polygons get no rotation transform, so the points are drawn exactly where
                    // they are given.
                    drawingContext.DrawGeometry(brush, pen, boundaryGeometry);
                }
                catch
                {
                    Console.WriteLine("DrawPolygon has Exception.");
                }
            }
        }
        /// <summary>
        /// 绘制手绘
        /// </summary>
        /// <param name="drawingContext"></param>
        /// <param name="path"></param>
        /// <param name="points"></param>
        public static void DrawOrbital(DrawingContext drawingContext, KDOrbitalPath path, List<KDPoint> points)
        {
            Brush brush = null;
            Brush brushShadow = null;
            if (path.Fill)
            {
                brush = GetSolidColorBrush(path.FillColor);
            }
            // As in DrawRectangle, Gradient overrides Fill when both are set.
            if (path.Gradient)
            {
                brush = DrawingCommonTool.GetRadialGradientBrush(path.GradientSColor, path.GradientEColor);
            }
            if (brush != null)
                brush.Freeze();
            Pen pen;
            if (path.LinePath != null)
            {
                Brush lbrush = GetSolidColorBrush(path.LinePath.LineColor);
                lbrush.Freeze();
                pen = new Pen(lbrush, path.LinePath.LineWidth);
                // Orbital outlines always use round caps, whatever LineCap the path carries.
                pen.StartLineCap = pen.EndLineCap = PenLineCap.Round;
                if (path.LinePath.LineStyle == KDLineStyle.Dash)
                {
                    // Dash entries are used as given and so are scaled by the pen thickness.
                    DashStyle ds = new DashStyle { Offset = 0, Dashes = new DoubleCollection() { path.LinePath.Dashed_S_W, path.LinePath.Dashed_T_W } };
                    pen.DashStyle = ds;
                }
                if (path.Shadow)
                {
                    brushShadow = GetSolidColorBrush(path.ShadowColor);
                    if (brushShadow.CanFreeze)
                        brushShadow.Freeze();
                }
            }
            else
            {
                pen = new Pen(brush, 0);
            }
            pen.Freeze();
            if (points.Count > 1)
            {
                PathGeometry boundaryGeometry = new PathGeometry();
                Point currentPoint = new Point(points[0].X, points[0].Y);
                // The figures come entirely from GetOrbitalFigure and replace the geometry's empty
                // collection.
                PathFigureCollection pathFigureCollection = DrawingCommonTool.GetOrbitalFigure(points);
                boundaryGeometry.Figures = pathFigureCollection;
                boundaryGeometry.Freeze();
                try
                {
                    drawingContext.DrawGeometry(brush, pen, boundaryGeometry);
                }
                catch
                {
                    Console.WriteLine("DrawPolygon has Exception.");
                }
            }
        }

        /// <summary>
        /// 绘制KDText
        /// </summary>
        /// <param name="drawingContext"></param>
        /// <param name="path"></param>
        /// <param name="sx"></param>
        /// <param name="sy"></param>
        public static void DrawKDText(DrawingContext drawingContext, KDTextPath path, float sx, float sy)
        {
            try
            {
                double angle = 0;
                // If reading the angle throws, the text is drawn unrotated.
                try
                {
                    angle = path.Radian * 180 / Math.PI;
                }
                catch
                {
                    angle = 0;
                }
                // Text rotates about its anchor point (sx, sy), not about its centre.
                var rt = new System.Windows.Media.RotateTransform { Angle = angle, CenterX = sx, CenterY = sy };
                drawingContext.PushTransform(rt);
                // IsNode chooses the node renderer over the plain one; in both cases the Html is
                // entity-decoded first, so "&amp;" reaches the renderer as "&".
                if (path.IsNode)
                    KDCTextUtils.DrawNode(drawingContext, System.Web.HttpUtility.HtmlDecode(path.Html), new Point(sx, sy));
                else
                    KDCTextUtils.Draw(drawingContext, System.Web.HttpUtility.HtmlDecode(path.Html), new Point(sx, sy));
                // The return still runs the finally block, so the pushed rotation is popped on
                // both success and failure.
                return;
            }
            catch
            {
                Console.WriteLine("DrawKDText has Exception.");
            }
            finally
            {
                drawingContext.Pop();
            }
        }

        /// <summary>
        /// 绘制图片
        /// </summary>
        /// <param name="drawingContext"></param>
        /// <param name="bitmapImg"></param>
        /// <param name="path"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public static void DrawImage(DrawingContext drawingContext, ImageSource bitmapImg, KDImagePath path, float x, float y, float width, float height)
        {
            // An empty Url draws nothing; the instance overload has already loaded bitmapImg from
            // that same url.
            if (path.Url.Length <= 0)
                return;
            double angle = path.Radian * 180 / Math.PI;
            // Same rotation-about-centre scheme as DrawRectangle, with Radian converted to
            // degrees.
            var rt = new System.Windows.Media.RotateTransform { Angle = angle, CenterX = x + width / 2, CenterY = y + height / 2 };
            drawingContext.PushTransform(rt);
            drawingContext.DrawImage(bitmapImg, new Rect(x, y, width, height));
            drawingContext.Pop();
        }
        #endregion

        public override void DrawText(KDTextPath path, float sx, float sy) { }

        /// <summary>
        /// Only the first path is inspected; if it is a text path, its IsNode flag picks between
        /// the two measure functions that the shared routine receives.
        /// </summary>
        public override KDRectangle MeasureTextBounds(KDOptionCLR opts)
        {
            float x = 0, y = 0, width = 0, height = 0;
            if (opts.Paths.Count > 0)
            {
                var shape = opts.Paths[0];
                if (shape.PathType == KDPathType.TEXT_PATH)
                {
                    if (shape.Text.IsNode)
                        return DrawingCommonTool.TextBoundsMeasure(opts, kdText.MeasureType);
                    else
                        return DrawingCommonTool.TextBoundsMeasure(opts, kdText.Measure);

                }
            }
            // Empty Paths or a non-text first path give a zero rectangle at the origin.
            return new KDRectangle(x, y, width, height);
        }

        public override void OnDrawStart()
        {
            // A context is opened only when none is open, so a second start without an end keeps
            // drawing into the same context.
            if (chemDrawingContext == null)
                chemDrawingContext = chemDrawingVisual.RenderOpen();
            allDrawWatch.Restart();
        }

        public override void OnDrawEnd()
        {
            allDrawWatch.Stop();
            // Closing the context commits everything drawn since RenderOpen to the visual; the
            // field is then cleared so later calls see no open pass.
            if (chemDrawingContext != null)
                chemDrawingContext.Close();
            chemDrawingContext = null;
        }
        public override void DeleteDraw(KDOptionCLR opts) { }

        #region 公共方法
        /// <summary>
        /// Returns a new, unfrozen brush on each call; the renderers freeze it themselves where
        /// they need to.
        /// </summary>
        public static Brush GetSolidColorBrush(KDColor color)
        {
            return new SolidColorBrush(DrawingCommonTool.TransformColor(color));
        }
        #endregion

        #region Transform

        #region Event
        public delegate void PaletteMatrixChanedEventHandler(Matrix matrix);
        public event PaletteMatrixChanedEventHandler MatrixReseted;
        public event PaletteMatrixChanedEventHandler MatrixChaned;
        /// <summary>
        /// The first six values map in order to M11, M12, M21, M22, OffsetX and OffsetY, so the
        /// array must have at least six entries; {2,0,0,2,10,5} doubles the size and shifts by (10,
        /// 5).
        /// </summary>
        public override void SetMatrix(float[] value)
        {
            Matrix Matrix = new Matrix(value[0], value[1], value[2], value[3], value[4], value[5]);
            chemDrawingVisual.Transform = new MatrixTransform(Matrix.M11,
                Matrix.M12, Matrix.M21, Matrix.M22,
                Matrix.OffsetX, Matrix.OffsetY);
            // Listeners get the same matrix that was just applied to the visual.
            MatrixReseted?.Invoke(Matrix);
        }
        public override void MatrixChanged(System.Drawing.Drawing2D.Matrix matrix)
        {
            // A System.Drawing matrix stores its Elements in the same order, m11, m12, m21, m22,
            // dx, dy, so they copy across directly.
            chemDrawingVisual.Transform = new MatrixTransform(matrix.Elements[0],
                matrix.Elements[1], matrix.Elements[2], matrix.Elements[3],
                matrix.Elements[4], matrix.Elements[5]);
            // This path raises MatrixChaned, while SetMatrix and SetImageMatrix raise
            // MatrixReseted.
            MatrixChaned?.Invoke(new Matrix(matrix.Elements[0],
                matrix.Elements[1], matrix.Elements[2], matrix.Elements[3],
                matrix.Elements[4], matrix.Elements[5]));

        }

        /// <summary>
        /// Applies a WPF matrix to the visual unchanged and reports it through the same event as
        /// SetMatrix.
        /// </summary>
        public void SetImageMatrix(Matrix matrix)
        {
            chemDrawingVisual.Transform = new MatrixTransform(matrix.M11,
                matrix.M12, matrix.M21, matrix.M22,
                matrix.OffsetX, matrix.OffsetY);


            MatrixReseted?.Invoke(matrix);
        }

        /// <summary>
        /// The scale is pushed with no matching Pop, so it applies to everything drawn later in the
        /// current pass; it needs an open context.
        /// </summary>
        public void Scale(double sx, double sy)
        {
            ScaleTransform scaleTransform = new ScaleTransform(sx, sy);
            chemDrawingContext.PushTransform(scaleTransform);
        }



        /// <summary>
        /// A null pen fills the rectangle with no outline.
        /// </summary>
        public void FillRect(Brush fill, Rect rect)
        {
            chemDrawingContext.DrawRectangle(fill, null, rect);
        }

        /// <summary>
        /// Returns null outside an OnDrawStart–OnDrawEnd pass.
        /// </summary>
        public DrawingContext GetDrawingContext()
        {
            return chemDrawingContext;
        }

        #endregion
    }

    /// <summary>
    /// Each helper passes a tool name, a "0" or "1" flag and an empty third argument to
    /// KDPaletteUtil.SetBaseTool, and returns the bool it gets back.
    /// </summary>
    public static class KDPalleteUtilSpecificFunction
    {


        /// <summary>
        /// 去掉动态选中绘制元素的 矩形框选
        /// </summary>
        public static bool SetRectSelectToolWithoutAutoSelectElement()
        {
            // Uses the fixed tool name "GRecSelectTool" with flag "0".
            return KDPaletteUtil.SetBaseTool("GRecSelectTool", "0", "");
        }
        /// <summary>
        /// 动态选中绘制元素的 矩形框选
        /// </summary>
        public static bool SetRectSelectToolWithAutoSelectElement()
        {
            // Same tool name as above, with flag "1".
            return KDPaletteUtil.SetBaseTool("GRecSelectTool", "1", "");
        }

        /// <summary>
        /// 去掉动态括选中绘制元素的工具
        /// </summary>
        public static bool SetSelectToolWithoutAutoSelectElement(string baseToolType)
        {
            // The caller supplies the tool name; the flag is fixed at "0".
            return KDPaletteUtil.SetBaseTool(baseToolType, "0", "");
        }
        /// <summary>
        /// 动态选中绘制元素的工具
        /// </summary>
        public static bool SetSelectToolWithAutoSelectElement(string baseToolType)
        {
            // The caller supplies the tool name; the flag is fixed at "1".
            return KDPaletteUtil.SetBaseTool(baseToolType, "1", "");
        }
    }
    #endregion
}
