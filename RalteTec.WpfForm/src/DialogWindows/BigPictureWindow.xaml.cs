/*
 * Single shared window that displays an image held as bytes. InitBigPictureWindow returns the
 * existing window or creates one under a lock. Closing clears the shared reference so the next
 * call builds a new window. The image comes from ImageByte when the window loads, or from
 * SetImage(byte[]) called directly.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// BigPictureWindow.xaml 的交互逻辑
    /// </summary>
    public partial class BigPictureWindow : Window
    {
        public byte[] ImageByte { get; set; }

        /// <summary>
        /// The lock with a second null check keeps two threads from both creating a window when
        /// none exists.
        /// </summary>
        private static object lockObj = new object();
        private static BigPictureWindow picWindow = null;

        #region 构造函数
        /// <summary>
        /// 私有无参构造函数
        /// </summary>
        private BigPictureWindow()
        {
            InitializeComponent();
            this.Loaded += BigPictureWindow_Loaded;
        }
        private BigPictureWindow(byte[] imageByte) : this()
        {
            ImageByte = imageByte;
        }
        #endregion

        #region 公共静态方法
        public static BigPictureWindow InitBigPictureWindow()
        {
            if (picWindow == null)
            {
                lock (lockObj)
                {
                    if (picWindow == null)
                    {
                        picWindow = new BigPictureWindow();
                    }
                }
            }
            return picWindow;
        }
        #endregion
        private void BigPictureWindow_Loaded(object sender, RoutedEventArgs e)
        {
            SetImage();
        }

        /// <summary>
        /// 设置图片
        /// </summary>
        public void SetImage()
        {
            if (ImageByte != null)
            {
                SetImage(ImageByte);
            }
            else
            {
                imgBigPicture.Source = null;
            }
        }
        /// <summary>
        ///  设置图片
        /// </summary>
        public void SetImage(byte[] imageByte)
        {
            using (MemoryStream memoryStream = new MemoryStream(imageByte))
            {
                BitmapImage image = new BitmapImage();
                memoryStream.Seek(0, SeekOrigin.Begin);
                image.BeginInit();
                // OnLoad makes EndInit read all the data, so the image survives the stream being
                // disposed at the end of the using block; Freeze makes it read-only and usable
                // from other threads.
                image.CacheOption = BitmapCacheOption.OnLoad;//不能缺少
                image.StreamSource = memoryStream;
                image.EndInit();
                image.Freeze();
                imgBigPicture.Source = null;
                imgBigPicture.Source = image;
            }
        }
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // A closed WPF window cannot be shown again, so the reference is cleared and
            // InitBigPictureWindow creates a fresh one.
            picWindow = null;
        }
    }
}
