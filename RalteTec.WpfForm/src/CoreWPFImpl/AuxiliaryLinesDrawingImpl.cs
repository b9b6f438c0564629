/*
 * Draws the top and left rulers of a zoomable canvas into two DrawingVisuals, one on each ruler
 * canvas. The host sets the canvas size and the view matrix first. The matrix offsets shift each
 * ruler visual along its own axis only, while the scale factors M11 and M22 space the ticks, one
 * per centimetre as converted by CalcHelper.CM2PX. Every redraw reopens both visuals, so it
 * replaces what they showed before. The mouse-mark method redraws the full rulers before adding a
 * pointer and its coordinate. Drawing waits on VarConfig.CanDrawRulerLine, except in
 * ClearMousePositionMark, which always redraws.
 */
using RalteTec.Common;
using RalteTec.WpfForm.Config;
using RalteTec.WpfForm.KDMathHelper;
using RalteTec.WpfForm.PublicClass;
using TalleFen;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace RalteTec.WpfForm.CoreWPFImpl
{
    public class AuxiliaryLinesDrawingImpl
    {
        /// <summary>
        /// Last matrix given to SetVisualTransformMatrix. It supplies the scale for tick and
        /// pointer positions and is used to map canvas and mouse points.
        /// </summary>
        private Matrix currentMatrix;
        private readonly WPFCanvasCore.KDDrawingCanvas auxiliayTopRulerCanvas;
        private readonly WPFCanvasCore.KDDrawingCanvas auxiliayLeftRulerCanvas;
        /// <summary>
        /// Set by SetCanvasSize; the size is mapped as the far corner when choosing the last tick
        /// to draw.
        /// </summary>
        private float actualDrawCanvasWidth;
        private float actualDrawCanvasHeight;
        /// <summary>
        /// Both visuals are created only when both ruler canvases are non-null, so every drawing
        /// method needs that.
        /// </summary>
        private readonly DrawingVisual topRulerMarkVisual;
        /// <summary>
        /// Only valid between TopRulerlineDrawStart and TopRulerlineEnd; the drawing helpers write
        /// into it while it is open.
        /// </summary>
        private DrawingContext topRulerlineDrawContext;
        private readonly DrawingVisual leftRulerMarkVisual;
        private DrawingContext leftRulerlineDrawContext;

        public AuxiliaryLinesDrawingImpl(WPFCanvasCore.KDDrawingCanvas topRulerCanvas, WPFCanvasCore.KDDrawingCanvas leftRulerCanvas)
        {
            if (topRulerCanvas != null && leftRulerCanvas != null)
            {
                this.auxiliayTopRulerCanvas = topRulerCanvas;
                this.auxiliayLeftRulerCanvas = leftRulerCanvas;
                topRulerMarkVisual = new DrawingVisual();
                auxiliayTopRulerCanvas.AddVisual(topRulerMarkVisual);
                leftRulerMarkVisual = new DrawingVisual();
                auxiliayLeftRulerCanvas.AddVisual(leftRulerMarkVisual);
            }

        }

        public void DrawPaletteAuxiliaryLines()
        {
            try
            {
                var calcValues = CalcLineDrawPoint();
                var lineSpaceDistance = calcValues.lineSpaceDistance;
                var paletteDrawStartLineX = calcValues.paletteDrawStartLineX;
                var paletteDrawStartLineY = calcValues.paletteDrawStartLineY;
                var paletteDrawEndLineX = calcValues.paletteDrawEndLineX;
                var paletteDrawEndLineY = calcValues.paletteDrawEndLineY;
                if (VarConfig.CanDrawRulerLine == true)
                {
                    // Left is opened first and closed last, with top nested inside it; the
                    // contexts must stay open until all lines and marks are drawn.
                    LeftRulerlineDrawStart();
                    TopRulerlineDrawStart();
                    DrawRulerAuxiliaryLines(lineSpaceDistance, paletteDrawStartLineX, paletteDrawStartLineY, paletteDrawEndLineX, paletteDrawEndLineY);
                    TopRulerlineEnd();
                    LeftRulerlineEnd();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("DrawPaletteAuxiliaryLines ex :" + ex.Message);
            }
        }

        /// <summary>
        /// Stores the matrix and translates the top ruler only horizontally and the left ruler only
        /// vertically, so each ruler follows panning along its own axis. Scale is applied by the
        /// draw methods, and nothing is redrawn here.
        /// </summary>
        public void SetVisualTransformMatrix(Matrix matrix)
        {
            currentMatrix = matrix;
            topRulerMarkVisual.Transform = new MatrixTransform(1, 0, 0, 1, matrix.OffsetX, 0);
            leftRulerMarkVisual.Transform = new MatrixTransform(1, 0, 0, 1, 0, matrix.OffsetY);
        }

        /// <summary>
        /// Copies the six WPF matrix values, in the same order, into the System.Drawing matrix type
        /// that KDMatrixUtil.TransformCanvasPoint takes.
        /// </summary>
        private System.Drawing.Drawing2D.Matrix ConvertMatrix(Matrix matrix)
        {
            return new System.Drawing.Drawing2D.Matrix(Convert.ToSingle(matrix.M11), Convert.ToSingle(matrix.M12), Convert.ToSingle(matrix.M21), Convert.ToSingle(matrix.M22), Convert.ToSingle(matrix.OffsetX), Convert.ToSingle(matrix.OffsetY));
        }

        public void SetCanvasSize(float canvasWidth, float canvasHeight)
        {
            actualDrawCanvasWidth = canvasWidth;
            actualDrawCanvasHeight = canvasHeight;
        }

        /// <summary>
        /// Finds the span of tick indices: both canvas corners are mapped through the current
        /// matrix, divided by the 1 cm step and rounded outward. Example: with a 37.8 px step and
        /// mapped corners (-50, 10) and (400, 300), X runs from floor(-1.32) = -2 to ceil(10.58) =
        /// 11, and Y from 0 to ceil(7.94) = 8.
        /// </summary>
        private
            (float lineSpaceDistance, int paletteDrawStartLineX, int paletteDrawStartLineY, int paletteDrawEndLineX, int paletteDrawEndLineY) CalcLineDrawPoint()
        {
            var lineSpaceDistance = CalcHelper.CM2PX(1f);
            var paletteDrawStartPoint = KDMatrixUtil.TransformCanvasPoint(ConvertMatrix(currentMatrix), 0f, 0f);
            var paletteDrawEndPoint = KDMatrixUtil.TransformCanvasPoint(ConvertMatrix(currentMatrix), actualDrawCanvasWidth, actualDrawCanvasHeight);
            var paletteDrawStartLineX = Convert.ToInt32(Math.Floor(paletteDrawStartPoint.X / lineSpaceDistance));
            var paletteDrawStartLineY = Convert.ToInt32(Math.Floor(paletteDrawStartPoint.Y / lineSpaceDistance));
            var paletteDrawEndLineX = Convert.ToInt32(Math.Ceiling(paletteDrawEndPoint.X / lineSpaceDistance));
            var paletteDrawEndLineY = Convert.ToInt32(Math.Ceiling(paletteDrawEndPoint.Y / lineSpaceDistance));
            return (lineSpaceDistance, paletteDrawStartLineX, paletteDrawStartLineY, paletteDrawEndLineX, paletteDrawEndLineY);
        }

        /// <summary>
        /// Maps the mouse point through the same matrix as the corners, redraws both rulers, and
        /// draws the pointers while the contexts are still open, so the marks land on top of the
        /// ticks.
        /// </summary>
        public void DrawMousePositionMark(System.Windows.Point mousePosition)
        {
            if (VarConfig.CanDrawRulerLine == true)
            {
                var mousePostion = KDMatrixUtil.TransformCanvasPoint(ConvertMatrix(currentMatrix), Convert.ToSingle(mousePosition.X), Convert.ToSingle(mousePosition.Y));
                var calcValues = CalcLineDrawPoint();
                var lineSpaceDistance = calcValues.lineSpaceDistance;
                var paletteDrawStartLineX = calcValues.paletteDrawStartLineX;
                var paletteDrawStartLineY = calcValues.paletteDrawStartLineY;
                var paletteDrawEndLineX = calcValues.paletteDrawEndLineX;
                var paletteDrawEndLineY = calcValues.paletteDrawEndLineY;
                LeftRulerlineDrawStart();
                TopRulerlineDrawStart();
                DrawRulerAuxiliaryLines(lineSpaceDistance, paletteDrawStartLineX, paletteDrawStartLineY, paletteDrawEndLineX, paletteDrawEndLineY);
                DrawTopMousePositionMarkPath(RulerDataConfig.RulerMousePositionMarkBrush, new System.Windows.Point() { X = mousePostion.X, Y = mousePostion.Y }, lineSpaceDistance);
                DrawLeftMousePositionMarkPath(RulerDataConfig.RulerMousePositionMarkBrush, new System.Windows.Point() { X = mousePostion.X, Y = mousePostion.Y }, lineSpaceDistance);
                TopRulerlineEnd();
                LeftRulerlineEnd();
            }
        }

        /// <summary>
        /// Redraws the rulers with no pointer; because RenderOpen discards the earlier drawing, the
        /// previous mark disappears.
        /// </summary>
        public void ClearMousePositionMark()
        {
            var calcValues = CalcLineDrawPoint();
            var lineSpaceDistance = calcValues.lineSpaceDistance;
            var paletteDrawStartLineX = calcValues.paletteDrawStartLineX;
            var paletteDrawStartLineY = calcValues.paletteDrawStartLineY;
            var paletteDrawEndLineX = calcValues.paletteDrawEndLineX;
            var paletteDrawEndLineY = calcValues.paletteDrawEndLineY;
            LeftRulerlineDrawStart();
            TopRulerlineDrawStart();
            DrawRulerAuxiliaryLines(lineSpaceDistance, paletteDrawStartLineX, paletteDrawStartLineY, paletteDrawEndLineX, paletteDrawEndLineY);
            TopRulerlineEnd();
            LeftRulerlineEnd();
        }

        private void DrawRulerAuxiliaryLines(float lineSpaceDistance, int paletteDrawStartLineX, int paletteDrawStartLineY, int paletteDrawEndLineX, int paletteDrawEndLineY)
        {
            const float paletteDefaultRulerLength = 4;   //px为单位
            var matrixLineWidth = RulerDataConfig.AuxiliaryLineWidth;  //画线的粗细
            float rulerlineLength;
            // 17 is the inner edge of each ruler: every tick runs from its start coordinate up to
            // 17, the baselines lie on 17, and the pointer tip touches 17.
            const float topRulerStartPositionY = 17;
            float topRulerEndPositionY = 17;
            const float paletteStartRulerPositionX = 17;  //px为单位
            const float paletteEndRulerPositionX = 17;   //px为单位
            var matrxiScaleNumber = currentMatrix.M11;
            // Tick styling follows the horizontal scale M11 alone, for both rulers; every index in
            // the span still gets a tick.
            var rulerSpace = GetRulerLineSpace(matrxiScaleNumber);
            // 绘制画板左侧标尺
            for (int i = paletteDrawStartLineY; i <= paletteDrawEndLineY; i++)
            {
                // The value is where the tick starts, not its length. Major ticks, every
                // rulerSpace × 5 indices, start at 4 and run to 17 (13 px); the others start at 10
                // (7 px). With rulerSpace 4, indices 0 and ±20 are major and labelled, and every
                // multiple of 4 uses the special brush.
                rulerlineLength = i % (rulerSpace * 5) == 0 ? paletteDefaultRulerLength : paletteDefaultRulerLength * 2.5f;
                // Position is index × 1 cm × vertical scale; the visual's translate adds the pan
                // offset.
                var tempCalcScalePoint = (lineSpaceDistance * i) * currentMatrix.M22;
                DrawLeftRulerLine(i % rulerSpace == 0 ? RulerDataConfig.SpecialRulerlineBrush : RulerDataConfig.RulerlineBrush, rulerlineLength, tempCalcScalePoint, paletteStartRulerPositionX, tempCalcScalePoint, matrixLineWidth);
                if (i % (rulerSpace * 5) == 0)
                {
                    var FormattedText = new FormattedText(i.ToString(), System.Globalization.CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface("Arial"), 10, Brushes.Black);
                    // Under a 90° rotation about the origin, a point (a, b) lands on screen at
                    // (-b, a). The label therefore sits 3 px below its tick, and rulerlineLength
                    // plus half the text height from the left edge.
                    var rotateTransform = new RotateTransform(90, 0, 0);
                    leftRulerlineDrawContext.PushTransform(rotateTransform);
                    leftRulerlineDrawContext.DrawText(FormattedText, new System.Windows.Point(tempCalcScalePoint + 3, -rulerlineLength - Math.Ceiling(FormattedText.Height / 2)));
                    leftRulerlineDrawContext.Pop();
                }
            }

            // 绘制画板顶部标尺
            for (int i = paletteDrawStartLineX; i <= paletteDrawEndLineX; i++)
            {
                rulerlineLength = i % (rulerSpace * 5) == 0 ? paletteDefaultRulerLength : paletteDefaultRulerLength * 2.5f;
                var tempCalcStartScalePoint = lineSpaceDistance * i * currentMatrix.M11;
                DrawTopRulerLine(i % rulerSpace == 0 ? RulerDataConfig.SpecialRulerlineBrush : RulerDataConfig.RulerlineBrush, tempCalcStartScalePoint, rulerlineLength, tempCalcStartScalePoint, topRulerEndPositionY, matrixLineWidth);
                if (i % (rulerSpace * 5) == 0)
                {
                    // The label goes 3 px right of the tick, with its top at the tick's start (y =
                    // 4 for a major tick).
                    topRulerlineDrawContext.DrawText(new FormattedText(i.ToString(), System.Globalization.CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface("Arial"), 10, Brushes.Black), new System.Windows.Point(tempCalcStartScalePoint + 3, rulerlineLength));
                }
            }
            //绘制画板最左边标尺
            DrawTopRulerLine(RulerDataConfig.SpecialRulerlineBrush, paletteDrawStartLineX * lineSpaceDistance * currentMatrix.M11, topRulerStartPositionY, lineSpaceDistance * paletteDrawEndLineX * currentMatrix.M11, topRulerEndPositionY, 1);
            DrawLeftRulerLine(RulerDataConfig.SpecialRulerlineBrush, paletteStartRulerPositionX, paletteDrawStartLineY * lineSpaceDistance * currentMatrix.M22, paletteEndRulerPositionX, paletteDrawEndLineY * lineSpaceDistance * currentMatrix.M22, 1);
        }

        /// <summary>
        /// 根据缩放级别确标尺线间距
        /// </summary>
        /// <param name="scaleNumber"></param>
        /// <returns></returns>
        private int GetRulerLineSpace(double scaleNumber)
        {
            int rulerSpace;
            // Thresholds: below 0.25 gives 10, below 0.5 gives 4, below 0.75 gives 2, otherwise 1.
            // At scale 0.3, every 4th index is highlighted and every 20th is labelled.
            if (scaleNumber < 0.25)
            {
                rulerSpace = 10;
            }
            else if (scaleNumber < 0.5)
            {
                rulerSpace = 4;

            }
            else if (scaleNumber < 0.75)
            {
                rulerSpace = 2;
            }
            else if (scaleNumber < 1)
            {
                rulerSpace = 1;
            }
            else
            {
                rulerSpace = 1;
            }
            return rulerSpace;
        }

        /// <summary>
        /// Uses a frozen pen so WPF does not track changes to it. Drawing into the left context is
        /// only valid between LeftRulerlineDrawStart and LeftRulerlineEnd.
        /// </summary>
        private void DrawLeftRulerLine(Brush lineBrush, double sx, double sy, double ex, double ey, double matrixLineWidth)
        {
            var pen = new System.Windows.Media.Pen(lineBrush, matrixLineWidth);
            pen.Freeze();
            leftRulerlineDrawContext.DrawLine(pen, new System.Windows.Point() { X = sx, Y = sy }, new System.Windows.Point() { X = ex, Y = ey });
        }


        private void DrawTopRulerLine(Brush lineBrush, double sx, double sy, double ex, double ey, double matrixLineWidth)
        {
            var pen = new System.Windows.Media.Pen(lineBrush, matrixLineWidth);
            pen.Freeze();
            topRulerlineDrawContext.DrawLine(pen, new System.Windows.Point() { X = sx, Y = sy }, new System.Windows.Point() { X = ex, Y = ey });
        }

        private void DrawLeftMousePositionMarkPath(Brush brush, System.Windows.Point mousePosition, float lineSpaceDistance)
        {
            var rulerMarkLength = 6;
            // A triangle whose tip touches x = 17 at the scaled mouse Y, with its base at x = 11
            // reaching 3 px to each side; 6 / 2 is integer division, giving 3.
            var points = new List<System.Windows.Point>() { new System.Windows.Point(17 - rulerMarkLength, mousePosition.Y * currentMatrix.M22 + rulerMarkLength / 2), new System.Windows.Point(17, mousePosition.Y * currentMatrix.M22), new System.Windows.Point(17 - rulerMarkLength, mousePosition.Y * currentMatrix.M22 - rulerMarkLength / 2) };
            var pen = new System.Windows.Media.Pen(brush, 1);
            pen.Freeze();
            var pathGeometry = new PathGeometry();
            var pathFigure = DrawingCommonTool.GetLineFigure(new System.Windows.Point(points[0].X, points[0].Y), points);
            pathGeometry.Figures.Add(pathFigure);
            pathGeometry.Freeze();
            leftRulerlineDrawContext.DrawGeometry(brush, pen, pathGeometry);
            // The label is the mouse position in centimetres, rounded to one decimal; 95 px over a
            // 37.8 px step gives 2.5.
            var mousePointMark = Math.Round(mousePosition.Y / lineSpaceDistance, 1);
            var mousePositionMarkText = new FormattedText(mousePointMark.ToString(), System.Globalization.CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface("Arial"), 10, Brushes.Black);
            var rotateTransform = new RotateTransform(90, 0, 0);
            leftRulerlineDrawContext.PushTransform(rotateTransform);
            // In the rotated space this puts the text at screen x = 17 − 6 − 2 = 9 (6 / 3 is
            // integer division), centred on the pointer along the ruler.
            leftRulerlineDrawContext.DrawText(mousePositionMarkText, new System.Windows.Point() { Y = -(17 - rulerMarkLength - rulerMarkLength / 3), X = mousePosition.Y * currentMatrix.M22 - mousePositionMarkText.Width / 2 });
            leftRulerlineDrawContext.Pop();
        }

        private void DrawTopMousePositionMarkPath(Brush brush, System.Windows.Point mousePosition, float lineSpaceDistance)
        {
            var rulerMarkLength = 6;
            // The same triangle pointing down: its tip is at (x, 17) and its base corners are at y
            // = 11, 3 px to either side.
            var points = new List<System.Windows.Point>() { new System.Windows.Point(mousePosition.X * currentMatrix.M11 - rulerMarkLength / 2, 17 - rulerMarkLength), new System.Windows.Point(mousePosition.X * currentMatrix.M11, 17), new System.Windows.Point(mousePosition.X * currentMatrix.M11 + rulerMarkLength / 2, 17 - rulerMarkLength) };

            var pen = new System.Windows.Media.Pen(brush, 1);
            pen.Freeze();
            var pathGeometry = new PathGeometry();
            var pathFigure = DrawingCommonTool.GetLineFigure(new System.Windows.Point(points[0].X, points[0].Y), points);
            pathGeometry.Figures.Add(pathFigure);
            pathGeometry.Freeze();
            topRulerlineDrawContext.DrawGeometry(brush, pen, pathGeometry);
            var mousePosiotnMarkText = new FormattedText(Math.Round(mousePosition.X / lineSpaceDistance, 1).ToString(), System.Globalization.CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface("Arial"), 10, Brushes.Black);
            // The label is centred on the pointer, with its bottom at y = 11, just above the
            // triangle's base.
            topRulerlineDrawContext.DrawText(mousePosiotnMarkText, new System.Windows.Point() { X = mousePosition.X * currentMatrix.M11 - mousePosiotnMarkText.Width / 2, Y = 17 - rulerMarkLength - mousePosiotnMarkText.Height });
        }


        private void LeftRulerlineDrawStart()
        {
            // RenderOpen discards the visual's earlier content, and WPF shows the new drawing only
            // after the matching Close, so each Start needs its End.
            leftRulerlineDrawContext = leftRulerMarkVisual.RenderOpen();
        }

        private void LeftRulerlineEnd()
        {
            //线条绘制完成输出到视图
            leftRulerlineDrawContext.Close();
        }

        private void TopRulerlineDrawStart()
        {
            topRulerlineDrawContext = topRulerMarkVisual.RenderOpen();
        }

        private void TopRulerlineEnd()
        {
            //关闭资源
            topRulerlineDrawContext.Close();
        }
    }
}
