/*
 * Displays one work folder as a collapsible group with its name, id and file count, and a toggle
 * button shows or hides its file list. The FileManageItem_* handlers re-raise each event they
 * receive, with the same args object, as this control's event of the same kind. Because the args
 * are passed through, values a page handler writes into them (a new name, a mark list, IsCanceled)
 * reach whichever control raised the original event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using RalteTec.WpfForm.PublicClass;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// 文件管理只读文件组件
    /// </summary>
    public partial class FileManagerFolder
    {
        public static readonly DependencyProperty WorkFolderNameProperty =
            DependencyProperty.Register("WorkFolderName",
                typeof(string), typeof(FileManagerFolder), new FrameworkPropertyMetadata(""));

        public string WorkFolderName
        {
            get { return (string)GetValue(WorkFolderNameProperty); }
            set { SetValue(WorkFolderNameProperty, value); }
        }

        public static readonly DependencyProperty WorkFolderIdProperty =
            DependencyProperty.Register("WorkFolderId",
                typeof(string), typeof(FileManagerFolder), new FrameworkPropertyMetadata(""));

        public string WorkFolderId
        {
            get { return (string)GetValue(WorkFolderIdProperty); }
            set { SetValue(WorkFolderIdProperty, value); }
        }

        public static readonly DependencyProperty WorkFileCountProperty =
            DependencyProperty.Register("WorkFileCount",
                typeof(long), typeof(FileManagerFolder), new FrameworkPropertyMetadata(0L));

        /// <summary>
        /// The default is 0L because a dependency property default must match the registered type
        /// exactly; an int 0 would be rejected at registration.
        /// </summary>
        public long WorkFileCount
        {
            get { return (long)GetValue(WorkFileCountProperty); }
            set { SetValue(WorkFileCountProperty, value); }
        }

        /// <summary>
        /// Plain property with no change notification, so later assignments do not update bindings.
        /// </summary>
        public string WorkFiles { get; set; }
    
        public static readonly DependencyProperty IsFileListOpenProperty =
            DependencyProperty.Register("IsFileListOpen", typeof(Visibility), typeof(FileManagerFolder),
                new UIPropertyMetadata(Visibility.Collapsed, (depObj, changeEvent) =>
                {
                }));

        /// <summary>
        /// Holds a Visibility rather than a bool and starts Collapsed. Its change callback is
        /// empty, so all reaction to it comes from bindings and from BtnToggle_Click.
        /// </summary>
        public Visibility IsFileListOpen
        {
            get { return (Visibility)GetValue(IsFileListOpenProperty); }
            set { SetValue(IsFileListOpenProperty, value); }
        }

        public event LocalFileOperateHandler FileOperate;
        public event FileMarksOperateHandler FileMarksOperate;
        public event OperateMessageSenderHandler NoLoginError;
        public event OperateMessageSenderHandler ErrorMessage;
        public event FileBackupStatusHandler BackupStatusChanged;

        /// <summary>
        /// 初始化
        /// </summary>
        public FileManagerFolder()
        {
            InitializeComponent();
        }

        private Model.LocalFileModelObservableCollection localFile =
            new Model.LocalFileModelObservableCollection();

        /// <summary>
        /// 线程锁
        /// </summary>
        private readonly object lockobj = new object();

        /// <summary>
        /// 伸缩菜单触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnToggle_Click(object sender, RoutedEventArgs e)
        {
            // Only Visible counts as open, so Collapsed or Hidden both lead to opening. The arrow
            // image is swapped along with the state.
            if (IsFileListOpen == Visibility.Visible)
            {
                imgToggleButton.Source = new BitmapImage(new Uri("/Images/icon_arrow_r.png", UriKind.Relative));
                IsFileListOpen = Visibility.Collapsed;
            }
            else
            {
                imgToggleButton.Source = new BitmapImage(new Uri("/Images/icon_arrow_d.png", UriKind.Relative));
                IsFileListOpen = Visibility.Visible;
            }
        }

        private void FileManageItem_FileOperate(LocalFileOperateEventArgs e)
        {
            // Forwards the same args object, so a rename result or a mark list set by a page
            // handler is what the raising row reads back.
            FileOperate?.Invoke(e);
        }

        private void FileManageItem_FileMarksOperate(FileMarksOperateEventArgs e)
        {
            FileMarksOperate?.Invoke(e);
        }

        private void FileManageItem_NoLoginError(object message)
        {
            NoLoginError?.Invoke(message);
        }

        /// <summary>
        /// Passing the args through keeps IsCanceled and BackupMode writable by the page, which
        /// Backup reads after its dispatcher call returns.
        /// </summary>
        private void FileManageItem_BackupStatusChanged(FileBackupEventArgs e)
        {
            BackupStatusChanged?.Invoke(e);
        }

        private void FileManageItem_ErrorMessage(object message)
        {
            ErrorMessage?.Invoke(message);
        }
    }
}
