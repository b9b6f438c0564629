/*
 * Draws a page layer and a gridline layer onto a KDDrawingCanvas. It also keeps the palette view
 * and two scroll bars in step with those layers. Changes to the page model and to the bounds go
 * through CalcPage. For an infinite page, CalcPage empties the page layer. Otherwise it lays
 * realBounds out as the whole pages that cover the requested bounds, draws the frame and dashed
 * page breaks, and then redraws the gridlines. Each realBounds change reaches KDPaletteUtil
 * through OnRealBoundsChanged; for a finite page this also pans the view and refreshes the scroll
 * bars. SetVisualTransformMatrix supplies the matrix that the gridline, scroll and pan code use to
 * map the canvas corners into the coordinates of realBounds, and user scrolling is fed back as
 * deltas to KDPaletteUtil.TranslatePalette.
 */
namespace RalteTec.WpfForm.CoreWPFImpl
{
    using RalteTec.WpfForm.Config;
    using RalteTec.WpfForm.KDMathHelper;
    using RalteTec.WpfForm.Pages;
    using RalteTec.WpfForm.WPFCanvasCore;
    using TalleFen;
    using System;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using Brush = System.Windows.Media.Brush;
    using Pen = System.Windows.Media.Pen;

    public class KDPageDrawingImpl
    {
        private readonly KDDrawingCanvas pageDrawingCanvas;
        /// <summary>
        /// Page layer holding the frame and page-break lines; it is rebuilt only when CalcPage
        /// finds a changed layout or an infinite page.
        /// </summary>
        private readonly DrawingVisual pageDrawVisual;
        /// <summary>
        /// Open only between BeginDraw and EndDraw; DrawRectangle and DrawSegmentLine draw into it
        /// and need that window.
        /// </summary>
        private DrawingContext pageDrawingContext;

        /// <summary>
        /// Gridline layer, added to the canvas after the page layer; DrawGridlines and
        /// ClearGridlines rebuild its whole content on every call.
        /// </summary>
        private readonly DrawingVisual gridlineDrawVisual;
        private DrawingContext gridlineDrawContext;

        /// <summary>
        /// Matrix from SetVisualTransformMatrix; mapping the canvas corners through it gives the
        /// visible region, and its M11 selects the gridline pen width.
        /// </summary>
        private System.Windows.Media.Matrix currentMatrix;
        private KDPageModel pageModel;

        /// <summary>
        /// Canvas size; the corners (0,0) and (CanvasWidth, CanvasHeight) are mapped through
        /// currentMatrix to find the visible region.
        /// </summary>
        private double CanvasWidth;
        private double CanvasHeight;

        public ScrollBar RightScrollBar
        {
            get
            {
                return rightScrollBar;
            }

            set
            {
                // Hooks Scroll on the assigned bar; its range, value and step are set later by
                // HandlerScollBar.
                rightScrollBar = value;
                if (rightScrollBar != null)
                {
                    rightScrollBar.Scroll += RightScrollBar_Scroll;
                }
            }
        }

        private void RightScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Turns bar movement into a vertical palette pan: the change since the last known
            // value times the palette scale. Example: old 40, new 50 and scale 2 give
            // TranslatePalette(0, 20).
            float newValue = (float)e.NewValue;
            float scale = KDPaletteUtil.GetPaletteScale(RalteTecPalette.Instance.Pid);
            float res = (newValue - oldRightBarValue);
            res *= scale;
            KDPaletteUtil.TranslatePalette(
                 0,
                 res,
                 RalteTecPalette.Instance.Pid);
            // Advancing the stored value makes the next event report only its own movement instead
            // of the total since the last refresh.
            oldRightBarValue = newValue;
        }

