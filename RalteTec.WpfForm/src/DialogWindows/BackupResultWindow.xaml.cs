/*
 * Shows the result of an earlier backup run and lets the user retry chosen failed files. The
 * constructor takes the totals and the failed items, and on load they become grid rows plus a
 * formatted summary. Retry gathers the ticked file ids, runs the upload loop on a background task,
 * then opens a modal progress window. That window's state events set shared pause and finish flags
 * and signal an AutoResetEvent that the loop waits on. After the loop, the rows are rebuilt from
 * items still unsuccessful, retried successes are added to the success count, and the grid and
 * buttons are restored on the UI thread.
 */
using RalteTec.WpfForm.EventHandlers;
using RalteTec.WpfForm.FetchData;
using RalteTec.WpfForm.FileMonitor.Impl;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Net.Http.Handlers;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// BackupResultWindow.xaml 的交互逻辑
    /// </summary>
    public partial class BackupResultWindow : Window
    {
        #region 变量定义

        /// <summary>
        /// Raised on the UI thread once per file handled in the current retry, carrying a running
        /// count that starts at 1; the sender passed is null.
        /// </summary>
        public event BackupProgressChangeEventHandler ProgessChanged;

        private int totalFileCount;
        /// <summary>
        /// Starts from the constructor's value and grows after each retry by the number of selected
        /// files that ended successful; the summary shows total minus this as the failed count.
        /// </summary>
        private int backupSuccessFileCount;
        /// <summary>
        /// FileIds, as strings, of the rows ticked when Retry was pressed; the set picks which
        /// files the loop uploads and which successes are counted afterwards.
        /// </summary>
        private readonly HashSet<String> checkSubIdSet = new HashSet<string>();
        /// <summary>
        /// Row models bound to the grid; after each retry the list is refilled with only the files
        /// still not backed up, and Index restarts at 0.
        /// </summary>
        private readonly List<BackupFailFileItemModel> failFileItemViewList = new List<BackupFailFileItemModel>();
        /// <summary>
        /// The public constructor replaces this empty list with the caller's list itself, so retry
        /// results written to ErrorMessage, IsBackupSuccess and BackupMode land in objects the
        /// caller holds.
        /// </summary>
        private readonly List<FailedBackupFileItemModel> failBackupFileList = new List<FailedBackupFileItemModel>();

        /// <summary>
        /// Shared by every retry for the window's life; a background failure leaves it uncancelled,
        /// so a later retry still starts.
        /// </summary>
        private readonly CancellationTokenSource cancelTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Starts unsignalled; the loop blocks on it while paused, and a resume or end event sets
        /// it, with each Set releasing one wait.
        /// </summary>
        private readonly AutoResetEvent backupAutoHandler = new AutoResetEvent(false);
        /// <summary>
        /// Written on the UI thread by progress-window events and read by the background loop
        /// before each selected file.
        /// </summary>
        private bool processPause = false;
        /// <summary>
        /// Becomes true on any progress state other than pause or resume, and again once the
        /// progress dialog returns; the loop stops before its next file when it is true.
        /// </summary>
        private bool backupFinish = false;
        #endregion

        #region 构造函数

        /// <summary>
        /// The public constructor chains here, so the close command and the Loaded handler are
        /// wired for every instance.
        /// </summary>
        private BackupResultWindow()
        {
            InitializeComponent();
            this.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, CloseWindow));
            this.Loaded += BackupResultWindow_Loaded;

        }

        public BackupResultWindow(int totalCount, int backupSuccessFileCount, List<FailedBackupFileItemModel> failBackupList) : this()
        {
            this.backupSuccessFileCount = backupSuccessFileCount;
            this.totalFileCount = totalCount;
            this.failBackupFileList = failBackupList;
        }

        private void BackupResultWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Arguments are total, failed, then succeeded; for 10 files with 7 successes the
            // resource string gets 10, 3, 7.
            txtBackupResultSummary.Text = string.Format(this.FindResource("backupResultWindowResukltTip") as string,
               totalFileCount, totalFileCount - backupSuccessFileCount, backupSuccessFileCount);
            var i = 0;
            foreach (var failFileItem in failBackupFileList)
            {
                failFileItemViewList.Add(new BackupFailFileItemModel
                {
                    Index = i,
                    FileId = failFileItem.BackupFileItem.FileId,
                    Select = false,
                    FileName = failFileItem.BackupFileItem.FileName,
                    ErrorMessage = failFileItem.ErrorMessage
                });
                i++;
            }
            this.FolderListDataGrid.ItemsSource = failFileItemViewList;
        }
        #endregion
        #region 窗体基本事件

        private void CloseWindow(object sender, ExecutedRoutedEventArgs e)
        {
            // Only the title-bar close command sets DialogResult to false; the close button calls
            // Close without it.
            this.DialogResult = false;
            SystemCommands.CloseWindow(this);
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        //全选复选框
        private void CkbCheckAll_Click(object sender, RoutedEventArgs e)
        {
            // sender is the header check box, and its state is copied to every row.
            var chk = sender as CheckBox;

            SetVisualChildCheckStatus(this.FolderListDataGrid, chk.IsChecked);
        }

        //行复选框
        private void SubCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Starts false; the helper turns it true only when every row is selected, which
            // includes an empty list.
            var checkStatus = false as bool?;

            SetVisualChildCheckStatusSub(this.FolderListDataGrid, ref checkStatus);

            if (checkStatus == true)
            {
                ckbCheckAll.IsChecked = true;
            }
            else
            {
                ckbCheckAll.IsChecked = false;
            }
        }
        #endregion
        #region 修改文件是否选中模型

        /// <summary>
        /// 修改文件是否选中模型
        /// </summary>
        /// <param name="parent">父控件</param>
        /// <param name="checkStatus">是否选中</param>
        public void SetVisualChildCheckStatus(DependencyObject parent, bool? checkStatus)
        {
            // parent is not used; every row model gets the new Select value.
            foreach (var item in this.failFileItemViewList)
            {
                item.Select = checkStatus.Value;
            }
            // Setting ItemsSource to null and back makes the grid rebuild its rows and show the
            // new Select values.
            this.FolderListDataGrid.ItemsSource = null;
            this.FolderListDataGrid.ItemsSource = failFileItemViewList;
        }

        #endregion
        /// <summary>
        /// Adds the FileIds of selected rows without clearing the set first, so BtnRetry_Click
        /// clears it beforehand; parent is not used.
        /// </summary>
        public void GetCheckedVisualChild(DependencyObject parent)
        {
            foreach (var item in this.failFileItemViewList)
            {
                if (item.Select)
                {
                    this.checkSubIdSet.Add(item.FileId.ToString() ?? "");
                }
            }
        }
        #region 判断所有文件是否均已选中

        /// <summary>
        /// 判断所有文件是否均已选中
        /// </summary>
        /// <param name="parent">父控件</param>
        /// <param name="checkStatus">全选复选框状态</param>
        public void SetVisualChildCheckStatusSub(DependencyObject parent, ref bool? checkStatus)
        {
            // Counts selected rows until the first unselected one, which sets false and stops, so
            // i equals Count only when no row is unselected.
            var i = 0;
            foreach (var item in this.failFileItemViewList)
            {
                if (item.Select == true)
                {
                    i++;
                    continue;
                }
                else
                {
                    checkStatus = false;
                    break;
                }
            }

            if (i == failFileItemViewList.Count)
            {
                checkStatus = true;
            }
        }

        #endregion

        private void BtnRetry_Click(object sender, RoutedEventArgs e)
        {
            // A retry needs a stored login token; without one a message is shown and nothing
            // changes.
            if (string.IsNullOrWhiteSpace(UserAccountMemoryHelper.GetToken()))
            {
                ViewLogic.ShowMessage(this, this.FindResource("cloudOperateNotLoged") as string);
                return;
            }

            this.checkSubIdSet.Clear();
            this.GetCheckedVisualChild(this.FolderListDataGrid);
            if (this.checkSubIdSet.Count <= 0)
            {
                ViewLogic.ShowMessage(this, this.FindResource("backupResultWindowNoFileSelect") as string);
                return;
            }

            // Controls stay disabled during the run and are re-enabled either at the end of
            // BackupFileList or by the catch block below.
            this.FolderListDataGrid.IsEnabled = false;
            this.btnRetry.IsEnabled = false;
            this.btnCancel.IsEnabled = false;
            this.btnClose.IsEnabled = false;
            // Clears the previous run's flags so an old finish or pause does not stop or stall
            // this run.
            backupFinish = false;
            processPause = false;
            // The loop runs off the UI thread so ShowDialog below can keep the window responsive;
            // the loop reaches resources, events and controls through Dispatcher.Invoke.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    await BackupFileList();
                }
                catch (Exception exception)
                {
                    KDLogger.RalteTecLogger.Error(exception.Message);
                    this.Dispatcher.Invoke(() =>
                    {
                        this.FolderListDataGrid.IsEnabled = true;
                        this.btnRetry.IsEnabled = true;
                        this.btnCancel.IsEnabled = true;
                        this.btnClose.IsEnabled = true;
                    });
                }
            }, cancelTokenSource.Token);

            // The progress window is sized to the number of selected files; ShowDialog blocks this
            // handler until it closes, after which backupFinish stops the loop before its next
            // file.
            BackupRetryProgressWindow progressWindow = new BackupRetryProgressWindow(checkSubIdSet.Count) { Owner = this };
            progressWindow.BackupStateChanged += ProgressWindow_BackupStateChanged;
            progressWindow.ShowDialog();
            backupFinish = true;
        }

        /// <summary>
        /// Pause only raises a flag that the loop checks at its next selected file. Resume signals
        /// the event first, then clears the flag. Any other state ends the run and signals, so a
        /// waiting loop wakes.
        /// </summary>
        private void ProgressWindow_BackupStateChanged(object sender, EventHandlers.BackupStateChangeEventArgs e)
        {
            switch (e.BackupState)
            {
                case BackupState.BackupPause:
                    processPause = true;
                    break;
                case BackupState.BackupResume:
                    backupAutoHandler.Set();
                    processPause = false;
                    break;
                default:
                    backupFinish = true;
                    backupAutoHandler.Set();
                    break;
            }
        }

        #region 文件备份相关
        /// <summary>
        /// Walks the caller's list in order, skipping unselected ids and stopping once backupFinish
        /// is set. For example, with 5 failed items and 2 selected, two progress events fire with
        /// counts 1 and 2.
        /// </summary>
        private async Task BackupFileList()
        {
            var backupedFileCount = 0;
            foreach (var failFileItem in failBackupFileList)
            {
                if (!backupFinish)
                {
                    if (checkSubIdSet.Contains(failFileItem.BackupFileItem.FileId.ToString()))
                    {
                        if (processPause)
                        {
                            // A file already uploading finishes before the pause takes effect;
                            // after a finish signal wakes the wait, this file is still processed
                            // and the flag stops the loop at the next one.
                            backupAutoHandler.WaitOne();
                        }
                        // Files that fail the local check are not uploaded and get the file error
                        // message, but still advance the progress count.
                        if (!ChemCommonHelpTool.CheckChemFileIsCorrect(System.IO.Path.Combine(failFileItem.BackupFileItem.FileFolderPath, failFileItem.BackupFileItem.FileName), false))
                        {
                            failFileItem.ErrorMessage = this.Dispatcher.Invoke(() => this.FindResource("backupFileError") as string);
                            this.Dispatcher.Invoke(() =>
                            {
                                ProgessChanged?.Invoke(null, new BackupProgressChangeEventArgs(++backupedFileCount));
                            });
                        }
                        else
                        {
                            // The new name joins the work folder name and the file name;
                            // FileBackupThenReturnStatus refuses it when it exceeds the configured
                            // length.
                            var newBackupFileName = FileNameLogic.GenericNewBackupFileName(failFileItem.BackupFileItem.WorkFolderName,
                                failFileItem.BackupFileItem.FileName);
                            await FileBackupProcessTask(newBackupFileName, failFileItem);
                            this.Dispatcher.Invoke(() =>
                            {
                                ProgessChanged?.Invoke(null, new BackupProgressChangeEventArgs(++backupedFileCount));
                            });
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    break;
                }
            }
            // Example: 10 total, 7 succeeded, 3 rows; retrying 2 that both succeed leaves one row
            // and a success count of 9, so the summary reads 10, 1, 9.
            var j = 0;
            failFileItemViewList.Clear();
            for (int i = 0; i < failBackupFileList.Count; i++)
            {
                var failFileItem = failBackupFileList[i];
                if (!failBackupFileList[i].IsBackupSuccess)
                {
                    failFileItemViewList.Add(new BackupFailFileItemModel
                    {
                        FileId = failFileItem.BackupFileItem.FileId,
                        Index = j,
                        Select = false,
                        FileName = failFileItem.BackupFileItem.FileName,
                        ErrorMessage = failFileItem.ErrorMessage
                    });
                    j++;
                }
                else if (checkSubIdSet.Contains(failFileItem.BackupFileItem.FileId.ToString()))
                {
                    backupSuccessFileCount++;
                }
            }
            // ItemsSource is cleared first, then SetVisualChildCheckStatus resets every Select to
            // false and binds the rebuilt list again.
            this.Dispatcher.Invoke(() =>
            {
                this.FolderListDataGrid.ItemsSource = null;
                txtBackupResultSummary.Text = string.Format(this.FindResource("backupResultWindowResukltTip") as string,
                   totalFileCount, totalFileCount - backupSuccessFileCount, backupSuccessFileCount);
                this.FolderListDataGrid.IsEnabled = true;
                this.btnRetry.IsEnabled = true;
                this.btnCancel.IsEnabled = true;
                this.btnClose.IsEnabled = true;
                ckbCheckAll.IsChecked = false;
                SetVisualChildCheckStatus(this.FolderListDataGrid, false);
            });
        }

        /// <summary>
        /// Passes the item's own stored backup mode to the upload.
        /// </summary>
        private async Task FileBackupProcessTask(string newFileName, FailedBackupFileItemModel failFileItem)
        {
            await FileBackupProcess(failFileItem.BackupFileItem, newFileName, failFileItem.BackupMode);
        }
        private async Task FileBackupProcess(BackupFileItemModel item, string newFileName, FileBackupMode backupMode)
        {
            // With no token or the Ignore mode, nothing is sent and the item's state and flags
            // stay as they were.
            if (!string.IsNullOrWhiteSpace(UserAccountMemoryHelper.GetToken()) && backupMode != FileBackupMode.Ignore)
            {
                var (result, isServerError, errorMessage) = await FileBackupThenReturnStatus(item.FileId.ToString(), newFileName, backupMode);
                if (result)
                {
                    item.BackupState = FileBackupState.BackupSuccess;
                    item.BackupErrorMessage = errorMessage;
                    // Every list entry with the same FileId is updated, not only the first; the
                    // success text is read from resources on the UI thread.
                    for (int i = 0; i < failBackupFileList.Count; i++)
                    {
                        if (failBackupFileList[i].BackupFileItem.FileId == item.FileId)
                        {
                            failBackupFileList[i].ErrorMessage = this.Dispatcher.Invoke(() => FindResource("cloudOperateBackupEnd") as string);
                            failBackupFileList[i].IsBackupSuccess = true;
                            failBackupFileList[i].BackupMode = backupMode;
                        }
                    }
                }
                else
                {
                    item.BackupState = FileBackupState.BackupFail;
                    item.BackupErrorMessage = errorMessage;
                    for (int i = 0; i < failBackupFileList.Count; i++)
                    {
                        if (failBackupFileList[i].BackupFileItem.FileId == item.FileId)
                        {
                            failBackupFileList[i].ErrorMessage = errorMessage;
                            failBackupFileList[i].IsBackupSuccess = false;
                            failBackupFileList[i].BackupMode = backupMode;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 文件备份并返回结果
        /// </summary>
        private async Task<(bool result, bool isServerError, string errorMessage)> FileBackupThenReturnStatus(string fileIdString, string newFileNameWithWorkFolder, FileBackupMode backupMode, ProgressMessageHandler msgHandler = null)
        {
            // Starts as the unknown-error text; it is replaced by the server-error text if the
            // call throws, by the response message if the response is not OK, or by the length
            // message.
            String errorMessage = this.Dispatcher.Invoke(() => this.FindResource("cloudOperateUnknownError") as string);
            var isServerError = false;
            bool result;
            // Names longer than the configured maximum are refused before any request, and the
            // limit is written into the message.
            if (newFileNameWithWorkFolder.Length <= FileManageLimitDataConfig.BackupToCloudFileNameMaxLength)
            {
                HttpResponse response = null;
                NetBean<Dictionary<string, string>> netBean = null;
                try
                {
                    LocalFileDBImpl localFileDb = new LocalFileDBImpl();
                    (response, netBean) = await LocalFileHelper.BackupFileItem(fileIdString, localFileDb,
                        newFileNameWithWorkFolder, backupMode, msgHandler);
                }
                catch (Exception exception)
                {
                    errorMessage = this.Dispatcher.Invoke(() => this.FindResource("loginStatusServerError") as string);
                    KDLogger.RalteTecLogger.Error(exception.Message);
                }

                // Both a response and a body are needed; a missing one, including after an
                // exception, gives false with isServerError set.
                if (response != null && netBean != null)
                {
                    if (netBean.IsOk())
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                        errorMessage = netBean.Message;
                    }
                }
                else
                {
                    result = false;
                    isServerError = true;
                }
            }
            else
            {
                result = false;
                errorMessage = string.Format(this.Dispatcher.Invoke(() => this.FindResource("cloudBackupFileLengthToLong") as string), FileManageLimitDataConfig.BackupToCloudFileNameMaxLength);
            }
            return (result, isServerError, errorMessage);
        }
        #endregion
    }
}
