/*
 * Lets the user choose where a downloaded file is saved. On load it lists the stored local work
 * folders, and the list is refreshed whenever the folder manager window is closed. A work-folder
 * button or the other-location button first passes a permission check and then opens a save
 * dialog. The chosen path goes into FileName and FullFileExtent, and the window closes with
 * DialogResult true. When the window closes, WorkFolderChanged is raised if the manager was
 * opened.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;


using RalteTec.Model.FileMonitor;
using RalteTec.WpfForm.FileMonitor.Impl;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.PublicClass;

using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.Windows;
using Microsoft.Win32;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// FileDownloadWindow.xaml 的交互逻辑

    /// </summary>
    public partial class FileDownloadWindow : Window
    {

        /// <summary>
        /// 文件名称

        /// </summary>

        public string FileName { get; set; }

        /// <summary>
        /// 如果由于扩展名不对进行了纠正就写纠正后的扩展名

        /// </summary>

        public string FullFileExtent { get; set; }

        /// <summary>
        /// 传入的文件名

        /// </summary>

        private string inFileName { get; set; }

        /// <summary>
        /// 获取本地工作目录实体

        /// </summary>

        private LocalWorkFolderDBImpl workFolderDbImpl = new LocalWorkFolderDBImpl();

        /// <summary>
        /// 本地工作目录发生改变的事件定义

        /// </summary>
        public event OperateMessageSenderHandler WorkFolderChanged;

        /// <summary>
        /// 本地工作目录是否发生过改变

        /// </summary>

        private bool workFolderChanged = false;

        public FileDownloadWindow()
        {
            InitializeComponent();

            // Loaded fills the folder list once the named controls exist, and Closing raises the
            // change event however the window is closed.
            this.Loaded += SaveAsWindow_Loaded;
            this.Closing += SaveAsWindow_Closing;
        }

        /// <summary>
        /// The event is raised with a null argument, so handlers learn only that the folders may
        /// have changed.
        /// </summary>
        private void SaveAsWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //判断本地工作目录是否进行过操作，如果操作过就触发本地工作目录改变事件

            if (workFolderChanged) { WorkFolderChanged?.Invoke(null); }
        }

        /// <summary>
        /// A non-null message replaces both the title label and the heading, and a null one keeps
        /// their markup text; the file name becomes the save dialog's default name.
        /// </summary>
        public FileDownloadWindow(string fileName, string message = null) : this()
        {
            if (message != null)
            {
                lblTitle.Content = message;
                txtHead.Text = message;
            }
            inFileName = fileName;
        }

        /// <summary>
        /// 窗体初始化

        /// </summary>

        private void SaveAsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            //初始化本地工作目录列表

            SetWorkFolderList();
        }

        /// <summary>
        /// 设置本地工作目录列表里的内容

        /// </summary>

        private void SetWorkFolderList()
        {
            var list = workFolderDbImpl.GetNoAll();
            // A null list counts as empty, because null > 0 is false, so the empty-state panel is
            // shown.
            if (list?.Count > 0)
            {
                NoWorkFolderPanel.Visibility = Visibility.Collapsed;
                workFolderView.Visibility = Visibility.Visible;
            }
            else
            {
                NoWorkFolderPanel.Visibility = Visibility.Visible;
                workFolderView.Visibility = Visibility.Collapsed;
            }
            workFolderList.ItemsSource = list;
        }

        /// <summary>
        /// 右上角关闭按钮

        /// </summary>

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Both outputs are cleared so the caller sees no selection after the close button.
            FileName = null;
            FullFileExtent = null;
            Close();
        }

        /// <summary>
        /// 管理按钮

        /// </summary>

        private void BtnLocalWorkFolderManage_Click(object sender, RoutedEventArgs e)
        {
            WorkFolderManagerWindow window = new WorkFolderManagerWindow();
            // The handler is attached before ShowDialog so the refresh runs when the manager
            // closes, and it marks the folders changed even if nothing was edited.
            window.Closed += WorkFolderManagerWindow_FormClosed;
            window.Owner = this;
            window.ShowDialog();
            // ShowDialog blocks until the manager closes, and Closed has already refreshed the
            // list by then; focus comes back to this window, not the closed manager.
            Activate();
        }

        /// <summary>
        /// 本地工作目录窗口关闭后触发的方法

        /// </summary>
        private void WorkFolderManagerWindow_FormClosed(object sender, EventArgs e)
        {
            //初始化

            SetWorkFolderList();
            //设置状态

            workFolderChanged = true;
            //获取焦点

            Activate();
        }

        /// <summary>
        /// 本地工作目录按钮

        /// </summary>

        private void BtnWorkFolder_Click(object sender, RoutedEventArgs e)
        {
            //获取用户选择

            GWorkFolderItemButton button = sender as GWorkFolderItemButton;
            //使用权限校验

            if (PermissionManager.CheckFileSavePermission(this, workFolderDbImpl.GetSumCount()))
            {
                //打开另存为窗口

                OpenSaveFileDialogWindow(button.WorkFolderPath);
            }
        }

        /// <summary>
        /// 其它位置 按钮

        /// </summary>

        private void BtnOpenSaveFileDialog_Click(object sender, RoutedEventArgs e)
        {
            //使用权限校验

            if (PermissionManager.CheckFileSavePermission(this, workFolderDbImpl.GetSumCount()))
            {
                //打开另存为窗口

                OpenSaveFileDialogWindow();
            }
        }

        /// <summary>
        /// 打开另存为窗口

        /// </summary>

        private void OpenSaveFileDialogWindow(string initDir = null)
        {
            // OverwritePrompt is off, so picking an existing file is accepted without
            // confirmation; a null InitialDirectory leaves the folder choice to the dialog.
            SaveFileDialog dlg = new SaveFileDialog()
            {
                Title = (string)FindResource("saveFileDialogTitle"),
                FileName = inFileName,
                OverwritePrompt = false,
                InitialDirectory = initDir,
            };
            // This is recorded before the dialog opens, so it holds the work folder even if the
            // user cancels, and null for the other-location button.
            path = initDir;
            string extention = Path.GetExtension(inFileName);

            // A name with no extension gets no filter.
            if (!string.IsNullOrEmpty(extention))
            {
                dlg.Filter = FileTypeExtentionHelper.GetFileFilterStringByFileExtention(extention, this);
            }

            bool? result = dlg.ShowDialog();
            // A null or false result means the user cancelled, so the outputs are cleared and this
            // window stays open.
            if (result != null && result.Value)

            {
                string fullExtent = Path.GetExtension(dlg.FileName);
                FullFileExtent = fullExtent;
                // The extension check ignores case. For example, with "report.pdf" passed in, a
                // typed "C:\docs\report" has extension "" and becomes "C:\docs\report.pdf", while
                // "C:\docs\a.txt" becomes "C:\docs\a.txt.pdf".
                if (fullExtent.ToLower() == extention?.ToLower())
                    FileName = dlg.FileName;
                else
                {
                    FileName = dlg.FileName + extention;
                }
                if (File.Exists(FileName))
                {
                    // Setting DialogResult to true tells the caller to read FileName and
                    // FullFileExtent.
                    DialogResult = true;
                    Close();
                }
                else
                {
                    DialogResult = true;
                    Close();
                }
            }
            else
            {
                FileName = null;
                FullFileExtent = null;
            }
        }
        /// <summary>
        /// 当前时选择的路径

        /// </summary>
        public string path
        {
            // It is set only in OpenSaveFileDialogWindow and keeps its last value across repeated
            // attempts.
            get;
            set;
        }
    }
}
