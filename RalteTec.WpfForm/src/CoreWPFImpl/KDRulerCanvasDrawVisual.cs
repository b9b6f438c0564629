/*
 * Draws a one-centimetre grid into a single DrawingVisual hosted on a KDDrawingCanvas.
 * DrawPaletteLines opens the visual's render context, maps the canvas corners through
 * currentMatrix, snaps the start to a whole-centimetre multiple, draws the horizontal and then the
 * vertical lines, and closes the context. SetCanvasSize supplies the bounds, so it should run
 * before drawing. ShowGridlines and ClearGridlines only toggle the visual's opacity.
 */
using System;

using System.Windows.Media;
using System.Windows;
using Point = System.Windows.Point;
using PointF = System.Drawing.PointF;
using System.Windows.Controls;
using System.Windows.Ink;
using Stroke = System.Windows.Ink.Stroke;
using DrawingPoint = System.Drawing.Point;
using RalteTec.WpfForm.Config;
using RalteTec.WpfForm.WPFCanvasCore;
using RalteTec.Common;
using System.Drawing.Drawing2D;
using RalteTec.WpfForm.KDMathHelper;
namespace RalteTec.WpfForm.CoreWPFImpl
{
    public class KDRulerCanvasDrawVisual
    {

        private readonly KDDrawingCanvas drawVisualContainerCanvas;

        /// <summary>
        /// Created as the identity matrix; it maps the canvas corners to the region that gets grid
        /// lines.
        /// </summary>
        private readonly System.Drawing.Drawing2D.Matrix currentMatrix = new System.Drawing.Drawing2D.Matrix();

        private readonly DrawingVisual rulerlineDrawVisual;
        /// <summary>
        /// Valid only between GridlineDrawStart and GridlineDrawEnd, and null until the first
        /// DrawPaletteLines call.
        /// </summary>
        private DrawingContext rulerlineDrawContext;

        /// <summary>
        /// Zero until SetCanvasSize is called, which makes the mapped region empty, so only one
        /// line per direction is drawn.
        /// </summary>
        private float canvasWidth;

        private float canvasHeight;


        public KDRulerCanvasDrawVisual(KDDrawingCanvas canvas)
        {
            this.drawVisualContainerCanvas = canvas;
            rulerlineDrawVisual = new DrawingVisual();
            // The visual is registered once here, and each redraw replaces its content instead of
            // adding visuals.
            drawVisualContainerCanvas.AddVisual(rulerlineDrawVisual);
        }

        private void DrawGridLine(Brush lineBrush, float sx, float sy, float ex, float ey)
        {
            Pen pen = new Pen(lineBrush, 1);
            // Freezing makes the pen immutable, so WPF can use it without tracking changes.
            pen.Freeze();
            // Any drawing exception is written to the console and swallowed, so the remaining
            // lines still get drawn.
            try
            {
                this.rulerlineDrawContext.DrawLine(pen, new Point() { X = sx, Y = sy }, new Point() { X = ex, Y = ey });
            }
            catch (Exception e)
            {
                Console.WriteLine("DrawLine has Exception.");
            }

        }

        private void DrawNormalGridLine(float sx, float sy, float ex, float ey)
        {
            DrawGridLine(RulerDataConfig.GridlineBrush, sx, sy, ex, ey);
        }

        private void DrawBasePointPassGridLine(float sx, float sy, float ex, float ey)
        {
            DrawGridLine(RulerDataConfig.PassBasePointGridlineBrush, sx, sy, ex, ey);
        }

        public void DrawPaletteLines()
        {
            GridlineDrawStart();
            float PX1CM = CalcHelper.CM2PX(1);



            // Get Actual Visible Bounds In CanvasVisual
            PointF actualStartPoint = KDMatrixUtil.TransformCanvasPoint(currentMatrix, 0, 0);
            PointF actualEndPoint = KDMatrixUtil.TransformCanvasPoint(currentMatrix, canvasWidth, canvasHeight);

            float actualStartPointWidth = actualEndPoint.X - actualStartPoint.X;
            float actualStartPointHeight = actualEndPoint.Y - actualStartPoint.Y;

            // Clac StartPoint.
            float calcStartPaletteDrawPointX = Convert.ToInt32(Math.Floor(actualStartPoint.X / PX1CM)) * PX1CM;
            float calcStartPaletteDrawPointY = Convert.ToInt32(Math.Floor(actualStartPoint.Y / PX1CM)) * PX1CM;
            // Calc LineCount
            int calcDrawHorizontalLineCount = Convert.ToInt32(Math.Ceiling(actualStartPointHeight / PX1CM));
            int calcDrawVerticalLineCount = Convert.ToInt32(Math.Ceiling(actualStartPointWidth / PX1CM));

            DrawPaletteGridlines(PX1CM, actualEndPoint,
                calcStartPaletteDrawPointX, calcStartPaletteDrawPointY,
                calcDrawHorizontalLineCount, calcDrawVerticalLineCount);
            GridlineDrawEnd();
        }

        private void DrawPaletteGridlines(float lineSpaceDistance, PointF canvasEndPoint,
            float paletteDrawStartPointX, float paletteDrawStartPointY,
            int horizontalLineCount, int verticalLineCount)
        {
            // The inclusive bound draws count+1 lines, so both edges of the snapped range get a
            // line.
            for (int i = 0; i <= horizontalLineCount; i++)
            {
                // 判断当前线是否是基准线
                if ((Math.Round(paletteDrawStartPointY, 1) + Math.Round(lineSpaceDistance * i, 1)) == 0)
                {
                    DrawBasePointPassGridLine(paletteDrawStartPointX, paletteDrawStartPointY + lineSpaceDistance * i,
                    canvasEndPoint.X, paletteDrawStartPointY + lineSpaceDistance * i);
                }
                else
                {
                    DrawNormalGridLine(paletteDrawStartPointX, paletteDrawStartPointY + lineSpaceDistance * i,
                    canvasEndPoint.X, paletteDrawStartPointY + lineSpaceDistance * i);
                }
            }

            for (int i = 0; i <= verticalLineCount; i++)
            {
                // 判断当前线是否是基准线
                if ((Math.Round(paletteDrawStartPointX, 1) + Math.Round(lineSpaceDistance * i, 1)) == 0)
                {
                    DrawBasePointPassGridLine(paletteDrawStartPointX + lineSpaceDistance * i, paletteDrawStartPointY,
                       paletteDrawStartPointX + lineSpaceDistance * i, canvasEndPoint.Y);
                }
                else
                {
                    DrawNormalGridLine(paletteDrawStartPointX + lineSpaceDistance * i, paletteDrawStartPointY,
                    paletteDrawStartPointX + lineSpaceDistance * i, canvasEndPoint.Y);
                }
            }
        }
   

        private void GridlineDrawStart()
        {
            // RenderOpen replaces the visual's previous drawing once the context is closed, so
            // each call redraws from scratch.
            rulerlineDrawContext = rulerlineDrawVisual.RenderOpen();
        }

        private void GridlineDrawEnd()
        {
            rulerlineDrawContext.Close();
        }

        public void SetCanvasSize(float canvasWidth, float canvasHeight)
        {
            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;
        }

        public void ShowGridlines() {
            rulerlineDrawVisual.Opacity = 1;
        }

        /// <summary>
        /// This only hides the visual. The drawn lines stay in it until the next DrawPaletteLines.
        /// </summary>
        public void ClearGridlines() {
            rulerlineDrawVisual.Opacity = 0;
        }
    }
}
