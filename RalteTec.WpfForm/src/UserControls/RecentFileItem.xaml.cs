using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// The path is the item's FilePath at the moment of the click, and is null if it was never set.
    /// </summary>
    public delegate void RecentFileItemClickedHandler(object sender, string path);

    /// <summary>
    /// What the start page's recent-file tile and row share: the file's type, name, path and date,
    /// and a click that reports the file's path.
    /// </summary>
    public class RecentFileItemBase : UserControl
    {
        /// <summary>
        /// These properties are registered without metadata, so each defaults to null.
        /// </summary>
        public static readonly DependencyProperty FileTypeTextBackgroundProperty =
            DependencyProperty.Register("FileTypeTextBackground", typeof(Brush), typeof(RecentFileItemBase));
        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.Register("FileName", typeof(string), typeof(RecentFileItemBase));
        public static readonly DependencyProperty FilePathProperty =
            DependencyProperty.Register("FilePath", typeof(string), typeof(RecentFileItemBase));
        public static readonly DependencyProperty FileTypeTextProperty =
            DependencyProperty.Register("FileTypeText", typeof(string), typeof(RecentFileItemBase));
        public static readonly DependencyProperty FileDateTimeProperty =
            DependencyProperty.Register("FileDateTime", typeof(string), typeof(RecentFileItemBase));

        public event RecentFileItemClickedHandler ItemClicked;

        public Brush FileTypeTextBackground
        {
            get { return (Brush)GetValue(FileTypeTextBackgroundProperty); }
            set { SetValue(FileTypeTextBackgroundProperty, value); }
        }

        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }

        public string FilePath
        {
            get { return (string)GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }

        public string FileTypeText
        {
            get { return (string)GetValue(FileTypeTextProperty); }
            set { SetValue(FileTypeTextProperty, value); }
        }

        public string FileDateTime
        {
            get { return (string)GetValue(FileDateTimeProperty); }
            set { SetValue(FileDateTimeProperty, value); }
        }

        /// <summary>
        /// Protected so the XAML of the derived tile and row can hook it. It fires on button
        /// release, not on press.
        /// </summary>
        protected void Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ItemClicked?.Invoke(this, FilePath);
        }
    }

    /// <summary>
    /// A tile of the start page's recent files (thumbnail, type, name, date).
    /// </summary>
    public partial class RecentFileItem : RecentFileItemBase
    {
        /// <summary>
        /// Registered on RecentFileItem only, so the list row has no thumbnail.
        /// </summary>
        public static readonly DependencyProperty ThumbNailProperty =
            DependencyProperty.Register("ThumbNail", typeof(ImageSource), typeof(RecentFileItem));

        public RecentFileItem()
        {
            InitializeComponent();
        }

        public ImageSource ThumbNail
        {
            get { return (ImageSource)GetValue(ThumbNailProperty); }
            set { SetValue(ThumbNailProperty, value); }
        }
    }
}
