/*
 * Shows one selectable file entry in a comparison list and raises CheckedChange and ImageClicked
 * to its host. It exposes the file's ID, name, type label, thumbnail bitmap, size, date, origin
 * and checked state as dependency properties. IsChecked and the chbFileChecker check box are kept
 * in step both ways: a property change pushes the value into the check box, and the check box's
 * Checked and Unchecked handlers write IsChecked back and raise CheckedChange. The round trip
 * stops after one pass because WPF skips the change callback when a value is set to what it
 * already is. A change to FileTypeText picks the type label background from
 * FileTypePairColorConfig, falling back to Transparent.
 */
using System;
using System.CodeDom.Compiler;
using System.Web;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RalteTec.Common;
using RalteTec.Model;
using System.Windows.Media.Animation;


namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// FileCompareItem.xaml 的交互逻辑
    /// </summary>
    public partial class FileCompareItem : UserControl
    {
        public static readonly DependencyProperty FileIDProperty =
            DependencyProperty.RegisterAttached("FileID", typeof(string), typeof(FileCompareItem), new UIPropertyMetadata(""));
        
        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.RegisterAttached("FileName", typeof(string), typeof(FileCompareItem), new UIPropertyMetadata(""));

        /// <summary>
        /// The default here is the shared Brushes.Transparent instead of a coloured brush.
        /// </summary>
        public static readonly DependencyProperty ControlBackgroundProperty =
            DependencyProperty.RegisterAttached("ControlBackground", typeof(System.Windows.Media.Brush), typeof(FileCompareItem), new UIPropertyMetadata(Brushes.Transparent));

        /// <summary>
        /// The callback does not run for the default "KING", so FileTypeTextBackground keeps its
        /// default brush until FileTypeText is first set to a different value.
        /// </summary>
        public static readonly DependencyProperty FileTypeTextProperty =
            DependencyProperty.RegisterAttached("FileTypeText", typeof(string), typeof(FileCompareItem), new UIPropertyMetadata("KING", FileTypeTextChanged));

        public static readonly DependencyProperty FileTypeTextBackgroundProperty =
            DependencyProperty.RegisterAttached("FileTypeTextBackground", typeof(Brush), typeof(FileCompareItem), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(67, 127, 163))));

        /// <summary>
        /// Holds a BitmapImage and defaults to null. BtnFileImage_Click does not read this
        /// property; it sends the image element's Source instead.
        /// </summary>
        public static readonly DependencyProperty ThumbNailProperty =
            DependencyProperty.RegisterAttached("ThumbNail", typeof(BitmapImage), typeof(FileCompareItem), new UIPropertyMetadata(null));

        public static readonly DependencyProperty FileSizeProperty =
            DependencyProperty.RegisterAttached("FileSize", typeof(string), typeof(FileCompareItem), new UIPropertyMetadata(""));

        /// <summary>
        /// The date is stored as a DateTime, not as text, and defaults to DateTime.MinValue.
        /// </summary>
        public static readonly DependencyProperty FileDateTimeProperty =
           DependencyProperty.RegisterAttached("FileDateTime", typeof(DateTime), typeof(FileCompareItem), new UIPropertyMetadata(DateTime.MinValue));

        public static readonly DependencyProperty FileFromProperty =
           DependencyProperty.RegisterAttached("FileFrom", typeof(string), typeof(FileCompareItem), new UIPropertyMetadata(""));

        /// <summary>
        /// The callback does not fire for the default false, so ItemCheckedChanged first touches
        /// the check box when IsChecked is set to true.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
          DependencyProperty.RegisterAttached("IsChecked", typeof(bool), typeof(FileCompareItem), new UIPropertyMetadata(false, ItemCheckedChanged));

        //使用ID作为唯一表示
        public string FileID
        {
            get
            {
                return (string)this.GetValue(FileIDProperty);
            }
            set
            {
                this.SetValue(FileIDProperty, value);
            }
        }

        public string FileName
        {
            get
            {
                return (string)this.GetValue(FileNameProperty);
            }
            set
            {
                this.SetValue(FileNameProperty, value);
            }
        }


        public Brush ControlBackground
        {
            get
            {
                return (Brush)this.GetValue(ControlBackgroundProperty);
            }
            set
            {
                this.SetValue(ControlBackgroundProperty, value);
            }
        }

        public string FileTypeText
        {
            get
            {
                return (string)this.GetValue(FileTypeTextProperty);
            }
            set
            {
                this.SetValue(FileTypeTextProperty, value);
            }
        }


        /// <summary>
        /// Upper-cases the new value, or passes null when it is null, before the background lookup.
        /// For example, "docx" arrives as "DOCX".
        /// </summary>
        private static void FileTypeTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((FileCompareItem)obj).ChangeFileTypeTextBackgroundColor(e.NewValue?.ToString().ToUpper());
        }


        public Brush FileTypeTextBackground
        {
            get
            {
                return (Brush)this.GetValue(FileTypeTextBackgroundProperty);
            }
            set
            {
                this.SetValue(FileTypeTextBackgroundProperty, value);
            }
        }

        public BitmapImage ThumbNail
        {
            get
            {
                return (BitmapImage)this.GetValue(ThumbNailProperty);
            }
            set
            {
                this.SetValue(ThumbNailProperty, value);
            }
        }

        public string FileSize
        {
            get
            {
                return (string)this.GetValue(FileSizeProperty);
            }
            set
            {
                this.SetValue(FileSizeProperty, value);
            }
        }

        public DateTime FileDateTime
        {
            get
            {
                return (DateTime)this.GetValue(FileDateTimeProperty);
            }
            set
            {
                this.SetValue(FileDateTimeProperty, value);
            }
        }

        public string FileFrom
        {
            get
            {
                return (string)this.GetValue(FileFromProperty);
            }
            set
            {
                this.SetValue(FileFromProperty, value);
            }
        }

        /// <summary>
        /// The property is registered as bool, so e.NewValue here is always a bool and the unboxing
        /// cast holds.
        /// </summary>
        private static void ItemCheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((FileCompareItem)obj).ChangeCheckStatus((bool)e.NewValue);
        }

        /// <summary>
        /// Trace for IsChecked going from false to true: the check box becomes true and raises
        /// Checked. ChbFileChecker_Checked then sets IsChecked to true, which is already its value,
        /// so this method is not re-entered, and CheckedChange(true) is raised once.
        /// </summary>
        private void ChangeCheckStatus(bool newValue)
        {
            chbFileChecker.IsChecked = newValue;         
        }

        public bool IsChecked
        {
            get
            {
                return (bool)this.GetValue(IsCheckedProperty);
            }
            set
            {
                this.SetValue(IsCheckedProperty, value);
            }
        }

        public FileCompareItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The value coming from FileTypeTextChanged is already upper-case, so this second ToUpper
        /// leaves it unchanged. A null type goes to the Transparent branch.
        /// </summary>
        private void ChangeFileTypeTextBackgroundColor(string newFileType)
        {
           string typeTemp= newFileType?.ToUpper();
            if (typeTemp != null && FileTypePairColorConfig.FileTypeColorPairDic.ContainsKey(typeTemp))
            {
                FileTypeTextBackground = FileTypePairColorConfig.FileTypeColorPairDic[typeTemp];
            }
            else
            {
                FileTypeTextBackground = Brushes.Transparent;
            }
            
        }

        /// <summary>
        /// Raised from both check box handlers, whether the change began with a click or with code
        /// setting IsChecked. The argument is the new checked value.
        /// </summary>
        public event OperateMessageSenderHandler CheckedChange;//通知相应的Check事件

        /// <summary>
        /// The argument is the Source of imgFileThumbnail at the moment of the click.
        /// </summary>
        public event OperateMessageSenderHandler ImageClicked;//通知图片被点击

        /// <summary>
        /// A click whose original source is chbFileChecker does not pass this test, because
        /// CheckBox derives from ToggleButton and not from Button, so the check box is not toggled
        /// a second time here. A click from a Button flips the check box, and that change reaches
        /// IsChecked and CheckedChange through the Checked and Unchecked handlers.
        /// </summary>
        private void BackupFileContent_Click(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is Button)
            {
                // IsChecked on the check box is bool?, and lifted negation keeps null as null, so
                // an indeterminate box stays indeterminate.
                chbFileChecker.IsChecked = !chbFileChecker.IsChecked;
            }
        }

        private void BtnFileImage_Click(object sender, RoutedEventArgs e)
        {
            // The Source is read at click time and may be null when the image shows nothing.
            ImageClicked?.Invoke(imgFileThumbnail.Source);
        }

        private void ChbFileChecker_Checked(object sender, RoutedEventArgs e)
        {
            // IsChecked is updated before listeners run, so a handler of CheckedChange that reads
            // IsChecked sees the new state.
            IsChecked = true;
            CheckedChange?.Invoke(IsChecked);
        }

        private void ChbFileChecker_Unchecked(object sender, RoutedEventArgs e)
        {
            // When the change started in ChangeCheckStatus, IsChecked already equals false, so
            // this write triggers no callback and only the event is raised.
            IsChecked = false;
            CheckedChange?.Invoke(IsChecked);
        }
    }
}
