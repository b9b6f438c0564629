/*
 * Shows one local file as a row and turns its button clicks into events that a parent handles;
 * cloud backup is the only work it does itself. Display values such as name, size, type label,
 * date and marks arrive through dependency properties, and setting the type label recolors its
 * badge. Delete, rename, edit and locate take the folder from btnFileLocation.Tag and the file
 * name from txtFileName.ToolTip, then either open Explorer or raise FileOperate with the combined
 * path. A backup click checks the name length, raises a cancellable prepare step and checks login.
 * It then runs Backup off the UI thread, which checks the server for a duplicate, uploads with
 * progress and marshals every status change back to the dispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.Http.Handlers;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using RalteTec.Model.FileMonitor;
using RalteTec.WpfForm.Config;
using FixedConfigData = RalteTec.WpfForm.Config.FixedConfigData;
using RalteTec.WpfForm.Enums;
using RalteTec.WpfForm.FetchData;
using RalteTec.WpfForm.FileMonitor.Impl;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.PublicClass.KDLogger;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// 本地文件项
    /// </summary>
    public partial class FileManageItem
    {
        /// <summary>
        /// Plain CLR property with no change notification, unlike the dependency properties below,
        /// so assigning it later does not update any binding on it.
        /// </summary>
        public SolidColorBrush FileTypeBackgroundColor { get; set; }

        #region ================事件================

        /// <summary>
        /// These events run synchronously on the raising thread. Handlers may write back into the
        /// args (a new name, a mark list, IsCanceled, BackupMode), and the methods below read those
        /// fields as soon as the call returns.
        /// </summary>
        public event LocalFileOperateHandler FileOperate; ///  本地文件项文件操作事件
        public event FileMarksOperateHandler FileMarksOperate; ///  本地文件项文件标签操作事件
        public event FileBackupStatusHandler BackupStatusChanged; /// 本地文件项文件备份状态改变事件
        public event OperateMessageSenderHandler NoLoginError;  ///  未登录入云端错误的消息处理
        public event OperateMessageSenderHandler ErrorMessage; ///  错误消息

        #endregion

        /**
         * 绑定与值管理
         */

        #region ================依赖属性================

        public static readonly DependencyProperty WorkFolderNameProperty =
            DependencyProperty.RegisterAttached("WorkFolderName",
                typeof(string), typeof(FileManageItem), new UIPropertyMetadata(""));

        /// <summary>
        /// Combined with the file name by FileNameLogic.GenericNewBackupFileName to build the cloud
        /// backup name. Like the others here, it is registered with RegisterAttached but read
        /// through this instance wrapper.
        /// </summary>
        public string WorkFolderName
        {
            get { return (string)GetValue(WorkFolderNameProperty); }
            set { SetValue(WorkFolderNameProperty, value); }
        }

        public static readonly DependencyProperty ThumbnailProperty =
            DependencyProperty.RegisterAttached("Thumbnail",
                typeof(string), typeof(FileManageItem), new UIPropertyMetadata(null));

        /// <summary>
        /// Defaults to null, while the other string properties here default to an empty string.
        /// </summary>
        public string Thumbnail
        {
            get { return (string)GetValue(ThumbnailProperty); }
            set { SetValue(ThumbnailProperty, value); }
        }




        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.RegisterAttached("FileName",
                typeof(string), typeof(FileManageItem), new UIPropertyMetadata(""));

        /// <summary>
        /// Display name. Rename overwrites it with the name the FileOperate handler leaves in the
        /// args, but the file operations themselves read the name from txtFileName.ToolTip, not
        /// from this property.
        /// </summary>
        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }



        public static readonly DependencyProperty FileSizeProperty =
            DependencyProperty.RegisterAttached("FileSize",
                typeof(string), typeof(FileManageItem), new UIPropertyMetadata(""));

        public string FileSize
        {
            get { return (string)GetValue(FileSizeProperty); }
            set { SetValue(FileSizeProperty, value); }
        }



        /// <summary>
        /// The default "KING" never reaches FileTypeTextChanged, because WPF runs a change callback
        /// only when the value actually changes, so an unset badge keeps the default brush of
        /// FileTypeTextBackground.
        /// </summary>
        public static readonly DependencyProperty FileTypeTextProperty =
            DependencyProperty.RegisterAttached("FileTypeText",
                typeof(string), typeof(FileManageItem), new UIPropertyMetadata("KING", FileTypeTextChanged));

        /// <summary>
        /// Uppercases the new label before the color lookup, so "pdf" and "PDF" pick the same
        /// entry. A null new value becomes null and leaves the current background as it is.
        /// </summary>
        private static void FileTypeTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            FileManageItem fileItemControl = (FileManageItem)obj;
            string newFileType = e.NewValue?.ToString().ToUpper();
            fileItemControl.ChangeFileTypeTextBackgroundColor(newFileType);
        }

        public string FileTypeText
        {
            get { return (string)GetValue(FileTypeTextProperty); }
            set { SetValue(FileTypeTextProperty, value); }
        }




        public static readonly DependencyProperty FileModifyDateTimeProperty =
            DependencyProperty.RegisterAttached("FileModifyDateTime",
                typeof(DateTime), typeof(FileManageItem), new UIPropertyMetadata(DateTime.MinValue));

        /// <summary>
        /// DateTime.MinValue stands for "no modify date bound yet".
        /// </summary>
        public DateTime FileModifyDateTime
        {
            get { return (DateTime)GetValue(FileModifyDateTimeProperty); }
            set { SetValue(FileModifyDateTimeProperty, value); }
        }



        public static readonly DependencyProperty FileTypeTextBackgroundProperty =
            DependencyProperty.RegisterAttached("FileTypeTextBackground", typeof(Brush),
                typeof(FileManageItem), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(67, 127, 163))));

        /// <summary>
        /// Written by ChangeFileTypeTextBackgroundColor whenever FileTypeText changes to a
        /// non-empty value, so a value set directly is replaced on the next type change.
        /// </summary>
        public Brush FileTypeTextBackground
        {
            get { return (Brush)GetValue(FileTypeTextBackgroundProperty);}
            set { SetValue(FileTypeTextBackgroundProperty,value);}
        }



        public static readonly DependencyProperty OperateStatusProperty =
            DependencyProperty.RegisterAttached("OperateStatus",
                typeof(string), typeof(FileManageItem), new UIPropertyMetadata(""));

        public string OperateStatus
        {
            get { return (string)GetValue(OperateStatusProperty); }
            set { SetValue(OperateStatusProperty, value); }
        }



        public static readonly DependencyProperty OperateStatusForegroundProperty =
            DependencyProperty.RegisterAttached("OperateStatusForeground", typeof(Brush),
                typeof(FileManageItem), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(67, 127, 163))));

        public Brush OperateStatusForeground
        {
            get { return (Brush)GetValue(OperateStatusForegroundProperty); }
            set { SetValue(OperateStatusForegroundProperty, value); }
        }

        public static readonly DependencyProperty TimeTextVisibleProperty =
            DependencyProperty.RegisterAttached("TimeTextVisible",
                typeof(Visibility), typeof(FileManageItem), new UIPropertyMetadata(Visibility.Visible));

        public Visibility TimeTextVisible
        {
            get { return (Visibility)GetValue(TimeTextVisibleProperty); }
            set { SetValue(TimeTextVisibleProperty, value); }
        }

        public static readonly DependencyProperty MarksSourceProperty =
          DependencyProperty.RegisterAttached("MarksSource",
              typeof(IEnumerable), typeof(FileManageItem), new FrameworkPropertyMetadata());

        /// <summary>
        /// Typed as IEnumerable for binding, but BtnFileMarks_Click passes it on only as a
        /// List&lt;AllMarksModel&gt;; any other collection type reaches the marks event as null.
        /// </summary>
        [Bindable(true)]
        public IEnumerable MarksSource
        {
            get { return (IEnumerable)GetValue(MarksSourceProperty); }
            set { SetValue(MarksSourceProperty, value); }
        }


        /// <summary>
        /// One LocalFileDBImpl per item, handed to LocalFileHelper.BackupFileItem on every backup
        /// this item starts.
        /// </summary>
        private readonly LocalFileDBImpl backupFileModel = new LocalFileDBImpl();

        #endregion

        /**
         * 初始化
         */

        public FileManageItem()
        {
            // Builds the XAML tree, which creates the named elements the handlers below rely on:
            // txtFileName, btnFileLocation, fileMarkItems, fileOperateButtonList,
            // txtFileOperateMessage and backupProgress.
            InitializeComponent();
        }

        /// <summary>
        /// 更换颜色
        /// </summary>
        /// <param name="newFileType"></param>
        private void ChangeFileTypeTextBackgroundColor(string newFileType)
        {
            // Empty labels are skipped. A non-empty label is looked up by its uppercase form, so
            // FileTypeColorPairDic needs an entry for each type that can be shown.
            if (!string.IsNullOrEmpty(newFileType))
            {
                FileTypeTextBackground = FileTypePairColorConfig.FileTypeColorPairDic[newFileType];
            }
        }

        /**
         * 操作区域
         */

        #region ================操作区域================

        #region ================标签操作================

        /// <summary>
        /// 标签操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnFileMarks_Click(object sender, RoutedEventArgs e)
        {
            Button btnOperate = (Button)sender;
            // The clicked button's Tag carries the mark operation key, passed unchanged in the
            // args.
            string tag = btnOperate.Tag.ToString();

            List<AllMarksModel> markSource = MarksSource as List<AllMarksModel>;
            FileMarksOperateEventArgs eventArgs = new FileMarksOperateEventArgs(markSource, tag);
            // Handlers edit or replace the list inside the args, and the result is written back to
            // MarksSource. Items.Refresh is needed because changes made inside the same List
            // instance raise no collection notification for fileMarkItems.
            FileMarksOperate?.Invoke(eventArgs);

            MarksSource = eventArgs.MarkList;
            fileMarkItems.Items.Refresh();
        }

        #endregion

        #region ================文件操作================

        /// <summary>
        /// 文件删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnFileDelete_Click(object sender, RoutedEventArgs e)
        {
            string filePath = btnFileLocation.Tag.ToString();
            string fileName = txtFileName.ToolTip.ToString();

            // Tag supplies the folder and the tooltip the file name; for example "D:\Work" and
            // "a.dwg" combine to "D:\Work\a.dwg". Nothing is touched on disk here, because the
            // handler does the delete.
            string sourceFilePath = Path.Combine(filePath, fileName);
            FileOperate?.Invoke(new LocalFileOperateEventArgs(FileOperateType.Delete, sourceFilePath, fileName));
        }

        /// <summary>
        /// 文件重命名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnFileRename_Click(object sender, RoutedEventArgs e)
        {
            string filePath = btnFileLocation.Tag.ToString();
            string fileName = txtFileName.ToolTip.ToString();

            string sourceFilePath = Path.Combine(filePath, fileName);
            LocalFileOperateEventArgs eventArgs = new LocalFileOperateEventArgs(FileOperateType.Rename, sourceFilePath, fileName);
            // The handler performs the rename and stores the resulting name in eventArgs.FileName.
            // That field is copied into FileName whether or not a handler is attached.
            FileOperate?.Invoke(eventArgs);
            FileName = eventArgs.FileName;
        }

        /// <summary>
        /// 文件编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnFileEdit_Click(object sender, RoutedEventArgs e)
        {
            string filePath = btnFileLocation.Tag.ToString();
            string fileName = txtFileName.ToolTip.ToString();

            string sourceFilePath = Path.Combine(filePath, fileName);
            // Only reports a Modify request; opening or editing the file is left to the handler.
            FileOperate?.Invoke(new LocalFileOperateEventArgs(FileOperateType.Modify, sourceFilePath, fileName));
        }

        /// <summary>
        /// 定位文件夹
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnFileLocation_Click(object sender, RoutedEventArgs e)
        {
            // Works through three cases. If the file exists, it is selected in Explorer; otherwise
            // the folder is opened if it exists; otherwise Locate is raised with the folder path
            // and an empty file name, so the handler can deal with the missing location.
            Button btnOperate = (Button)sender;
            string thisItemPath = btnOperate.Tag.ToString();
            string fname = Path.Combine(thisItemPath, txtFileName.ToolTip.ToString());
            if (File.Exists(fname))
            {
                // Explorer's /e,/select switch opens the folder with the file highlighted. The
                // path is quoted so that spaces in it do not split the argument.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("Explorer.exe")
                {
                    Arguments = @"/e,/select,""" + fname + @"""",
                    UseShellExecute = false
                });
            }
            else if (Directory.Exists(thisItemPath))
            {
                System.Diagnostics.Process.Start(thisItemPath);
            }
            else
            {
                FileOperate?.Invoke(new LocalFileOperateEventArgs(FileOperateType.Locate, thisItemPath, ""));
            }
        }

        /// <summary>
        /// 备份文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBackUp_Click(object sender, RoutedEventArgs e)
        {
            Button btnOperate = (Button)sender;
            // Here the button's Tag holds the file id sent to the server, while the tooltip still
            // holds the local file name.
            string fileIdString = btnOperate.Tag.ToString();
            string fileName = txtFileName.ToolTip.ToString();
            //加入上传文件限定
            string newFileNameWithWorkFolder = FileNameLogic.GenericNewBackupFileName(WorkFolderName, fileName);
            // The limit applies to the combined work folder and file name, not to the file name
            // alone. Exceeding it stops the backup before any event or network call.
            if (newFileNameWithWorkFolder.Length > FileManageLimitDataConfig.BackupToCloudFileNameMaxLength)
            {
                ErrorMessage?.Invoke(string.Format((string)FindResource("cloudOperateFileLengthToLong"), FileManageLimitDataConfig.BackupToCloudFileNameMaxLength));
                return;
            }

            //文件备份前置操作（文件重复性检测）
            FileBackupEventArgs backupPrepareEventArgs = new FileBackupEventArgs(fileIdString, fileName, FileBackupStatus.BackupPrepare, false);
            // Handlers may set IsCanceled, which is checked straight after the call so that a
            // cancelled backup stops before login is tested.
            BackupStatusChanged?.Invoke(backupPrepareEventArgs);
            if (backupPrepareEventArgs.IsCanceled)
            {
                return;
            }

            // Only a logged-in user gets the upload; otherwise NoLoginError is raised with a
            // localized message and nothing else changes.
            if (UserAccountMemoryHelper.IsLogin())
            {
                // Runs Backup off the UI thread without awaiting it. Results reach the UI only
                // through dispatcher calls and BackupStatusChanged.
                Task.Factory.StartNew(() => Backup(fileIdString, newFileNameWithWorkFolder, fileName));
            }
            else
            {
                NoLoginError?.Invoke((string)FindResource("cloudOperateNotLoged"));
            }
        }

        /// <summary>
        /// Runs the whole backup of one file in order: announce the start, check the server for a
        /// duplicate, optionally prompt to overwrite, upload, show the result, then announce the
        /// end. Dispatcher.Invoke blocks this thread until the UI thread has run the delegate, so
        /// any args read after an Invoke already hold what the handlers wrote.
        /// </summary>
        private async void Backup(string fileIdString, string newFileNameWithWorkFolder, string fileName)
        {
            try
            {
                //文件开始备份
                FileBackupEventArgs backupStartEventArgs = new FileBackupEventArgs(fileIdString, fileName, FileBackupStatus.BackupStart, false);
                // Runs from a worker thread, so every UI change and every BackupStatusChanged
                // raise is marshalled to the dispatcher. The operate buttons stay disabled and
                // hidden until the closing block at the end of this method, or an early return,
                // re-enables them.
                Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => {
                    BackupStatusChanged?.Invoke(backupStartEventArgs);
                    fileOperateButtonList.IsEnabled = false;
                    fileOperateButtonList.Visibility = Visibility.Hidden;
                }));

                //文件判断前置操作（文件重复性检测）
                FileBackupEventArgs backupRepeatEventArgs = new FileBackupEventArgs(fileIdString, fileName, FileBackupStatus.FileRepeat, false);
                // Stays null unless the check succeeds and returns an extent. Only IsRepeat == 1
                // counts as a duplicate, so null or any other value goes straight on to upload.
                FolderFileExtModel fileExtent = null;
                var (response, netBean, extent) = await LocalFileHelper.CheckRepeatByFileNameUrl(fileName);
                if (response.IsSuccess && netBean.IsOk())
                {
                    fileExtent = extent;
                    if (fileExtent != null)
                    {
                        int? isRepeat = fileExtent.IsRepeat;
                        if (isRepeat == 1)
                        {
                            //添加覆盖弹窗事件
                            Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => {
                                // The handler can ask the user and set IsCanceled or BackupMode on
                                // these args. The same args object later supplies BackupMode for
                                // the upload, even when no duplicate was found and it was never
                                // raised.
                                BackupStatusChanged?.Invoke(backupRepeatEventArgs);
                            }));
                            // Cancelling here restores the buttons and returns without raising
                            // BackupEnd or changing the status message.
                            if (backupRepeatEventArgs.IsCanceled)
                            {
                                Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => {
                                    fileOperateButtonList.IsEnabled = true;
                                    fileOperateButtonList.Visibility = Visibility.Visible;
                                }));
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // A failed request or a not-OK response ends the backup before any upload.
                    Dispatcher.Invoke(DispatcherPriority.Background, new Action<TextBlock>((opMsg) => {

                        opMsg.Foreground = FixedConfigData.BrushConfig.ErrorStatusColor;
                        opMsg.Text = (string)FindResource("loginStatusServerError");
                    }), txtFileOperateMessage);
                    // This early return skips the closing block, so BackupEnd is raised and the
                    // buttons are restored right here.
                    FileBackupEventArgs backupFailEndEventArgs = new FileBackupEventArgs(fileIdString, fileName, FileBackupStatus.BackupEnd, false);
                    Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => {
                        BackupStatusChanged?.Invoke(backupFailEndEventArgs);
                        fileOperateButtonList.IsEnabled = true;
                        fileOperateButtonList.Visibility = Visibility.Visible;
                    }));
                    return;
                }

                // Reached only after a successful check that was not cancelled; the in-progress
                // message is shown before the upload starts.
                Dispatcher.Invoke(DispatcherPriority.Background, new Action<TextBlock>((opMsg) => {

                    opMsg.Foreground = FixedConfigData.BrushConfig.NormalStatusMsgColor;
                    opMsg.Text = (string)FindResource("cloudOperateBackingup");
                }), txtFileOperateMessage);
                
                try
                {
                    //文件备份上传
                    ProgressMessageHandler msgHandler = new ProgressMessageHandler(new System.Net.Http.HttpClientHandler());
                    // The progress handler wraps a new HttpClientHandler and is passed down to the
                    // upload call, so the send progress of this one request drives backupProgress
                    // through MsgHandler_HttpSendProgress.
                    msgHandler.HttpSendProgress += MsgHandler_HttpSendProgress;

                    // Upload failures come back as (false, message) rather than as exceptions,
                    // because FileBackupThenReturnStatus catches and logs them.
                    var (uploadSuccessful, errorMessage) = await FileBackupThenReturnStatus(fileIdString, newFileNameWithWorkFolder, backupRepeatEventArgs, msgHandler);
                    if (uploadSuccessful)
                    {
                        Dispatcher.Invoke(DispatcherPriority.Background, new Action<TextBlock>((opMsg) => {
                            opMsg.Foreground = FixedConfigData.BrushConfig.SuccessStatusMsgColor;
                            opMsg.Text = (string)FindResource("cloudOperateBackupEnd");
                        }), txtFileOperateMessage);
                    }
                    else
                    {
                        Dispatcher.Invoke(DispatcherPriority.Background, new Action<TextBlock>((opMsg) => {
                            opMsg.Foreground = FixedConfigData.BrushConfig.ErrorStatusColor;
                            // errorMessage comes from the server bean and is null when the request
                            // threw or returned no bean, which leaves the status text empty.
                            opMsg.Text = errorMessage;
                        }), txtFileOperateMessage);
                    }
                }
                catch (Exception ex)
                {
                    // Catches anything thrown elsewhere in this inner block. Its message is shown,
                    // and execution then falls through to the closing block.
                    Dispatcher.Invoke(DispatcherPriority.Background, new Action<TextBlock>((opMsg) => {
                        opMsg.Foreground = FixedConfigData.BrushConfig.ErrorStatusColor;
                        txtFileOperateMessage.Text = ex.Message;
                    }), txtFileOperateMessage);
                }
            }
            catch (Exception e)
            {
                // Covers failures in the start notification and the duplicate check. Control still
                // reaches the closing block below, so BackupEnd is raised and the buttons come
                // back.
                Dispatcher.Invoke(DispatcherPriority.Background, new Action<TextBlock>((opMsg) => {
                    opMsg.Foreground = FixedConfigData.BrushConfig.ErrorStatusColor;
                    opMsg.Text = e.Message;
                }), txtFileOperateMessage);
            }

            //文件备份结束
            FileBackupEventArgs backupEndStartEventArgs = new FileBackupEventArgs(fileIdString, fileName, FileBackupStatus.BackupEnd, false);
            // Runs after success, an upload failure or either catch, but not after the two early
            // returns, which restore the buttons themselves.
            Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
            {
                //foreground代码块中运行
                BackupStatusChanged?.Invoke(backupEndStartEventArgs);
                fileOperateButtonList.IsEnabled = true;
                fileOperateButtonList.Visibility = Visibility.Visible;
            }));
        }

        /// <summary>
        /// 只负责进行文件的备份，并返回其状态是否成功以及备份结果或是取消原因
        /// </summary>
        /// <param name="fileIdString"></param>
        /// <param name="newFileNameWithWorkFolder"></param>
        /// <param name="backupRepeatEventArgs"></param>
        /// <param name="msgHandler"></param>
        /// <returns></returns>
        private async Task<(bool uploadSuccessful, string errorMessage)> FileBackupThenReturnStatus(string fileIdString, string newFileNameWithWorkFolder, FileBackupEventArgs backupRepeatEventArgs, ProgressMessageHandler msgHandler)
        {
            // BackupMode is whatever the FileRepeat handler set, or the value the args started
            // with when no overwrite prompt was raised.
            FileBackupMode backupMode = backupRepeatEventArgs.BackupMode;
            HttpResponse response = null;
            NetBean<Dictionary<string, string>> netBean = null;
            try
            {
                (response, netBean) = await LocalFileHelper.BackupFileItem(fileIdString, backupFileModel, newFileNameWithWorkFolder, backupMode, msgHandler);
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so response and netBean stay null and the
                // method reports failure.
                RalteTecLogger.Error(e.Message);
            }

            // Success needs a response, a bean and IsOk(). For example, a bean that is not OK
            // returns (false, its message), and a call that threw returns (false, null).
            if(response != null && netBean != null && netBean.IsOk())
            {
                return (true, netBean.Message);
            }
            else     //失败
            {
                return (false, netBean?.Message);
            }
        }

        /// <summary>
        /// Upload progress can arrive off the UI thread, so the bar update is marshalled. For
        /// example, 40 shows the bar at 40, and 100 sets the value and then hides the bar.
        /// </summary>
        private void MsgHandler_HttpSendProgress(object sender, HttpProgressEventArgs e)
        {
            Dispatcher.Invoke(DispatcherPriority.Background, new Action<ProgressBar>((progBar) =>
            {
                progBar.Visibility = Visibility.Visible;
                progBar.Value = e.ProgressPercentage;
                if (e.ProgressPercentage == 100)
                {
                    progBar.Visibility = Visibility.Hidden;
                }
            }), backupProgress);
        }

        #endregion

        #endregion
    }
}
