using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// A row of the start page's recent-file list (type, name, path, date); a click reports the
    /// file's path.
    /// </summary>
    public partial class RecentFileListItem : UserControl
    {
        public static readonly DependencyProperty FileTypeTextBackgroundProperty =
            DependencyProperty.Register("FileTypeTextBackground", typeof(Brush), typeof(RecentFileListItem));
        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.Register("FileName", typeof(string), typeof(RecentFileListItem));
        public static readonly DependencyProperty FilePathProperty =
            DependencyProperty.Register("FilePath", typeof(string), typeof(RecentFileListItem));
        public static readonly DependencyProperty FileTypeTextProperty =
            DependencyProperty.Register("FileTypeText", typeof(string), typeof(RecentFileListItem));
        public static readonly DependencyProperty FileDateTimeProperty =
            DependencyProperty.Register("FileDateTime", typeof(string), typeof(RecentFileListItem));

        public event RecentFileItemClickedHandler ItemClicked;

        public RecentFileListItem()
        {
            InitializeComponent();
        }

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

        private void Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ItemClicked?.Invoke(this, FilePath);
        }
    }
}
