/*
 * Lets the user pick an image file, shows it in a 300-unit square view, pans it by left-button
 * drag and zooms it with the wheel. It then copies the part under the square into a new 300x300
 * bitmap and hands it to ClipDelegate. All view state lives in one shared TransformGroup resource,
 * "ImageCompareResources" on ImageComparePanel; child 0 is the scale and child 1 the translation,
 * and every handler looks it up and edits those two objects. SetImage resets the transforms and
 * derives ImgScale and the pan bounds minX..maxY. HandleTranlate clamps the translation to those
 * bounds after each drag or zoom, and EnterClip_Click reads the same fields back to map the square
 * to source pixels.
 */
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using Bitmap = System.Drawing.Bitmap;
using Graphics = System.Drawing.Graphics;
using Rectangle = System.Drawing.Rectangle;
using GraphicsUnit = System.Drawing.GraphicsUnit;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace RalteTec.WpfForm.UserControls
{
	/// <summary>
	/// KDImgClip.xaml 的交互逻辑
	/// </summary>
	public partial class KDImgClip : Window
	{
		public delegate void ClipReturnHandle(System.Drawing.Bitmap image);
		/// <summary>
		/// Raised only from EnterClip_Click with the cropped 300x300 bitmap, and only when every
		/// step of the copy before it succeeded.
		/// </summary>
		public event ClipReturnHandle ClipDelegate;
		/// <summary>
		/// Cursor saved on left-button down and put back on left-button up.
		/// </summary>
		private Cursor oldCursor = null;
		public KDImgClip()
		{
			InitializeComponent();
			TitleBar.SetBackEnable(false);
			TitleBar.SetTitle((string)FindResource("clip_title"));
			// Menu ids 1 and 0 are matched in RightOptionsMenuClick: 1 toggles minimized and
			// normal, 0 closes the window.
			TitleBar.AddOptionsMenu(1, new Uri("/Images/TopToolBar/min.svg", UriKind.Relative));
			TitleBar.AddOptionsMenu(0, new Uri("/Images/TopToolBar/close.svg", UriKind.Relative));
			TitleBar.RightOptionsMenuClick += RightOptionsMenuClick;
		}
		/// <summary>
		/// 还原并初始化矩阵
		/// </summary>
		private void InitMatrix()
		{
			// Resets scale to 1 and translation to 0, so InitImgSource's inverse mapping of the
			// view center starts from zero translation.
			var scaleTransform = ImageComparePanel.FindResource("ImageCompareResources") as TransformGroup;
			var scale = scaleTransform.Children[0] as ScaleTransform;
			var translate = scaleTransform.Children[1] as TranslateTransform;
			scale.ScaleX = 1.0;
			scale.ScaleY = 1.0;

			translate.X = 0;
			translate.Y = 0;
		}
		private double ImgWidth = 0;
		private double ImgHeight = 0;
		/// <summary>
		/// Long-to-short side ratio set by InitImgSource; it is both the starting zoom and the
		/// smallest zoom ZoomImage accepts.
		/// </summary>
		private double ImgScale = 1.0;
		/// <summary>
		/// Pan bounds in view units, set by InitImgSource and read by HandleTranlate and
		/// EnterClip_Click; minX and minY are the largest translation allowed on each axis.
		/// </summary>
		private double minX = 0;
		private double minY = 0;
		private double maxX = 0;
		private double maxY = 0;
		private string FilePath = null;
		/// <summary>
		/// 设置截取图片
		/// </summary>
		/// <param name="filePath"></param>
		public void SetImage(string filePath)
		{
			// A null path is stored and the call returns, leaving the shown image and the
			// transforms as they were.
			FilePath = filePath;
			if (filePath == null)
                return;

            InitMatrix();

            // new Uri needs an absolute path here, as the file dialog supplies; a relative string
            // makes the Uri constructor throw.
            BitmapFrame bf = BitmapFrame.Create(new Uri(filePath), BitmapCreateOptions.None, BitmapCacheOption.Default);
            MasterImage.Source = bf;

            // A second, delay-created frame is used only to read the pixel size that sets the
            // scale and the bounds.
            BitmapFrame dbf = BitmapFrame.Create(new Uri(filePath), BitmapCreateOptions.DelayCreation, BitmapCacheOption.None);
            ImgWidth = dbf.PixelWidth;
            ImgHeight = dbf.PixelHeight;
            InitImgSource();
        }
		/// <summary>
		/// 初始化缩放倍数
		/// </summary>
		private void InitImgSource()
		{
			var scaleTransform = ImageComparePanel.FindResource("ImageCompareResources") as TransformGroup;
			var presenterCenterPoint = new Point(
				150, 150
				);
			var scale = scaleTransform.Children[0] as ScaleTransform;
			var translate = scaleTransform.Children[1] as TranslateTransform;
			Point newPoint;
			// Worked portrait case, 600 wide by 1200 high: ImgScale = 2, pcenter = 4 source pixels
			// per view unit, realW = 150, realWw = 75, so minX = -75 and maxX = 150, and at scale
			// 2 the 150-unit width spans 300.
			if (ImgWidth < ImgHeight)
			{
				ImgScale = ImgHeight / ImgWidth;
				var pcenter = ImgHeight / 300;	//1像素是多少
				var realW = ImgWidth / pcenter;	//实际显示是多大
				var realWw = (300 - realW) / 2;	//移动到中间
				minX = -realWw;
				maxX = realW;
				minY = 0;
				maxY = 300;
			}
			else if (ImgWidth > ImgHeight)
			{
				// Mirrors the portrait branch with the axes swapped: width is the long side, and
				// the vertical bounds get the offset.
				ImgScale = ImgWidth / ImgHeight;
				var pcenter = ImgWidth / 300;	//1像素是多少
				var realH = ImgHeight / pcenter;	//实际显示是多大
				var realHh = (300 - realH) / 2;	//移动到中间 
				minX = 0;
				maxX = 300;
				minY = -realHh;
				maxY = realH;
			}
			else
			{
				// The bounds cover the full 300 square. ImgScale is reset to 1.
				ImgScale = 1.0;
				minX = 0;
				maxX = 300;
				minY = 0;
				maxY = 300;
			}
			// Zoom starts at ImgScale, so the shorter side is stretched by the long-to-short
			// ratio.
			scale.ScaleX = ImgScale;
			scale.ScaleY = ImgScale;
			///set image at the center of ContentControl
			newPoint = scaleTransform.Inverse.Transform(presenterCenterPoint);
			translate.X = newPoint.X - presenterCenterPoint.X;
			translate.Y = newPoint.Y - presenterCenterPoint.Y;
		}
		/// <summary>
		/// 标题右侧按钮
		/// </summary>
		/// <param name="id"></param>
		/// <param name="button"></param>
		/// <param name="e"></param>
		private void RightOptionsMenuClick(int id, GNormalButton button, RoutedEventArgs e)
		{
			if (id == 0)
			{
				Close();
			}
			else if (id == 1)
			{
				WindowState = WindowState.Minimized == WindowState ? WindowState.Normal : WindowState.Minimized;
			}
		}
		private bool isMouseLeftButtonDown = false;
		/// <summary>
		/// Drag state shared by the mouse handlers. previousMousePoint is the last position
		/// relative to the ContentControl sender, so each move adds only the change since the
		/// previous event.
		/// </summary>
		private Point previousMousePoint;
		/// <summary>
		/// 按下鼠标
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ContentControl1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Both a ContentControl and a Path sender are accepted; any other sender is ignored.
			var image = sender as ContentControl;
			var path = sender as System.Windows.Shapes.Path;
			if (image == null && path == null) return;
			oldCursor = Cursor;
			Cursor = Cursors.SizeAll;
			// Capturing the mouse keeps move and button-up events coming to this element after the
			// pointer leaves it, so the drag still ends and the cursor is restored.
			if (image != null)
				image.CaptureMouse();
			else
				path.CaptureMouse();
			isMouseLeftButtonDown = true;
			previousMousePoint = e.GetPosition(image);
		}
		/// <summary>
		/// 松开鼠标
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ContentControl1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			var image = sender as ContentControl;
			var path = sender as System.Windows.Shapes.Path;
			if (image == null && path == null) return;
			this.Cursor = oldCursor;
			if (image != null)
				image.ReleaseMouseCapture();
			else
				path.ReleaseMouseCapture();
			isMouseLeftButtonDown = false;
		}
		/// <summary>
		/// 移动鼠标
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ContentControl1_MouseMove(object sender, MouseEventArgs e)
		{
			var image = sender as ContentControl;
			var path = sender as System.Windows.Shapes.Path;
			if (image == null && path == null)
                return;

            // The flag and the live button state are both checked, so moving without the button
            // held never pans even if the flag stayed set.
            if (isMouseLeftButtonDown && e.LeftButton == MouseButtonState.Pressed)
                DoImageMove(image, e.GetPosition(image));
        }
		/// <summary>
		/// 实际移动图片
		/// </summary>
		/// <param name="image"></param>
		/// <param name="position"></param>
		private void DoImageMove(ContentControl image, Point position)
		{
			//グループ変換取得
			var scaleTransform = ImageComparePanel.FindResource("ImageCompareResources") as TransformGroup;
			//移動値取得
			var translate = scaleTransform.Children[1] as TranslateTransform;
			// Example: previous point (100,100) and new point (110,95) shift the translation by
			// +10 and -5.
			var offsetX = position.X - previousMousePoint.X;
			var offsetY = position.Y - previousMousePoint.Y;
			translate.X += offsetX;
			translate.Y += offsetY;
			Console.WriteLine(translate.X.ToString() + " " + translate.Y.ToString());
			previousMousePoint = position;
			// Clamp after every shift so the image cannot be dragged past its bounds.
			HandleTranlate();
		}
		/// <summary>
		/// 限制移动范围（有局限性）
		/// </summary>
		private void HandleTranlate()
		{
			//グループ変換取得
			var scaleTransform = ImageComparePanel.FindResource("ImageCompareResources") as TransformGroup;
			//拡大縮小値取得
			var scale = scaleTransform.Children[0] as ScaleTransform;
			//移動値取得
			var translate = scaleTransform.Children[1] as TranslateTransform;
			// translate.X is kept between -(maxX*ScaleX - 300 - minX) and minX. For a square image
			// at scale 2 (minX 0, maxX 300), X stays in [-300, 0]; at scale 1 the range is [0, 0]
			// and no pan is possible. The lower check runs second, so it wins if the range is ever
			// inverted.
			if (translate.X > minX)
			{
				translate.X = minX;
			}
			if (translate.X < -(maxX * scale.ScaleX - 300 - minX))
			{
				translate.X = -(maxX * scale.ScaleX - 300 - minX);
			}
			// Y follows the same rule with minY, maxY and ScaleY.
			if (translate.Y > minY)
			{
				translate.Y = minY;
			}
			if (translate.Y < -(maxY * scale.ScaleY - 300 - minY))
			{
				translate.Y = -(maxY * scale.ScaleY - 300 - minY);
			}
		}
		/// <summary>
		/// 滚轮缩放
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ContentControl1_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			var image = sender as ContentControl;
			var path = sender as System.Windows.Shapes.Path;
			if (image == null && path == null)
                return;

            var scaleTransform = ImageComparePanel.FindResource("ImageCompareResources") as TransformGroup;
            var presenterCenterPoint = new Point(
                    150, 150
                    );
            // A standard wheel notch of 120 gives a step of 0.12; negative deltas zoom out.
            var scale = e.Delta * 0.001d;
            ZoomImage(scaleTransform, presenterCenterPoint, scale);
		}
		/// <summary>
		/// 实际缩放
		/// </summary>
		/// <param name="group"></param>
		/// <param name="point"></param>
		/// <param name="scale"></param>
		private void ZoomImage(TransformGroup group, Point point, double scale)
		{
			// newPoint is the untransformed content point currently under the view center.
			var newPoint = group.Inverse.Transform(point);

			var _scale = group.Children[0] as ScaleTransform;
			var scaleValue = _scale.ScaleX + scale;
			// A step that would leave the range from ImgScale to 4 is dropped whole rather than
			// clamped, so the zoom can stop short of either limit.
			if (scaleValue < ImgScale)
				return;
			if (scaleValue > 4)
				return;
			_scale.ScaleX = scaleValue;
			_scale.ScaleY = scaleValue;
			var translate = group.Children[1] as TranslateTransform;
			// The translation is chosen so that newPoint times scale plus translate equals point,
			// keeping the same content under the center. For example, newPoint 100, scale 2 and
			// point 150 give a translation of -50, which is then clamped.
			translate.X = -1 * (newPoint.X * _scale.ScaleX - point.X);
			translate.Y = -1 * (newPoint.Y * _scale.ScaleY - point.Y);
			HandleTranlate();
		}
		/// <summary>
		/// 选择图片点击事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ChooseFile_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			string desPath = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
			dialog.InitialDirectory = desPath + @"\";
			dialog.Multiselect = false;   //该值确定是否可以选择多个文件
			dialog.Title = (string)FindResource("openFileDialogTitle");//请选择文件
			dialog.Filter = (string)FindResource("us_select_head_img_filter");
			dialog.RestoreDirectory = true;
			dialog.FilterIndex = 1;
			dialog.FileName = string.Empty;//初始化打开文件名称
			dialog.DefaultExt = "jpg";//显示文件的类型
			// Only an OK result loads the file; the dialog is disposed on both branches.
			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				//获取文件名
				string path = System.IO.Path.GetFileName(dialog.FileName);
				string filePath = dialog.FileName;
				SetImage(filePath);
				dialog.Dispose();
			}
            else
            {
                dialog.Dispose();
                return;
            }
        }
		/// <summary>
		/// 裁剪确定按钮
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EnterClip_Click(object sender, RoutedEventArgs e)
		{
			///当前图片为正方形，计算该直接
			///当前图片已经变大，但实际是没有的，需要计算出方块对应的图片区域
			double px = 0;
			// px,py is the top-left and ax,ay the size of the crop square in view units; ax,ay
			// also set the size of the output bitmap.
			double py = 0;
			double ax = 300;
			double ay = 300;
			var scaleTransform = ImageComparePanel.FindResource("ImageCompareResources") as TransformGroup;
			//移动值取得
			var translate = scaleTransform.Children[1] as TranslateTransform;
			var scale = scaleTransform.Children[0] as ScaleTransform;
			///图片的移动量
			double onx = translate.X - minX;
			// Translation measured from its bound minX/minY.
			double ony = translate.Y - minY;
			///图片的缩放量
			double scx = scale.ScaleX;
			double scy = scale.ScaleY;
			///获取当前图片控件大小
			double xx = MasterImage.ActualWidth;
			///计算当前图片比率
			double rate = ImgWidth / xx;

			// rate (ImgWidth / MasterImage.ActualWidth) turns layout units into source pixels.
			// Example: a 600x600 source laid out 300 wide gives rate 2; at scale 2 with
			// translation -100, nx = (0 + 50) * 2 = 100 and nw = 300 / 2 * 2 = 300, so source
			// rectangle (100,100,300,300) is drawn.
			double nx = (px - onx / scx) * rate;
			double ny = (py - ony / scy) * rate;
			double nw = ax / scx * rate;
			double nh = ay / scy * rate;
			try
			{
				// The WPF frame goes through a BMP-encoded GDI+ bitmap and then an HBITMAP to get
				// a System.Drawing image.
				var bm = BitmapImage2Bitmap((BitmapFrame)MasterImage.Source);
				System.Drawing.Image image = System.Drawing.Image.FromHbitmap(bm.GetHbitmap());
				Bitmap map = new Bitmap((int)ax, (int)ay);
				Graphics gra = Graphics.FromImage(map);
				Rectangle R = new Rectangle(0, 0, (int)ax, (int)ay);
				Rectangle R1 = new Rectangle((int)nx, (int)ny, (int)nw, (int)nh);
				// Draws source rectangle R1, scaled, into the whole 300x300 target R.
				gra.DrawImage(image, R, R1, GraphicsUnit.Pixel);
				ClipDelegate?.Invoke(map);
			}
			catch (Exception)
			{
			}
			// Runs whether or not the copy worked; any exception, including one thrown by a
			// ClipDelegate subscriber, is swallowed above.
			Close();
		}
		/// <summary>
		/// Encodes the frame as BMP into memory and decodes it as a GDI+ Bitmap. The copy made at
		/// return is needed because a GDI+ Bitmap built from a stream needs that stream kept open,
		/// and this one is disposed when the using block ends.
		/// </summary>
		private Bitmap BitmapImage2Bitmap(BitmapFrame bitmapImage)
		{
			using (MemoryStream outStream = new MemoryStream())
			{
				BitmapEncoder enc = new BmpBitmapEncoder();
				enc.Frames.Add(BitmapFrame.Create(bitmapImage));
				enc.Save(outStream);
				Bitmap bitmap = new Bitmap(outStream);

				return new Bitmap(bitmap);
			}
		}

		private void TitleBar_MouseMove(object sender, MouseEventArgs e)
		{
			// Holding the left button on the title bar drags the whole window.
			if (e.LeftButton == MouseButtonState.Pressed)
				DragMove();
		}
	}
}