        public ScrollBar BottomScrollBar
        {
            get
            {
                return bottomScrollBar;
            }

            set
            {
                bottomScrollBar = value;
                if (bottomScrollBar != null)
                {
                    bottomScrollBar.Scroll += BottomScrollBar_Scroll;
                }
            }
        }
        private void BottomScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Horizontal counterpart of RightScrollBar_Scroll: the delta times the palette scale
            // becomes the X pan, and the stored value moves forward.
            float newValue = (float)e.NewValue;
            float scale = KDPaletteUtil.GetPaletteScale(RalteTecPalette.Instance.Pid);
            KDPaletteUtil.TranslatePalette(
                (newValue - oldBottomBarValue) * scale,
                0,
                RalteTecPalette.Instance.Pid);
            oldBottomBarValue = newValue;

        }


        /// <summary>
        /// Union of the whole pages laid out by CalcPage, in the same coordinates as the mapped
        /// canvas corners; it is Empty for an infinite or absent page model.
        /// </summary>
        public Rect realBounds = System.Windows.Rect.Empty;
        /// <summary>
        /// Region last passed to SetBounds; while Empty, CalcPage lays out only the single page at
        /// the origin.
        /// </summary>
        private Rect bounds = System.Windows.Rect.Empty;

        private ScrollBar rightScrollBar;
        private ScrollBar bottomScrollBar;
        /// <summary>
        /// Bar values at the last scroll or refresh; the scroll handlers subtract them from the new
        /// value to get a delta.
        /// </summary>
        private float oldRightBarValue;
        private float oldBottomBarValue;
        /// <summary>
        /// Scroll step for both bars, also handed to KDPaletteUtil.SetPageSettings.
        /// </summary>
        private static float smallChange = 10;

        /// <summary>
        /// Margins added on each side of realBounds to form the scrollable and pannable area, so a
        /// page 800 wide gives an area 1000 wide from -100 to 900.
        /// </summary>
        private static float lPadding = 100;
        private static float rPadding = 100;
        private static float tPadding = 100;
        private static float bPadding = 100;
        /// <summary>
        /// Palette id passed only to SetPageSettings; the scroll and pan calls use
        /// RalteTecPalette.Instance.Pid.
        /// </summary>
        private string Pid = "";

        public KDPageDrawingImpl(KDDrawingCanvas pageCanvas)
        {
            this.pageDrawingCanvas = pageCanvas;

            // Each layer is created and added once here, and the page layer is added before the
            // gridline layer.
            this.pageDrawVisual = new DrawingVisual();
            this.pageDrawingCanvas.AddVisual(this.pageDrawVisual);

            this.gridlineDrawVisual = new DrawingVisual();
            this.pageDrawingCanvas.AddVisual(this.gridlineDrawVisual);
        }

        public void SetPageModel(KDPageModel model)
        {
            // Replacing the model reruns the whole layout and drawing through CalcPage.
            this.pageModel = model;
            this.CalcPage();
        }

        public void SetPid(string pid)
        {
            this.Pid = pid;
        }

        private void OnRealBoundsChanged()
        {
            // Reads realBounds, so callers assign it first. For a finite page, the padded bounds
            // go to the palette, then the view is panned, and then the bars are shown and resized,
            // in that order.
            if (pageModel != null && !pageModel.Infinite)
            {
                //设置调色板的内容格式
                KDPaletteUtil.SetPageSettings(pageModel.Infinite,
                (float)realBounds.Left - lPadding,
                (float)realBounds.Top - tPadding,
                (float)realBounds.Right + rPadding,
                (float)realBounds.Bottom + bPadding,
                smallChange, Pid);

                //设置页位置
                HandlerPagePosition();
                ScrollBarShow();
                HandlerScollBar();
            }
            else
            {
                //设置调色板的内容格式
                KDPaletteUtil.SetPageSettings(true, 0f,
                0f,
                0f,
                0f,
                0f,
                Pid);
                ScrollBarHidden();
            }

        }

        private void HandlerScollBar()
        {
            // Needs both bars and a finite layout; in infinite mode realBounds is Empty, so
            // nothing is touched.
            if (realBounds.IsEmpty || rightScrollBar == null || this.bottomScrollBar == null)
            {
                return;
            }
            // Same padded area as HandlerPagePosition; the bars scroll across it rather than
            // across the bare pages.
            Rect bgBounds = new Rect(realBounds.Left - lPadding, realBounds.Top - tPadding, realBounds.Width + lPadding + rPadding, realBounds.Height + tPadding + bPadding);
            System.Drawing.Drawing2D.Matrix matrix = ConvertMatrix(currentMatrix);

            PointF pointLT = KDMatrixUtil.TransformCanvasPoint(matrix, 0, 0);
            PointF pointRB = KDMatrixUtil.TransformCanvasPoint(matrix, (float)CanvasWidth, (float)CanvasHeight);

            //底部框执行 
            var vSize = (float)bgBounds.Width;
            // Maximum is how far the padded width exceeds the visible width. Example: padded area
            // -100..900 and visible 150..650 give ViewportSize 1000, Maximum 500 and Value 250. If
            // the visible width is at least the padded width, Maximum is 0.
            var dif = vSize - (pointRB.X - pointLT.X);
            var vMax = dif > 0 ? dif : 0;
            var vMin = 0;
            var value = pointLT.X - (float)bgBounds.Left;

            BottomScrollBar.ViewportSize = vSize;

            BottomScrollBar.Maximum = vMax;
            BottomScrollBar.Minimum = vMin;
            BottomScrollBar.Value = value;

            BottomScrollBar.SmallChange = smallChange;
            // Resyncs the delta base to this position, so the next Scroll event measures from here
            // and not from an older user position.
            oldBottomBarValue = (float)BottomScrollBar.Value;

            // The vertical bar follows the same rule on the Y axis, using the padded height and
            // Top.
            var hSzie = (float)bgBounds.Height;
            dif = hSzie - (pointRB.Y - pointLT.Y);
            var hMax = dif > 0 ? dif : 0;
            var hMin = 0;
            var hValue = pointLT.Y - (float)bgBounds.Top;

            this.RightScrollBar.ViewportSize = hSzie;

            this.RightScrollBar.Maximum = hMax;
            this.RightScrollBar.Minimum = hMin;
            this.RightScrollBar.Value = hValue;

            this.RightScrollBar.SmallChange = smallChange;
            oldRightBarValue = (float)this.RightScrollBar.Value;

        }
        //设置调色板页位置应在最外层
        private void HandlerPagePosition()
        {
            // Computes one pan per axis that brings the padded page area back into view. If the
            // view is wider than the area, the centres are aligned. If the view sticks out past
            // one edge only, that edge is aligned. If the view lies inside the area, the offset
            // stays 0. Nothing happens while realBounds is Empty.
            if (realBounds.IsEmpty)
            {
                return;
            }

            System.Windows.Rect bgBounds = new Rect(realBounds.Left - lPadding, realBounds.Top - tPadding, realBounds.Width + lPadding + rPadding, realBounds.Height + tPadding + bPadding);
            var matrix = ConvertMatrix(currentMatrix);
            var offsetX = 0f;
            var offsetY = 0f;

            PointF pointLT = KDMatrixUtil.TransformCanvasPoint(matrix, 0, 0);
            PointF pointRB = KDMatrixUtil.TransformCanvasPoint(matrix, (float)this.CanvasWidth, (float)this.CanvasHeight);

            //比例不在视图范围内尽量居中
            float pscale = KDPaletteUtil.GetPaletteScale(RalteTecPalette.Instance.Pid);
            // Example: padded area -100..900 and visible 950..1450 take the second branch; the
            // width 500 fits, so offsetX = 900 - 1450 = -550 before scaling.
            if (pointLT.X <= bgBounds.Left && pointRB.X >= bgBounds.Right)
            {
                offsetX = (float)((bgBounds.Right + bgBounds.Left) / 2 - (pointRB.X + pointLT.X) / 2);
            }
            else if (pointLT.X > bgBounds.Left && pointRB.X > bgBounds.Right)
            {
                if (pointRB.X - pointLT.X > bgBounds.Width)
                {
                    offsetX = (float)((bgBounds.Right + bgBounds.Left) / 2 - (pointRB.X + pointLT.X) / 2);
                }
                else
                {
                    offsetX = (float)(bgBounds.Right - pointRB.X);
                }
            }
            else if (pointLT.X <= bgBounds.Left && pointRB.X < bgBounds.Right)
            {
                if (pointRB.X - pointLT.X > bgBounds.Width)
                {
                    offsetX = (float)((bgBounds.Right + bgBounds.Left) / 2 - (pointRB.X + pointLT.X) / 2);
                }
                else
                {
                    offsetX = (float)(bgBounds.Left - pointLT.X);
                }
            }
            // Offsets are multiplied by the palette scale, the same factor the scroll handlers
            // apply before TranslatePalette.
            offsetX *= pscale;

            // The Y axis uses the same cases; here an equal bottom edge with a lower top also
            // lands in the edge-aligning branch and yields 0.
            if (pointLT.Y <= bgBounds.Top && pointRB.Y >= bgBounds.Bottom)
            {
                offsetY = (float)(bgBounds.Bottom + bgBounds.Top) / 2 - (float)(pointRB.Y + pointLT.Y) / 2;
            }
            else if (pointLT.Y > bgBounds.Top && pointRB.Y >= bgBounds.Bottom)
            {
                if (pointRB.Y - pointLT.Y > bgBounds.Height)
                {
                    offsetY = (float)(bgBounds.Bottom + bgBounds.Top) / 2 - (float)(pointRB.Y + pointLT.Y) / 2;
                }
                else
                {
                    offsetY = (float)(bgBounds.Bottom - pointRB.Y);
                }

            }
            else if (pointLT.Y <= bgBounds.Top && pointRB.Y < bgBounds.Bottom)
            {
                if (pointRB.Y - pointLT.Y > bgBounds.Height)
                {
                    offsetY = (float)(bgBounds.Bottom + bgBounds.Top) / 2 - (float)(pointRB.Y + pointLT.Y) / 2;
                }
                else
                {
                    offsetY = (float)(bgBounds.Top - pointLT.Y);
                }

            }
            offsetY *= pscale;
            KDPaletteUtil.TranslatePalette(
                   offsetX,
                   offsetY,
                    RalteTecPalette.Instance.Pid);
        }

        public void SetBounds(Rect rect)
        {
            // An equal rect skips the layout; a changed rect can still end early in CalcPage if
            // the resulting whole-page rect is unchanged.
            if (this.bounds == rect)
            {
                return;
            }
            this.bounds = rect;
            this.CalcPage();
        }

        public void SetCanvasSize(double width, double height)
        {
            // Only a finite page reacts, refreshing the palette settings, the pan and the bars for
            // the new size; gridlines are not redrawn here.
            this.CanvasWidth = width;
            this.CanvasHeight = height;
            if (pageModel != null && !pageModel.Infinite)
            {
                OnRealBoundsChanged();
            }
        }

        /// <summary>
        /// 绘制网格
        /// </summary>
        public void DrawGridlines()
        {
            // When VarConfig turns gridlines off, the layer is emptied instead, so switching the
            // flag off removes old lines on the next call.
            if (!VarConfig.CanDrawGridLine) { this.ClearGridlines(); return; } ;

            this.GridlineDrawStart();

            this.CalcGridLines();

            this.GridlineDrawEnd();
        }

        public void ClearGridlines()
        {
            // Opening and closing a render context with nothing drawn replaces the visual's
            // content with nothing.
            this.GridlineDrawStart();

            this.GridlineDrawEnd();
        }


        /// <summary>
        /// 计算网格线
        /// </summary>
        private void CalcGridLines()
        {
            var gridlineSpacing = (float)RalteTec.WpfForm.HelpToolClass.DensityTool.cm2pt(1);   // 厘米

            Rect visableRect = System.Windows.Rect.Empty;

            // Infinite or absent page: the visible region from the mapped canvas corners. Finite
            // page: the whole laid-out pages.
            if (this.pageModel == null || this.pageModel.Infinite)
            {
                PointF pointLT = KDMatrixUtil.TransformCanvasPoint(ConvertMatrix(currentMatrix), 0, 0);
                PointF pointRB = KDMatrixUtil.TransformCanvasPoint(ConvertMatrix(currentMatrix), (float)this.CanvasWidth, (float)this.CanvasHeight);

                visableRect = new Rect(pointLT.X, pointLT.Y, pointRB.X - pointLT.X, pointRB.Y - pointLT.Y);
            }
            else
            {
                visableRect = realBounds;
            }

            // floor=false starts at the first spacing multiple at or after the left/top edge, and
            // the end bound excludes a multiple lying exactly on the far edge. Example: spacing
            // 28, Left -50 and Right 100 give indices -1..3 and lines at -28, 0, 28, 56 and 84.
            var (startXPage, endXPage) = this.CalcXPage(visableRect, gridlineSpacing, false);
            var (startYPage, endYPage) = this.CalcYPage(visableRect, gridlineSpacing, false);

            for (int yPage = startYPage; yPage < endYPage; yPage++)
            {
                double sx = visableRect.Left;
                double ex = visableRect.Right;
                double y = gridlineSpacing * yPage;

                double sy = y;
                double ey = y;


                this.DrawNormalGridLine(sx, y, ex, ey);
            }

            for (int xPage = startXPage; xPage < endXPage; xPage++)
            {
                double x = gridlineSpacing * xPage;

                double sx = x;
                double ex = x;

                double sy = visableRect.Top;
                double ey = visableRect.Bottom;


                this.DrawNormalGridLine(x, sy, ex, ey);
            }

            //绘制原点过辅助线
            if (this.pageModel == null || this.pageModel.Infinite)
            {
                // Axis lines through the origin are drawn after the regular lines, so they lie
                // over any regular line at 0.
                this.DrawBasePointPassGridLine(0, visableRect.Top, 0, visableRect.Bottom);
                this.DrawBasePointPassGridLine(visableRect.Left, 0, visableRect.Right, 0);
            }
        }

        #region Scroll

        private void ScrollBarHidden()
        {
            if (this.RightScrollBar != null)
            {
                this.RightScrollBar.Visibility = Visibility.Hidden;
            }
            if (this.bottomScrollBar != null)
            {
                this.bottomScrollBar.Visibility = Visibility.Hidden;
            }
        }
        private void ScrollBarShow()
        {
            if (this.RightScrollBar != null)
            {
                this.RightScrollBar.Visibility = Visibility.Visible;
            }
            if (this.bottomScrollBar != null)
            {
                this.bottomScrollBar.Visibility = Visibility.Visible;
            }
        }

        #endregion

        /// <summary>
        /// Drives layout and drawing. It clears and redraws for an infinite page. For a finite page
        /// it computes realBounds, returns if realBounds is unchanged, and otherwise notifies the
        /// palette, redraws the frame and breaks, and then draws the gridlines.
        /// </summary>
        private void CalcPage()
        {

            if (this.pageModel == null || this.pageModel.Infinite)
            {
                // 无限页（置空realBounds, 实际是padding）
                this.realBounds = System.Windows.Rect.Empty;

                // 绘制无限页
                this.DrawInfinitePage();

                //绘制网格
                this.DrawGridlines();

                // With realBounds now Empty, this sends the infinite settings and hides the bars.
                this.OnRealBoundsChanged();
            }
            else
            {
                if (this.bounds.IsEmpty)
                {
                    // 只计算 left/top 所在单页，其它页不计算
                    Rect rect = new Rect(0, 0, this.pageModel.GetPXWidth(), this.pageModel.GetPXHeight());
                    // An unchanged layout returns before anything is redrawn, the gridlines
                    // included.
                    if (this.realBounds.Equals(rect))
                    {
                        return; //尺寸没变
                    }

                    //Backgroud置为透明
                    this.pageDrawingCanvas.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 255, 255, 255));
                    // Assigned before OnRealBoundsChanged because that method and the bar code
                    // read it.
                    this.realBounds = rect;
                    this.OnRealBoundsChanged();
                    // RenderOpen discards the layer's previous frame and breaks before the new
                    // ones are drawn.
                    this.BeginDraw();
                    this.DrawRectangle(
                        0,
                        0,
                        this.pageModel.GetPXWidth(),
                        this.pageModel.GetPXHeight()
                    );
                    this.EndDraw();
                }
                else
                {
                    // 计算页
                    var (startXPage, endXPage) = this.CalcXPage(bounds, this.pageModel.GetPXWidth());
                    // Whole pages covering bounds. Example: Left -50, Right 1500 and a page width
                    // of 800 give pages -1..2, so x = -800 and width = 2400.
                    var (startYPage, endYPage) = this.CalcYPage(bounds, this.pageModel.GetPXHeight());

                    double x = startXPage * this.pageModel.GetPXWidth();
                    double y = startYPage * this.pageModel.GetPXHeight();
                    double width = (endXPage - startXPage) * this.pageModel.GetPXWidth();
                    double height = (endYPage - startYPage) * this.pageModel.GetPXHeight();

                    Rect rect = new Rect(x, y, width, height);
                    if (this.realBounds.Equals(rect))
                    {
                        return; //尺寸没变
                    }
                    //Backgroud置为透明
                    this.pageDrawingCanvas.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 255, 255, 255));
                    this.realBounds = rect;
                    this.OnRealBoundsChanged();
                    this.BeginDraw();

                    // 绘制页框（第一页）
                    this.DrawRectangle(
                        x,
                        y,
                        width,
                        height
                    );

                    // 绘制横向分页线
                    for (int xPage = startXPage + 1; xPage < endXPage; xPage++)
                    {
                        // Only interior boundaries get dashed lines, since the outer edges come
                        // from the frame; pages -1..2 at width 800 give lines at x = 0 and x =
                        // 800.
                        var sx = xPage * this.pageModel.GetPXWidth();
                        var sy = y;
                        var ex = sx;
                        var ey = height + y;

                        this.DrawSegmentLine(sx, sy, ex, ey);
                    }

                    // 绘制纵向分页线
                    for (int yPage = startYPage + 1; yPage < endYPage; yPage++)
                    {
                        var sx = x;
                        var sy = yPage * this.pageModel.GetPXHeight();
                        var ex = width + x;
                        var ey = sy;

                        this.DrawSegmentLine(sx, sy, ex, ey);
                    }

                    this.EndDraw();
                }

                // 绘制网格（在绘制完页面信息之后，需要层级上层）
                this.DrawGridlines();
            }

        }

        /// <summary>
        /// Maps a range to page indices [start, end). By default start rounds Top down to the page
        /// containing it; floor=false rounds it up instead. End always rounds Bottom up. Example:
        /// Top 900, Bottom 2500 and height 1000 give 0..3, or 1..3 with floor=false. The rect must
        /// be non-empty and height non-zero, since infinite quotients make Convert.ToInt32 throw
        /// OverflowException.
        /// </summary>
        private (int startYPage, int endYPage) CalcYPage(System.Windows.Rect rect, double height, bool floor = true)
        {
            int startYPage;
            if (floor)
            {
                startYPage = Convert.ToInt32(Math.Floor(rect.Top / height));
            }
            else
            {
                startYPage = Convert.ToInt32(Math.Ceiling(rect.Top / height));
            }
            int endYPage = Convert.ToInt32(Math.Ceiling(rect.Bottom / height));

            return (startYPage, endYPage);
        }

        /// <summary>
        /// Same rule as CalcYPage, applied to Left and Right.
        /// </summary>
        private (int startXPage, int endXPage) CalcXPage(System.Windows.Rect rect, double width, bool floor = true)
        {
            int startXPage;
            if (floor)
            {
                startXPage = Convert.ToInt32(Math.Floor(rect.Left / width));
            }
            else
            {
                startXPage = Convert.ToInt32(Math.Ceiling(rect.Left / width));
            }
            int endXPage = Convert.ToInt32(Math.Ceiling(rect.Right / width));

            return (startXPage, endXPage);
        }

        public KDPageModel GetPageModel()
        {
            return this.pageModel;
        }

        private void BeginDraw()
        {
            // Must be paired with EndDraw; the drawn content takes effect when the context is
            // closed.
            this.pageDrawingContext = this.pageDrawVisual.RenderOpen();
        }

        private void DrawInfinitePage()
        {
            // Opaque white canvas background, and a page layer emptied by an immediate open and
            // close, so no frame or breaks remain.
            this.pageDrawingCanvas.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
            this.pageDrawingContext = this.pageDrawVisual.RenderOpen();
            this.pageDrawingContext.Close();
        }

        private void EndDraw()
        {
            this.pageDrawingContext.Close();
        }

        private void GridlineDrawStart()
        {
            this.gridlineDrawContext = this.gridlineDrawVisual.RenderOpen();
        }

        private void GridlineDrawEnd()
        {
            this.gridlineDrawContext.Close();
        }

        private static Brush GetSolidColorBrush(System.Windows.Media.Color color)
        {
            return new SolidColorBrush(color);
        }

        private void DrawNormalGridLine(double sx, double sy, double ex, double ey)
        {
            // With M11 above 0.75, the pen width is fixed in page units and so grows and shrinks
            // with zoom; at or below 0.75, DrawGridLine divides by M11 to counter the zoom.
            this.DrawGridLine(RulerDataConfig.GridlineBrush, sx, sy, ex, ey, currentMatrix.M11 > 0.75);
        }
        private void DrawBasePointPassGridLine(double sx, double sy, double ex, double ey)
        {
            this.DrawGridLine(RulerDataConfig.PassBasePointGridlineBrush, sx, sy, ex, ey, currentMatrix.M11 > 0.75);
        }
        /// <summary>
        ///指定的坐标绘制辅助线
        /// </summary>
        /// <param name="lineBrush">颜色</param>
        /// <param name="sx">起点坐标x</param>
        /// <param name="sy">起点坐标y</param>
        /// <param name="ex">终点坐标x</param>
        /// <param name="ey">终点坐标y</param>
        /// <param name="lineWidthMatrixChange">矩阵变化线宽也变化</param>
        private void DrawGridLine(Brush lineBrush, double sx, double sy, double ex, double ey, bool lineWidthMatrixChange = true)
        {
            // Example: AuxiliaryLineWidth 1 and M11 0.5 with the flag false give a pen 2 wide,
            // which the visual transform scales back to about 1; with the flag true the width
            // stays 1 and scales with the view.
            var pen = new Pen(lineBrush, RulerDataConfig.AuxiliaryLineWidth / (lineWidthMatrixChange ? 1 : currentMatrix.M11));   // 线宽
            pen.Freeze();
            // Any exception from DrawLine is written to the console and swallowed, so the
            // remaining lines in the caller's loop are still drawn.
            try
            {
                gridlineDrawContext.DrawLine(pen, new System.Windows.Point()
                {
                    X = sx,
                    Y = sy
                }, new System.Windows.Point()
                {
                    X = ex,
                    Y = ey,
                });
            }
            catch
            {
                Console.WriteLine("DrawGridLine has Exception.");
            }
        }

        /// <summary>
        /// 绘制分页线（虚线）
        /// </summary>
        /// <param name="sx">起点坐标x</param>
        /// <param name="sy">起点坐标y</param>
        /// <param name="ex">终点坐标x</param>
        /// <param name="ey">终点坐标y</param>
        private void DrawSegmentLine(double sx, double sy, double ex, double ey)
        {
            // Needs the page context opened by BeginDraw; it draws into pageDrawingContext, not
            // the gridline layer.
            Brush brush = GetSolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
            if (brush.CanFreeze)
            {
                brush.Freeze();
            }

            var pen = new System.Windows.Media.Pen(brush, 0.5)
            {
                StartLineCap = System.Windows.Media.PenLineCap.Flat,                // 虚线起点
                EndLineCap = System.Windows.Media.PenLineCap.Flat                   // 虚线终点
            };
            DashStyle ds = new DashStyle();
            ds.Offset = 0.0;
            ds.Dashes = new DoubleCollection();
            // WPF dash lengths are multiples of the pen thickness, so 10 and 10 at thickness 0.5
            // give 5-unit dashes and 5-unit gaps.
            ds.Dashes.Add(10.0);
            ds.Dashes.Add(10.0);
            pen.DashStyle = ds;
            pen.DashCap = System.Windows.Media.PenLineCap.Flat;
            if (pen.CanFreeze)
            {
                pen.Freeze();
            }


            this.pageDrawingContext.DrawLine(pen, new System.Windows.Point()
            {
                X = sx,
                Y = sy
            }, new System.Windows.Point()
            {
                X = ex,
                Y = ey,
            });
        }

        /// <summary>
        /// 绘制页框（第一页）
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        private void DrawRectangle(double x, double y, double width, double height)
        {
            // The white fill with a 0.5 black outline draws the page sheet over the transparent
            // canvas background that CalcPage sets.
            Brush brush = GetSolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            if (brush != null)
            {
                brush.Freeze();
            }

            var color = GetSolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
            color.Freeze();

            var pen = new System.Windows.Media.Pen(color, 0.5)
            {
                StartLineCap = System.Windows.Media.PenLineCap.Flat,                // 虚线起点
                EndLineCap = System.Windows.Media.PenLineCap.Flat                   // 虚线终点
            };
            pen.Freeze();

            this.pageDrawingContext.DrawRectangle(brush, pen, new System.Windows.Rect(x, y, width, height));
        }

        /// <summary>
        /// 重绘页面，保证与视图矩阵变化保持一致
        /// </summary>
        /// <param name="matrix"></param>
        public void SetVisualTransformMatrix(System.Windows.Media.Matrix matrix)
        {
            // Both layers get the same transform so the frame and the gridlines stay aligned.
            // Gridlines are redrawn because their region and pen width depend on the matrix, and
            // the bars are refreshed. The page layer is not redrawn and no pan is applied.
            this.currentMatrix = matrix;
            this.pageDrawVisual.Transform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.OffsetX, matrix.OffsetY);
            this.gridlineDrawVisual.Transform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.OffsetX, matrix.OffsetY);

            //绘制网格线
            this.DrawGridlines();
            //设置滚动条
            this.HandlerScollBar();

        }

        private System.Drawing.Drawing2D.Matrix ConvertMatrix(System.Windows.Media.Matrix matrix)
        {
            // Narrows the six components to float for the System.Drawing matrix that KDMatrixUtil
            // takes, so any precision beyond float is lost.
            var form3Matrix = new System.Drawing.Drawing2D.Matrix(
                Convert.ToSingle(matrix.M11),
                Convert.ToSingle(matrix.M12),
                Convert.ToSingle(matrix.M21),
                Convert.ToSingle(matrix.M22),
                Convert.ToSingle(matrix.OffsetX),
                Convert.ToSingle(matrix.OffsetY));

            return form3Matrix;
        }

    }
}
