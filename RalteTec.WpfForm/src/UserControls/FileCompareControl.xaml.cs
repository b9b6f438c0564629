/*
 * A WPF user control that shows two files side by side for comparison. It exposes a shared
 * FileName and, for each file, dependency properties for id, image, extension, modify time, size,
 * folder name and checked state, so XAML can bind to them. Setting File1Checked or File2Checked
 * runs a static change callback that copies the new value into the matching child item's
 * IsChecked. The two private click handlers at the end pass an image-click message on unchanged
 * through the public Image1Clicked and Image2Clicked events.
 */
using System;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// FileCompareControl.xaml 的交互逻辑
    /// </summary>
    public partial class FileCompareControl : UserControl
    {
        #region 依赖属性

        #region 公共属性

        #region FileName

        /// <summary>
        /// The default is an empty string. The CLR wrapper below only calls GetValue and SetValue,
        /// and bindings bypass it. Any reaction to a change must therefore go in a metadata
        /// callback, as the Checked properties do.
        /// </summary>
        public readonly static DependencyProperty FileNameProperty = DependencyProperty.RegisterAttached("FileName", typeof(string), typeof(FileCompareControl), new UIPropertyMetadata(""));

        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }
        #endregion

        #region 第一个文件

        #region 文件Id

        public readonly static DependencyProperty File1IdProperty = DependencyProperty.RegisterAttached("File1Id", typeof(string), typeof(FileCompareControl), new UIPropertyMetadata(""));

        public string File1Id
        {
            get { return (string)GetValue(File1IdProperty); }
            set { SetValue(File1IdProperty, value); }
        }
        #endregion

        #region 文件图片
        /// <summary>
        /// The registered name is File1Image, and that is the name bindings use, not the field
        /// name. The default BitmapImage is created once, when the static field initializes, and is
        /// shared as the default by every instance of the control.
        /// </summary>
        public readonly static DependencyProperty File1ImageBase64StringProperty = DependencyProperty.RegisterAttached("File1Image", typeof(BitmapImage), typeof(FileCompareControl), new UIPropertyMetadata(new BitmapImage()));

        public BitmapImage File1Image
        {
            get { return (BitmapImage)GetValue(File1ImageBase64StringProperty); }
            set { SetValue(File1ImageBase64StringProperty, value); }
        }
        #endregion

        #region File1后缀名
        /// <summary>
        /// Unlike File2Extension, the default here is a non-empty string, so an unset
        /// File1Extension does not read as empty.
        /// </summary>
        public readonly static DependencyProperty File1ExtensionProperty = DependencyProperty.RegisterAttached("File1Extension", typeof(string), typeof(FileCompareControl), new UIPropertyMetadata("king"));

        public string File1Extension
        {
            get { return (string)GetValue(File1ExtensionProperty); }
            set { SetValue(File1ExtensionProperty, value); }
        }
        #endregion

        #region 文件1修改时间
        /// <summary>
        /// Reads as DateTime.MinValue until a value is set.
        /// </summary>
        public readonly static DependencyProperty File1ModifyTimeProperty = DependencyProperty.RegisterAttached("File1ModifyTime", typeof(DateTime), typeof(FileCompareControl), new UIPropertyMetadata(DateTime.MinValue));

        public DateTime File1ModifyTime
        {
            get { return (DateTime)GetValue(File1ModifyTimeProperty); }
            set { SetValue(File1ModifyTimeProperty, value); }
        }
        #endregion

        #region 文件1的大小
        /// <summary>
        /// The default must be the literal 0.0. WPF requires the default value to match the
        /// registered double type, and an int 0 would make registration throw.
        /// </summary>
        public readonly static DependencyProperty File1SizeProperty = DependencyProperty.RegisterAttached("File1Size", typeof(double), typeof(FileCompareControl), new UIPropertyMetadata(0.0));

        public double File1Size
        {
            get { return (double)GetValue(File1SizeProperty); }
            set { SetValue(File1SizeProperty, value); }
        }
        #endregion

        #region 文件1所在的文件夹名称
        public readonly static DependencyProperty File1WorkFolderNameProperty = DependencyProperty.RegisterAttached("File1WorkFolderName", typeof(string), typeof(FileCompareControl), new UIPropertyMetadata(""));

        public string File1WorkFolderName
        {
            get { return (string)GetValue(File1WorkFolderNameProperty); }
            set { SetValue(File1WorkFolderNameProperty, value); }
        }
        #endregion

        #region File1是否选中
        /// <summary>
        /// WPF calls File1CheckedChanged only when the effective value changes. Because the default
        /// is false, the child's IsChecked keeps its own XAML value until File1Checked first
        /// becomes true.
        /// </summary>
        public readonly static DependencyProperty File1CheckedProperty = DependencyProperty.RegisterAttached("File1Checked", typeof(bool), typeof(FileCompareControl), new UIPropertyMetadata(false, File1CheckedChanged));

        public bool File1Checked
        {
            get { return (bool)GetValue(File1CheckedProperty); }
            set { SetValue(File1CheckedProperty, value); }
        }

        /// <summary>
        /// Casts the sender to FileCompareControl, so the value is expected to be set on this
        /// control. The new value is unboxed from e.NewValue and passed to the instance method.
        /// </summary>
        private static void File1CheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var target = (FileCompareControl)obj;
            target.ChangeFile1CheckStatus((bool)e.NewValue);
        }

        /// <summary>
        /// The sync is one way only, from this property into file1Item.IsChecked. Nothing shown
        /// copies the child's state back into File1Checked.
        /// </summary>
        private void ChangeFile1CheckStatus(bool newValue)
        {
            file1Item.IsChecked = newValue;
        }
        #endregion
        #endregion

        #region 第二个文件
        #region 文件Id

        /// <summary>
        /// The second file's properties mirror the first file's, with the same defaults except
        /// File2Extension.
        /// </summary>
        public readonly static DependencyProperty File2IdProperty = DependencyProperty.RegisterAttached("File2Id", typeof(string), typeof(FileCompareControl), new UIPropertyMetadata(""));

        public string File2Id
        {
            get { return (string)GetValue(File2IdProperty); }
            set { SetValue(File2IdProperty, value); }
        }
        #endregion

        #region 文件图片
        /// <summary>
        /// Registered as File2Image. Like File1Image, it has one shared default BitmapImage.
        /// </summary>
        public readonly static DependencyProperty File2ImageBase64StringProperty = DependencyProperty.RegisterAttached("File2Image", typeof(BitmapImage), typeof(FileCompareControl), new UIPropertyMetadata(new BitmapImage()));

        public BitmapImage File2Image
        {
            get { return (BitmapImage)GetValue(File2ImageBase64StringProperty); }
            set { SetValue(File2ImageBase64StringProperty, value); }
        }
        #endregion

        #region File2后缀名
        public readonly static DependencyProperty File2ExtensionProperty = DependencyProperty.RegisterAttached("File2Extension", typeof(string), typeof(FileCompareControl), new UIPropertyMetadata(""));

        public string File2Extension
        {
            get { return (string)GetValue(File2ExtensionProperty); }
            set { SetValue(File2ExtensionProperty, value); }
        }
        #endregion

        #region 文件2修改时间
        /// <summary>
        /// Reads as DateTime.MinValue until a value is set.
        /// </summary>
        public readonly static DependencyProperty File2ModifyTimeProperty = DependencyProperty.RegisterAttached("File2ModifyTime", typeof(DateTime), typeof(FileCompareControl), new UIPropertyMetadata(DateTime.MinValue));

        public DateTime File2ModifyTime
        {
            get { return (DateTime)GetValue(File2ModifyTimeProperty); }
            set { SetValue(File2ModifyTimeProperty, value); }
        }
        #endregion

        #region 文件2的大小
        /// <summary>
        /// A double literal is needed here for the same type-matching reason as File1Size.
        /// </summary>
        public readonly static DependencyProperty File2SizeProperty = DependencyProperty.RegisterAttached("File2Size", typeof(double), typeof(FileCompareControl), new UIPropertyMetadata(0.0));

        public double File2Size
        {
            get { return (double)GetValue(File2SizeProperty); }
            set { SetValue(File2SizeProperty, value); }
        }
        #endregion

        #region 文件2所在的文件夹名称
        public readonly static DependencyProperty File2WorkFolderNameProperty = DependencyProperty.RegisterAttached("File2WorkFolderName", typeof(string), typeof(FileCompareControl), new UIPropertyMetadata(""));

        public string File2WorkFolderName
        {
            get { return (string)GetValue(File2WorkFolderNameProperty); }
            set { SetValue(File2WorkFolderNameProperty, value); }
        }
        #endregion

        #region File2是否选中
        /// <summary>
        /// As with File1Checked, the callback runs only on an actual change from the default false.
        /// </summary>
        public readonly static DependencyProperty File2CheckedProperty = DependencyProperty.RegisterAttached("File2Checked", typeof(bool), typeof(FileCompareControl), new UIPropertyMetadata(false, File2CheckedChanged));

        public bool File2Checked
        {
            get { return (bool)GetValue(File2CheckedProperty); }
            set { SetValue(File2CheckedProperty, value); }
        }

        /// <summary>
        /// Same cast and unboxing as File1CheckedChanged, but aimed at the second child item.
        /// </summary>
        private static void File2CheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var target = (FileCompareControl)obj;
            target.ChangeFile2CheckStatus((bool)e.NewValue);
        }

        /// <summary>
        /// This is one-way sync into file2Item.IsChecked. The child's own changes are not copied
        /// back.
        /// </summary>
        private void ChangeFile2CheckStatus(bool newValue)
        {
            file2Item.IsChecked = newValue;
        }
        #endregion

        #endregion


        #endregion

        #endregion


        #region 事件

        /// <summary>
        /// Raised with the message object from the first item's image click. Handlers receive
        /// exactly the object the child sent.
        /// </summary>
        public event OperateMessageSenderHandler Image1Clicked; //图片一被单击时触发

        public event OperateMessageSenderHandler Image2Clicked; //图片二被单击时触发

        #endregion

        #region 构造方法

        /// <summary>
        /// InitializeComponent builds file1Item and file2Item from the XAML. The checked callbacks
        /// dereference these, so they must exist before any change to File1Checked or File2Checked
        /// arrives.
        /// </summary>
        public FileCompareControl()
        {
            InitializeComponent();
        }
        #endregion

        #region 事件
        /// <summary>
        /// 对比一的图片被单击
        /// </summary>
        /// <param name="message">被单击时候发送的消息</param>
        private void File1Item_ImageClicked(object message)
        {
            // The null-conditional invoke means a click with no subscribers is dropped without
            // error. The message is forwarded as is, with no copy or conversion.
            Image1Clicked?.Invoke(message);
        }

        /// <summary>
        /// 对比二的图片被单击
        /// </summary>
        /// <param name="message">被单击时候发送的消息</param>
        private void File2Item_ImageClicked(object message)
        {
            // Same forwarding as for the first image. A click on the second image goes only to
            // Image2Clicked subscribers.
            Image2Clicked?.Invoke(message);
        }
        #endregion
    }
}
