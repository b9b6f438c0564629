/*
 * Turns the window into a borderless overlay that covers the whole virtual screen, shows a
 * screenshot as its background and lets the user draw red ink on it. Every change to the ink
 * canvas's strokes is recorded as a batch on an undo stack. Undo and redo pop a batch, apply it in
 * reverse or forward to a copy of the strokes, and then install that copy on the canvas. The
 * change handler must be attached again to each new collection so that later drawing is still
 * recorded.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using Application = System.Windows.Forms.Application;
using Button = System.Windows.Controls.Button;
using ImageAnnotationTool.Common;
using Point = System.Windows.Point;

namespace ImageAnnotationTool
{
    /// <summary>
    ///     MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        //添加笔触记录栈
        private readonly Stack<List<StrokeCollectionOperate>> addStrokeHistory =
            new Stack<List<StrokeCollectionOperate>>();

        //撤销笔触记录栈
        private readonly Stack<List<StrokeCollectionOperate>> undoStrokeHistory =
            new Stack<List<StrokeCollectionOperate>>();

        /// <summary>
        /// Drawing target for DrawImage; DrawStart opens it and DrawEnd closes it through the
        /// shared drawContext field.
        /// </summary>
        private readonly DrawingVisual drawingVisual = new DrawingVisual();
        private DrawingContext drawContext;
        private System.Drawing.Bitmap screenSnapshot;

        public MainWindow()
        {
            InitializeComponent();

            InitWindowSettings();

            SetScreenSnapshot();

            //绑定笔擦除方法
            inkCanvas.StrokeErasing += InkCanvas_StrokeErasing;

            //绑定笔迹更改记录事件
            inkCanvas.Strokes.StrokesChanged += Strokes_StrokesChanged;

            // Runs last, so the canvas starts in pen mode with the default red brush once the
            // background and stroke tracking are set up.
            InitDrawPen();
        }

        //笔擦除
        private void InkCanvas_StrokeErasing(object sender, InkCanvasStrokeErasingEventArgs e)
        {
        }

        private void InitDrawPen()
        {
            inkCanvas.Cursor = Cursors.Pen;
            //设置 InkCanvas 默认状态为触屏书写Ink状态   
            inkCanvas.EditingMode = InkCanvasEditingMode.Ink;
            // A new DrawingAttributes object each time, so switching back to the pen always
            // restores red at 5 by 5.
            var drawingAttributes = new DrawingAttributes();
            inkCanvas.DefaultDrawingAttributes = drawingAttributes;
            //设置颜色
            drawingAttributes.Color = Colors.Red;
            //设置笔触高度
            drawingAttributes.Height = 5;
            //设置笔触宽度
            drawingAttributes.Width = 5;
        }

        /// <summary>
        ///     初始化窗口设置
        /// </summary>
        private void InitWindowSettings()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            var virtualScreenBounds = ScreenHelper.GetVirtualScreenBounds();
            Left = virtualScreenBounds.X;
            Top = virtualScreenBounds.Y;
            // Position uses the raw bounds, while width and height are divided by the helper's
            // scale factors.
            Width = virtualScreenBounds.Width / ScreenHelper.ScaleX;
            Height = virtualScreenBounds.Height / ScreenHelper.ScaleY;
        }

        /// <summary>
        ///     获取屏幕快照
        /// </summary>
        private void SetScreenSnapshot()
        {
            screenSnapshot = HelperMethods.GetScreenSnapshot();
            if (screenSnapshot != null)
            {
                //Convert the captured screnshot to a bitmap format and use this as our DrawingBrush
                var bitmapsource = HelperMethods.ToBitmapSource(screenSnapshot);
                // Freezing makes the bitmap immutable, so WPF does not track it for changes and it
                // can be used from any thread.
                bitmapsource.Freeze();
                Background = new ImageBrush(bitmapsource);
            }
        }

        private void DrawImage()
        {
            DrawStart();

            // These pushes are never popped, so they apply to every line and text drawn below
            // until the context is closed.
            drawContext.PushOpacity(1);
            drawContext.PushOpacityMask(Brushes.Red);
            var p = new Pen(Brushes.Green, 2);
            // Draws 500 segments of a sine wave running from x 0 to 1000 with y between 0 and 200.
            // For i = 0 the segment runs from (0, 100) to (2, about 110). Each label is placed 100
            // units below its point.
            for (var i = 0; i < 500; i++)
            {
                drawContext.DrawLine(p, new Point(i * 2, Math.Sin(i * 0.1) * 100 + 100),
                    new Point((i + 1) * 2, Math.Sin((i + 1) * 0.1) * 100 + 100));
                drawContext.DrawText(
                    new FormattedText("Hello, World!", CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                        new Typeface("Arial"), 10, Brushes.CornflowerBlue),
                    new Point(i * 2, Math.Sin(i * 0.1) * 100 + 200));
            }

            DrawEnd();
        }

        private void DrawStart()
        {
            // RenderOpen replaces whatever the visual held before with the content drawn until
            // Close.
            drawContext = drawingVisual.RenderOpen();
        }

        private void DrawEnd()
        {
            // The null check covers a call made before DrawStart has ever run.
            drawContext?.Close();
        }


        private void toolButtonBar_BtnOKClick(object sender, RoutedEventArgs e)
        {
        }

        private void toolButtonBar_BtnCancleClick(object sender, RoutedEventArgs e)
        {
        }


        //笔迹更改记录方法
        private void Strokes_StrokesChanged(object sender, StrokeCollectionChangedEventArgs e)
        {
            // Each change event becomes one undo batch, with the removed strokes listed before the
            // added ones. If both sets are empty, an empty batch is still pushed.
            var strokeCollections = new List<StrokeCollectionOperate>();
            if (e.Removed.Count > 0)
                strokeCollections.Add(new StrokeCollectionOperate
                {
                    Strokes = e.Removed,
                    OperateType = OperateType.Removed
                });
            if (e.Added.Count > 0)
                strokeCollections.Add(new StrokeCollectionOperate
                {
                    Strokes = e.Added,
                    OperateType = OperateType.Added
                });
            addStrokeHistory.Push(strokeCollections);
            // Any fresh edit discards the redo history, so redo works only straight after undo.
            undoStrokeHistory.Clear();
        }

        //撤销笔迹更改
        private void BtnUndo_Click(object sender, RoutedEventArgs e)
        {
            if (addStrokeHistory.Count > 0)
            {
                // Edits are made on a copy that has no handler attached, so undoing is not itself
                // recorded and does not clear the redo stack.
                var strokes = new StrokeCollection();
                foreach (var itemStroke in inkCanvas.Strokes) strokes.Add(itemStroke);

                var batch = addStrokeHistory.Pop();

                undoStrokeHistory.Push(batch);
                // The batch is inverted: strokes it added are removed and strokes it removed are
                // put back. For example, a change that replaced stroke A with B and C is undone by
                // removing B and C and restoring A.
                foreach (var operation in batch)
                    if (operation.OperateType == OperateType.Added)
                        strokes.Remove(operation.Strokes);
                    else
                        strokes.Add(operation.Strokes);

                // Assigning the copy replaces the canvas's collection, so the handler must be
                // attached again or new strokes would go unrecorded.
                inkCanvas.Strokes = strokes;
                inkCanvas.Strokes.StrokesChanged += Strokes_StrokesChanged;
            }
        }

        // 恢复撤回
        private void BtnRedo_Click(object sender, RoutedEventArgs e)
        {
            if (undoStrokeHistory.Count > 0)
            {
                var strokes = new StrokeCollection();
                foreach (var itemStroke in inkCanvas.Strokes) strokes.Add(itemStroke);

                var batch = undoStrokeHistory.Pop();

                addStrokeHistory.Push(batch);
                foreach (var operation in batch)
                {
                    // Replays the batch forward, the mirror image of the undo step.
                    if (operation.OperateType == OperateType.Added)
                        strokes.Add(operation.Strokes);
                    else
                        strokes.Remove(operation.Strokes);
                }

                inkCanvas.Strokes = strokes;
                inkCanvas.Strokes.StrokesChanged += Strokes_StrokesChanged;
            }
        }

        // 橡皮：点擦除
        private void EraserPoint_Click(object sender, RoutedEventArgs e)
        {
            inkCanvas.EditingMode = InkCanvasEditingMode.EraseByPoint;
            // The cursor file is loaded from a path relative to the application's startup folder.
            inkCanvas.Cursor = new Cursor(Path.Combine(Application.StartupPath, @"Resource\Cursors\EraserPoint.cur"));
        }

        // 橡皮：笔画擦除
        private void EraserStroke_Click(object sender, RoutedEventArgs e)
        {
            inkCanvas.EditingMode = InkCanvasEditingMode.EraseByStroke;
            inkCanvas.Cursor =
                new Cursor(Path.Combine(Application.StartupPath, @"Resource\Cursors\EraserStroke.cur"));
        }

        // 书写笔
        private void BtnPen_Click(object sender, RoutedEventArgs e)
        {
            // Switches back to ink mode, which also resets the pen cursor and the red 5 by 5
            // brush.
            InitDrawPen();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
