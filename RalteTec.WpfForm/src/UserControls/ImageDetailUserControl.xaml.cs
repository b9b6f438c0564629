/*
 * Shows one image file in a viewport that the user can zoom with the mouse wheel and drag with the
 * left button. The caller sets Path through SetImage before the control loads; on Loaded the image
 * is read, shrunk to fit the viewport if it is larger, and its size is recorded in ImgWidth and
 * ImgHeight. Zooming and panning both work through the shared "ImageCompareResources"
 * TransformGroup, whose first child must be a ScaleTransform and second a TranslateTransform. Each
 * zoom or drag then clamps the translation so the scaled image cannot be pushed past the viewport
 * edges.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Point = System.Windows.Point;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// Interaction logic for ImageDetailUserControl.xaml
    /// </summary>
    public partial class ImageDetailUserControl : UserControl, IDisposable
    {
        public string Path { get; set; }
        /// <summary>
        /// Set by left-button down and cleared on button up, so dragging only pans while the button
        /// is held over the image.
        /// </summary>
        bool isMouseLeftButtonDown;
        /// <summary>
        /// Anchor for the next drag step, in MasterImage coordinates; it is only advanced after a
        /// move is applied.
        /// </summary>
        Point previousMousePoint;
        /// <summary>
        /// Viewport size used for fitting and clamping, taken from this control's actual size on
        /// load and on width changes.
        /// </summary>
        double Width_Content;
        double Height_Content;

        /// <summary>
        /// Start at 1, below the 5-unit minimum checked by ZoomImage and DoImageMove, so zoom and
        /// pan are ignored until an image has loaded.
        /// </summary>
        double ImgWidth = 1;
        double ImgHeight = 1;
        /// <summary>
        /// Fit ratio from InitImgSource (at most 1); ZoomImage uses it as the smallest scale
        /// allowed and DoImageMove as the scale at or below which panning is off.
        /// </summary>
        double ImgScale = 1;
        public ImageDetailUserControl()
        {
            InitializeComponent();
            // Resets the shared transforms to identity before any image is shown.
            InitMatrix();
            // Width changes on ImageComparePanel are watched through a property descriptor, since
            // ActualWidth has no changed event of its own.
            var dpd = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualWidthProperty, typeof(Grid));
            if (dpd != null)
            {
                dpd.AddValueChanged(ImageComparePanel, ActualWidth_ValueChanged);
            }

            Loaded += ViewLoaded;
        }

        /// <summary>
        /// 设置图片
        /// </summary>
        /// <param name="_path"></param>
        public void SetImage(string _path)
        {
            // A null or empty path is ignored and the previous Path is kept.
            if (string.IsNullOrEmpty(_path))
            {
                return;
            }
            Path = _path;
        }
        public void ViewLoaded(object sender, RoutedEventArgs e)
        {
            Width_Content = ActualWidth;
            Height_Content = ActualHeight;

            // Path must hold an absolute URI by the time the control loads.
            var _image = new BitmapImage(new Uri(Path, UriKind.Absolute));
            MasterImage.Source = _image;
            _image.DownloadCompleted += DownloadCompleted;
            _image.DownloadFailed += DownloadFailed;
            // When the bitmap is not downloading (for example a local file), DownloadCompleted
            // will not be raised, so it is called directly here to run the sizing step once.
            if (!_image.IsDownloading)
            {
                DownloadCompleted(_image, EventArgs.Empty);
            }
        }
        private void DownloadFailed(object sender, ExceptionEventArgs e)
        {

        }
        public void DownloadCompleted(object sender, EventArgs e)
        {
            // Width and Height of a BitmapSource are in device-independent units, so the fit below
            // is in the same units as ActualWidth and ActualHeight.
            ImgWidth = MasterImage.Source.Width;
            ImgHeight = MasterImage.Source.Height;

            InitImgSource();
        }

        private void ActualWidth_ValueChanged(object a_sender, EventArgs a_e)
        {
            // Reads this control's size rather than the panel's; the stored fit scale is not
            // recomputed here.
            Width_Content = ActualWidth;
            Height_Content = ActualHeight;
        }



        private void InitMatrix()
        {
            // The resource is shared with the zoom and pan code, and the order of children (scale,
            // then translate) is relied on everywhere.
            var group = ImageComparePanel.FindResource("ImageCompareResources") as TransformGroup;
            var scaleTransform = group.Children[0] as ScaleTransform;
            var translateTransform= group.Children[1] as TranslateTransform;
            scaleTransform.ScaleX = 1.0;
            scaleTransform.ScaleY = 1.0;

            translateTransform.X = 0;
            translateTransform.Y = 0;
        }

        void InitImgSource()
        {
            var group = ImageComparePanel.FindResource("ImageCompareResources") as TransformGroup;
            var scaleTransform = group.Children[0] as ScaleTransform;
            //计算scale适应屏幕
            var xscale = 1.0;
            // Each axis ratio is capped at 1, so an image smaller than the viewport is never
            // enlarged.
            if (ImgWidth > Width_Content)
            {
                xscale = Width_Content / ImgWidth;
            }
            var yscale = 1.0;
            if (ImgHeight > Height_Content)
            {
                yscale = Height_Content / ImgHeight;
            }
            // The smaller ratio keeps both sides inside the viewport, e.g. a 2000x1000 image in
            // 800x600 gives 0.4 and 0.6, so ImgScale is 0.4.
            ImgScale = Math.Min(xscale, yscale);
            if (ImgScale < 1)
            {
                // A shrunk image is resampled into a new bitmap instead of being scaled by the
                // transform; ImgWidth and ImgHeight then hold the reduced size.
                scaleBitmap(ImgScale);
            }

            //设置缩放中心为图片的中心
            var centerPoint = new Point(ImgWidth / 2, ImgHeight / 2);
            scaleTransform.CenterX = centerPoint.X;
            scaleTransform.CenterY = centerPoint.Y;
        }
        void scaleBitmap(double scale)
        {
            // The target size comes from the ImgScale field and is truncated to whole pixels, e.g.
            // 2000 x 0.4 = 800.
            int ZoomedImageWidth = (int)(ImgWidth * ImgScale);
            int ZoomedImageHeight = (int)(ImgHeight * ImgScale);
            // The WPF source is converted to a GDI+ bitmap, drawn into the smaller bitmap with
            // source and destination rectangles, and then turned back into a WPF source through an
            // HBITMAP.
            Bitmap result = new Bitmap(ZoomedImageWidth, ZoomedImageHeight);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.DrawImage(BitmapImage2Bitmap(MasterImage.Source as BitmapSource),
                    new System.Drawing.Rectangle(0, 0, ZoomedImageWidth, ZoomedImageHeight),
                    new System.Drawing.Rectangle(0, 0, (int)ImgWidth, (int)ImgHeight), GraphicsUnit.Pixel);
            }
            IntPtr hBitmap = result.GetHbitmap();
            MasterImage.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            // GetHbitmap creates a GDI handle that must be released with DeleteObject once the WPF
            // source has been built from it.
            DeleteObject(hBitmap);
            ImgWidth = result.Width;
            ImgHeight = result.Height;
            result.Dispose();
        }

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        System.Drawing.Bitmap BitmapImage2Bitmap(BitmapSource bitmapImage)
        {
            // The source is encoded as BMP into memory and read back by GDI+.
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream);

                // The copy lets the returned bitmap outlive the memory stream, which GDI+
                // otherwise needs kept open for as long as the bitmap is used.
                return new System.Drawing.Bitmap(bitmap);
            }
        }

        private void ZoomImage(TransformGroup group, double scale)
        {
            if (ImgWidth <5 || ImgHeight<5)
            {
                return;
            }
            var scaleTransform = group.Children[0] as ScaleTransform;
            // The wheel step is added to the current scale; results below the fit scale or above 4
            // are rejected and the scale is left as it was.
            var newScale = scaleTransform.ScaleX + scale;
            //缩小小于原图尺寸 返回
            if (newScale < ImgScale)
            {
                return;
            }
            //放大大于4 返回
            if (newScale > 4)
            {
                return;
            }


            var translateTransform = group.Children[1] as TranslateTransform;
            var translx = translateTransform.X;
            var transly = translateTransform.Y;
            // The translation is zeroed while the scale center is derived, so the center reflects
            // only the scale part of the group and not the pan offset.
            translateTransform.X = 0;
            translateTransform.Y = 0;

            var matrix = group.Value;
            // The image center is mapped through the current group value and becomes the new scale
            // center.
            var currentCenterPoint = matrix.Transform(new Point(ImgWidth / 2, ImgHeight / 2));
            scaleTransform.CenterX = currentCenterPoint.X;
            scaleTransform.CenterY = currentCenterPoint.Y;
            scaleTransform.ScaleX = newScale;
            scaleTransform.ScaleY = newScale;

            Console.WriteLine("CenterX:" + scaleTransform.CenterX.ToString());
            Console.WriteLine("CenterY:" + scaleTransform.CenterY.ToString());

            // The saved pan offset is put back, then clamped to the new scaled size.
            translateTransform.X = translx;
            translateTransform.Y = transly;

            //判断移动后是否有空白
            HandleTranlate(group);
        }
        Rect getMatrixRectF(TransformGroup group)
        {
            // Bounds of the image rectangle after the whole transform group, in viewport
            // coordinates.
            var rect = new Rect(0, 0, ImgWidth, ImgHeight);
            var transformedRect = group.TransformBounds(rect);
            return transformedRect;
        }
        //判断缩放后 图片是否超过imageview的范围 超过就边界值最值 并且缩放后水平或垂直的位置不能超过当前的imageview 将其居中
        void checkBorderAndCenterWhenScale(TransformGroup group)
        {
            Rect rect = getMatrixRectF(group);

            var deltaX = 0.0;
            var deltaY = 0.0;

            var viewWidth = Width_Content;
            var viewHeight = Height_Content;
            // When the image is at least as wide as the viewport, an edge that has moved inside
            // the viewport is snapped back to that side.
            if (rect.Width >= viewWidth)
            {
                if (rect.Left > 0)
                {
                    deltaX = -rect.Left;
                }
                if (rect.Right < viewWidth)
                {
                    deltaX = viewWidth - rect.Right;
                }
            }
            if (rect.Height >= viewHeight)
            {
                if (rect.Top > 0)
                {
                    deltaY = -rect.Top;
                }
                if (rect.Bottom < viewHeight)
                {
                    deltaY = viewHeight - rect.Bottom;
                }
            }

            //如果宽度或高度小于控件的宽高 让其居中显示
            if (rect.Width < viewWidth)
            {
                // A narrower image is centered instead, e.g. view 800 with a 600-wide rect from 50
                // to 650 gives 400 - 650 + 300 = 50.
                deltaX = viewWidth / 2f - rect.Right + rect.Width / 2f;
            }

            if (rect.Height < viewHeight)
            {
                deltaY = viewHeight / 2f - rect.Bottom + rect.Height / 2f;
            }

            // The deltas are written as the translation itself, not added to it.
            var translateTransform = group.Children[1] as TranslateTransform;
            translateTransform.X = deltaX;
            translateTransform.Y = deltaY;
        }
        /// <summary>
        /// 移动图像
        /// </summary>
        /// <param name="position"></param>
        private void DoImageMove(Point position)
        {
            if (ImgWidth < 5 || ImgHeight < 5)
            {
                return;
            }
            var group = ImageComparePanel.FindResource("ImageCompareResources") as TransformGroup;
            var scaleTransform = group.Children[0] as ScaleTransform;
            var currentScale = scaleTransform.ScaleX;
            //按原图尺寸显示的话不用移动
            if (currentScale <= ImgScale)
            {
                return;
            }
            var translateTransform = group.Children[1] as TranslateTransform;

            // The mouse offset since the last point is added to the current translation before
            // clamping.
            var deltaX = position.X - previousMousePoint.X;
            var deltaY = position.Y - previousMousePoint.Y;
            deltaX = translateTransform.X + deltaX;
            deltaY = translateTransform.Y + deltaY;
            var realWidthImg = ImgWidth * scaleTransform.ScaleX;
            var realHeightImg = ImgHeight * scaleTransform.ScaleY;
            // Half of the overflow is the pan limit each way, e.g. a 500-wide image at scale 2 in
            // an 800 viewport gives -(800 - 1000) / 2 = 100, so X stays within -100..100.
            var maxTranslateX = -(Width_Content - realWidthImg) / 2;
            var maxTranslateY = -(Height_Content - realHeightImg) / 2;

            //水平移动边界
            if (maxTranslateX <= 0)
            {
                deltaX = 0;
            }
            else if (deltaX > 0)
            {
                if (deltaX > maxTranslateX)
                {
                    deltaX = maxTranslateX;
                }
            }

            else if (deltaX < 0)
            {
                if (deltaX < -maxTranslateX)
                {
                    deltaX = -maxTranslateX;
                }
            }

            {
                translateTransform.X = deltaX;
            }

            // The vertical axis is clamped by the same rule as the horizontal one.
            if (maxTranslateY <= 0)
            {
                deltaY = 0;
            }
            else if (deltaY > 0)
            {
                if (deltaY > maxTranslateY)
                {
                    deltaY = maxTranslateY;
                }
            }
            else if (deltaY < 0)
            {
                if (deltaY < -maxTranslateY)
                {
                    deltaY = -maxTranslateY;
                }
            }
            {
                translateTransform.Y = deltaY;
            }
            Console.WriteLine("tranX:" + deltaX.ToString());
            Console.WriteLine("tranY:" + deltaY.ToString());
            // Updated only when a move is applied; the early returns above leave the anchor where
            // it was.
            previousMousePoint = position;
        }

        /// <summary>
        /// 判断处理是否移除控件
        /// </summary>
        /// <param name="group"></param>
        private void HandleTranlate(TransformGroup group)
        {
            // Clamps the current translation to half of the overflow on each axis, the same rule
            // DoImageMove uses, so a zoom out cannot leave the image shifted past its limits.
            var scaleTransform = group.Children[0] as ScaleTransform;
            var translateTransform = group.Children[1] as TranslateTransform;

            var tranX = translateTransform.X;
            var tranY = translateTransform.Y;
            var realWidthImg = ImgWidth * scaleTransform.ScaleX;
            var realHeightImg = ImgHeight * scaleTransform.ScaleY;

            var maxTranslateX = -(Width_Content - realWidthImg) / 2;
            var maxTranslateY = -(Height_Content - realHeightImg) / 2;

            //水平移动边界
            if (maxTranslateX <= 0)
            {
                tranX = 0;
            }
            else if (tranX > 0)
            {
                if (tranX > maxTranslateX)
                {
                    tranX = maxTranslateX;
                }
            }

            else if (tranX < 0)
            {
                if (tranX < -maxTranslateX)
                {
                    tranX = -maxTranslateX;
                }
            }

            if (maxTranslateY <= 0)
            {
                tranY = 0;
            }
            else if (tranY > 0)
            {
                if (tranY > maxTranslateY)
                {
                    tranY = maxTranslateY;
                }
            }
            else if (tranY < 0)
            {
                if (tranY < -maxTranslateY)
                {
                    tranY = -maxTranslateY;
                }
            }

            translateTransform.X = tranX;
            translateTransform.Y = tranY;
        }

        private void ContentControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capturing the mouse keeps move and button-up events coming while the pointer leaves
            // the image during a drag.
            MasterImage.CaptureMouse();
            isMouseLeftButtonDown = true;
            previousMousePoint = e.GetPosition(MasterImage);
        }

        private void ContentControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MasterImage.ReleaseMouseCapture();
            isMouseLeftButtonDown = false;
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContentControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Both the flag and the live button state are checked, so a button released outside
            // the control does not keep panning.
            if (isMouseLeftButtonDown && e.LeftButton == MouseButtonState.Pressed)
            {
                DoImageMove(e.GetPosition(MasterImage));
            }
        }
        private void ContentControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var group = ImageComparePanel.FindResource("ImageCompareResources") as TransformGroup;
            // A standard wheel notch of 120 gives a scale step of 0.12; negative deltas zoom out.
            var scaleCount = e.Delta* 0.001;
            ZoomImage(group, scaleCount);
        }

        public void Dispose()
        {
            // Freezes the source when possible and then detaches it from the image; the transforms
            // and the event subscriptions are left in place.
            if (this.MasterImage.Source != null)
            {
                // The source is frozen, when it can be, before it is detached from the image.
                if (this.MasterImage.Source.CanFreeze)
                {
                    this.MasterImage.Source.Freeze();
                }
                this.MasterImage.Source = null;
            }
        }
    }
}
