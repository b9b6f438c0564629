/*
 * Uploads a list of local files to the cloud again, shows progress, and lets the user settle files
 * whose generated names already exist there. The list-taking constructor starts a background pass
 * that asks the cloud which names exist, uploads the other files one by one in overwrite mode and
 * sets the conflicting ones aside. If conflicts remain, a panel offers replace, auto-rename or a
 * manual dialog, and each choice runs a second pass over the set-aside files. Both passes share
 * counters, result lists, a pause event and the isBackuping flag with the closing handler, which
 * can pause the worker and then end the run or let it resume.
 */
using RalteTec.WpfForm.FetchData;
using RalteTec.WpfForm.FileMonitor.Impl;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.PublicClass;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http.Handlers;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// 文件备份重试进度展示窗口
    /// </summary>
    public partial class FileBackupRetryProgressWindow : Window
    {
        /// <summary>
        /// Raised from ShowFileDealResultWindow only when the run ends with no failed files, just
        /// before this window closes.
        /// </summary>
        public event FileBackupSuccessHandler fileBackupSuccessHandler;
        /// <summary>
        /// Cloud records for the names that already exist, as returned by the first query; passed
        /// to the manual conflict dialog together with the conflicting files.
        /// </summary>
        private List<CloudFileItemModel> AllRepeatCloudFileInfoList { get; set; }
        /// <summary>
        /// Cancelled on a fatal error and on exit. Task.Factory.StartNew only checks it before a
        /// task starts, so a pass that is already running is not stopped by it.
        /// </summary>
        private readonly CancellationTokenSource cancelTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Blocks the worker thread while processPause is set; the closing handler sets it to let
        /// the worker go on when the user declines to quit.
        /// </summary>
        private readonly AutoResetEvent backupAutoHandler = new AutoResetEvent(false);
        /// <summary>
        /// True while a pass is running or while conflicts wait for a decision; it decides whether
        /// closing asks for confirmation and whether ExistBackup shows the termination window.
        /// </summary>
        private bool isBackuping = false;
        /// <summary>
        /// Set by the closing handler while its confirmation dialog is open, so the worker stops
        /// after its current file.
        /// </summary>
        private bool processPause = false;
        private readonly List<BackupFileItemModel> backupFileList;
        /// <summary>
        /// Files counted as done, including conflicting files that the user chose to ignore;
        /// ExistBackup subtracts these from the input list to get the remaining files.
        /// </summary>
        private List<BackupFileItemModel> backupSuccessFileList = new List<BackupFileItemModel>();
        private readonly LocalFileDBImpl backupFileModel = new LocalFileDBImpl();
        /// <summary>
        /// Files whose generated cloud name already exists; they wait for the user's choice of how
        /// to handle the conflict.
        /// </summary>
        private readonly List<BackupFileItemModel> nameRepeatedBackupFileList = new List<BackupFileItemModel>();
        /// <summary>
        /// Every failure with its message; a non-empty list sends the end of the run to the result
        /// window instead of the success alert.
        /// </summary>
        private readonly List<FailedBackupFileItemModel> backupFailFileList = new List<FailedBackupFileItemModel>();
        /// <summary>
        /// Counts only the files that went through FileBackupProcess, so files skipped by the
        /// checks or set aside as conflicts do not move the progress bar.
        /// </summary>
        private int backupedFileCount = 0;
        /// <summary>
        /// Subtracted from the input count in the success alert; the manual path sets it back to
        /// zero before its dialog.
        /// </summary>
        private int IgnoredFileCount = 0;
        private int backupSuccessFileCount = 0;
        /// <summary>
        /// Read-only copy of the input count; it is the progress denominator and the total shown in
        /// the result window.
        /// </summary>
        private readonly int TotalBackupFileCount;

        /// <summary>
        /// Both constructors register the closing handler here, so every close goes through the
        /// confirmation and exit logic.
        /// </summary>
        public FileBackupRetryProgressWindow()
        {
            InitializeComponent();
            this.Closing += FileBackupWindow_Closing;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fileList"></param>
        public FileBackupRetryProgressWindow(List<BackupFileItemModel> fileList) : this()
        {
            this.backupFileList = fileList;
            TotalBackupFileCount = backupFileList.Count;
            txtTotalBackupFileCount.Text = TotalBackupFileCount.ToString();
            // The upload starts inside the constructor, before the window is shown. The worker
            // reaches the controls only through the Dispatcher.
            BackupLocalFile();
        }
        /// <summary>
        /// 备份本地文件
        /// </summary>
        private void BackupLocalFile()
        {
            // The async lambda returns its task at the first await, so errors are caught inside
            // the lambda. On an error the run is marked as stopped, and the close that follows
            // goes straight to ExistBackup without a confirmation.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    await BackupLocalFileList();
                }
                catch (Exception e)
                {
                    KDLogger.RalteTecLogger.Error(e.Message);
                    cancelTokenSource.Cancel();
                    isBackuping = false;
                    // Dispatcher.Invoke waits for the UI thread, so the message is shown, the
                    // thread sleeps one second, and then the window closes.
                    this.Dispatcher.Invoke(() =>
                    {
                        ViewLogic.ShowMessageDialog(this, e.Message);
                        System.Threading.Thread.Sleep(1000);
                        this.Close();
                    });
                }
            }, cancelTokenSource.Token);
        }
        /// <summary>
        /// 备份本地文件
        /// </summary>
        /// <returns></returns>
        private async Task BackupLocalFileList()
        {
            // Starts each pass with an empty success list, because ExistBackup uses this list to
            // work out which files remain.
            backupSuccessFileList.Clear();

            isBackuping = true;
            // If the query fails, the list is null and the message is set, so the method throws
            // before it reads the list and BackupLocalFile ends the run.
            var (errorMsg, cloudFileInfoList) = await GetCloudRepeatFileInfomationListAsync();
            AllRepeatCloudFileInfoList = cloudFileInfoList;
            if (!string.IsNullOrEmpty(errorMsg))
            {
                throw new Exception(errorMsg);
            }
            List<string> repeatFileNameList = cloudFileInfoList.Select(s => s.FileName).ToList();
            
            bool hasNetOrServerError = false;
            foreach (var fileItem in backupFileList)
            {
                // Builds the cloud name from the work folder and the file name; the same call in
                // GetCloudRepeatFileInfomationListAsync produced the names that were compared with
                // the cloud.
                string fileName = FileNameLogic.GenericNewBackupFileName(fileItem.WorkFolderName, fileItem.FileName);
                
                // A local file that fails the content check is recorded as failed and never
                // uploaded; it also does not advance the progress count.
                if (!ChemCommonHelpTool.CheckChemFileIsCorrect(Path.Combine(fileItem.FileFolderPath,fileItem.FileName),false))
                {
                    AddBackupFailFileToList(fileItem, (string)FindResource("backupFileError"));
                    continue;
                }

                // Conflicts are only collected here; the user decides how to upload them after the
                // loop ends.
                if (repeatFileNameList.Count > 0 && repeatFileNameList.Contains(fileName))
                {
                    nameRepeatedBackupFileList.Add(fileItem);
                    continue;
                }

                // After the first network or server failure, every later non-conflicting file is
                // recorded as a network failure without an upload attempt.
                if (hasNetOrServerError)
                {
                    AddBackupFailFileToList(fileItem, (string)FindResource("loginStatusNetworkError"));
                    continue;
                }
                try
                {
                    // Overwrite mode is used because these names were not found in the cloud.
                    // FileBackupProcess sets BackupState to 0 on success and to 1 on failure.
                    await FileBackupProcess(fileItem, fileName, FileBackupMode.Overwrite);
                    if (fileItem.BackupState == 0)
                    {
                        backupSuccessFileList.Add(fileItem);
                    }
                }
                catch (Exception e)
                {
                    // FileBackupProcess has already recorded the failure before it throws, so this
                    // only shows the message and stops the later uploads.
                    Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                    {
                        ViewLogic.ShowMessage(this, e.Message);
                    }));
                    hasNetOrServerError = true;
                }

                // The worker blocks here after finishing a file while the close confirmation is
                // open; the closing handler's Set releases it.
                if (processPause)
                {
                    backupAutoHandler.WaitOne();
                }
            }

            int repeatFileCount = nameRepeatedBackupFileList.Count;
            // With an error, or with no conflicts, the run ends now. Otherwise isBackuping stays
            // true and the conflict panel waits for the user's choice.
            if (hasNetOrServerError || repeatFileCount == 0)
            {
                isBackuping = false;
                ShowFileDealResultWindow();
            }
            else
            {
                // The panel and the count text are passed as arguments to the delegate, which
                // shows how many files need a decision.
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action<StackPanel, TextBlock>((fileNameDealContent, repeatFileCountViewText) =>
                {
                    if (repeatFileCount > 0)
                    {
                        repeatFileCountViewText.Text = repeatFileCount.ToString();
                        fileNameDealContent.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        fileNameDealContent.Visibility = Visibility.Hidden;
                    }
                }), RepeatFileExistsContent, txtRepeatFileCount);
            }
        }
        /// <summary>
        /// 文件备份处理
        /// </summary>
        /// <param name="item"></param>
        /// <param name="newFileName"></param>
        /// <param name="backupMode"></param>
        /// <returns></returns>
        private async Task FileBackupProcess(BackupFileItemModel item, string newFileName, FileBackupMode backupMode)
        {
            // Without a stored login token the file is recorded as failed and the exception makes
            // the caller stop uploading. The progress count is not advanced in that case.
            if (string.IsNullOrWhiteSpace(UserAccountMemoryHelper.GetToken()))
            {
                string disconnectedMessage = (string)FindResource("backupFileUserDisConnectedBackupTerminated");
                AddBackupFailFileToList(item, disconnectedMessage);
                throw new Exception(disconnectedMessage);
            }
            // Ignore mode, reached only from the conflict passes, skips the upload but still
            // counts as a processed file for progress.
            if (backupMode != FileBackupMode.Ignore)
            {
                var (status, serverError, backupExceptionMessage) = await FileBackupThenReturnStatus(item.FileId.ToString(), newFileName, backupMode);
                if (status)
                {
                    backupSuccessFileCount++;
                    item.BackupState = 0;
                    item.BackupErrorMessage = backupExceptionMessage;
                }
                else
                {
                    item.BackupState = 1;
                    item.BackupErrorMessage = backupExceptionMessage;
                    AddBackupFailFileToList(item, backupExceptionMessage);
                    // Only a missing response marks a server error, and it ends the pass. A
                    // rejection by the server fails just this file.
                    if (serverError)
                    {
                        throw new Exception((string)FindResource("backupFileNetWorkErrorBackupTerminated"));
                    }
                }
            }
            else
            {
                //跳过本地文件夹文件
                IgnoredFileCount++;
            }
            backupedFileCount++;
            // The progress is the number of processed files over the input total, truncated: with
            // 3 of 8 done, 0.375 × 100 = 37.5, so the bar shows 37%.
            int percentNumber = (int)((1.0 * backupedFileCount / TotalBackupFileCount) * 100);
            BindViewData(percentNumber);
        }
        /// <summary>
        /// 文件备份
        /// </summary>
        /// <param name="fileIdString"></param>
        /// <param name="newFileNameWithWorkFolder"></param>
        /// <param name="backupMode"></param>
        /// <returns></returns>
        private async Task<(bool status, bool isServerError, string errorMessage)> FileBackupThenReturnStatus(string fileIdString, string newFileNameWithWorkFolder, FileBackupMode backupMode, ProgressMessageHandler msgHandler = null)
        {
            // Starts as the unknown-error text; the catch blocks, a rejected result or the length
            // check replace it.
            string errorMessage = FindResource("cloudOperateUnknownError") as string;
            bool isServerError = false;
            bool status;
            // Names longer than the configured limit are failed locally, without a request, and
            // are not a server error, so the pass goes on.
            if (newFileNameWithWorkFolder.Length <= FileManageLimitDataConfig.BackupToCloudFileNameMaxLength)
            {
                HttpResponse response = null;
                NetBean<Dictionary<string, string>> bean = null;
                try
                {
                    (response, bean) = await LocalFileHelper.BackupFileItem(fileIdString, backupFileModel, newFileNameWithWorkFolder, backupMode, msgHandler);
                }
                catch (System.Net.Http.HttpRequestException)
                {
                    errorMessage = (string)FindResource("loginStatusNetworkError");
                }
                catch (System.Net.WebException)
                {
                    errorMessage = (string)FindResource("loginStatusNetworkError");
                }
                catch (SocketException)
                {
                    errorMessage = (string)FindResource("loginStatusNetworkError");
                }
                catch (Exception e)
                {
                    errorMessage = (string)FindResource("loginStatusServerError");
                    KDLogger.RalteTecLogger.Error(e.Message);
                }
                // If any catch ran, response and bean stay null, so the result is a failure that
                // counts as a server error, whatever the exception type was.
                if (response != null && bean != null)
                {
                    if (bean.IsOk())
                    {
                        status = true;
                    }
                    else
                    {
                        status = false;
                        // The server answered but rejected the file; its own message becomes the
                        // failure reason.
                        errorMessage = bean.Message;
                    }
                }
                else
                {
                    status = false;
                    isServerError = true;
                }
            }
            else
            {
                status = false;
                errorMessage = string.Format((string)FindResource("cloudBackupFileLengthToLong"), FileManageLimitDataConfig.BackupToCloudFileNameMaxLength);
            }
            return (status, isServerError, errorMessage);
        }
        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 替换按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnReplaceFile_Click(object sender, RoutedEventArgs e)
        {
            // Uploads every conflicting file over the existing cloud file of the same name.
            AutoDealMethod(FileBackupMode.Overwrite);
        }
        /// <summary>
        /// 自动重命名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAutoRename_Click(object sender, RoutedEventArgs e)
        {
            // Uploads every conflicting file in auto-rename mode instead of replacing the cloud
            // copy.
            AutoDealMethod(FileBackupMode.AutoReName);
        }
        /// <summary>
        /// 自动处理方式
        /// </summary>
        /// <param name="mode"></param>
        private void AutoDealMethod(FileBackupMode mode)
        {
            // Hiding the panel keeps the user from starting a second conflict pass while this one
            // runs.
            RepeatFileExistsContent.Visibility = Visibility.Hidden;
            Task.Factory.StartNew(
                async () =>
                {
                    isBackuping = true;

                    // Pairs every conflicting file with the single chosen mode, in the same shape
                    // the manual dialog returns.
                    var repeatList = new List<(BackupFileItemModel item, FileBackupMode mode)>();
                    foreach (var item in nameRepeatedBackupFileList)
                    {
                        repeatList.Add((item, mode));
                    }
                    try
                    {
                        await RepeatFileBackupDealProcess(repeatList);
                    }
                    catch (Exception e)
                    {
                        // A failure in the conflict pass is reported over the main window, and the
                        // pass still ends with the result window below.
                        MessageDisplay.Show(System.Windows.Application.Current.MainWindow, e.Message);
                    }
                    // Cleared before the result window opens, so the close it triggers skips both
                    // the confirmation and the termination window.
                    isBackuping = false;

                    Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                    {
                        ShowFileDealResultWindow();
                    }));

                }
            );
        }
        /// <summary>
        /// 手动处理按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnManualDecision_Click(object sender, RoutedEventArgs e)
        {
            // Starts the ignore count from zero before the manual dialog, whose choices may mark
            // files as ignored.
            IgnoredFileCount = 0;
            var nameConflictSolveWindow = new NameConflictSolveWindow(nameRepeatedBackupFileList, AllRepeatCloudFileInfoList)
            {
                Owner = this
            };
            bool? dialogResult = nameConflictSolveWindow.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                RepeatFileExistsContent.Visibility = Visibility.Hidden;
                // Holds the user's choice of mode for each conflicting file; it is handed to the
                // task as its state object and cast back inside.
                List<(BackupFileItemModel backupFileItem, FileBackupMode backupMode)> reBackupList = nameConflictSolveWindow.ReBackupList;
                Task.Factory.StartNew(async list =>
                {
                    isBackuping = true;
                    var remainingFileList = list as List<(BackupFileItemModel backupFileItem, FileBackupMode backupMode)>;
                    await RepeatFileBackupDealProcess(remainingFileList);
                    isBackuping = false;

                    Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                    {
                        ShowFileDealResultWindow();
                    }));

                }, reBackupList, cancelTokenSource.Token);
            }
            else
            {
                // After the dialog is cancelled the panel appears again, so the user can pick
                // another way to settle the conflicts.
                RepeatFileExistsContent.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 重复文件备份处理
        /// </summary>
        /// <param name="repeatList"></param>
        /// <returns></returns>
        private async Task RepeatFileBackupDealProcess(List<(BackupFileItemModel item, FileBackupMode mode)> repeatList)
        {
            if (repeatList.Count > 0)
            {

                // Clears any leftover signal so that a later pause really blocks, unless
                // ExistBackup has already closed the handle.
                if (!backupAutoHandler.SafeWaitHandle.IsClosed)
                {
                    backupAutoHandler.Reset();
                }

                bool hasNetOrServerError = false;
                foreach (var cell in repeatList)
                {
                    string itemFileName = FileNameLogic.GenericNewBackupFileName(cell.item.WorkFolderName, cell.item.FileName);
                    if (!hasNetOrServerError)
                    {
                        try
                        {
                            await FileBackupProcess(cell.item, itemFileName, cell.mode);
                            // Ignored files count as done even though nothing was uploaded, so
                            // they are not listed as remaining when the run is ended early.
                            if (cell.mode == FileBackupMode.Ignore || cell.item.BackupState == 0)
                            {
                                backupSuccessFileList.Add(cell.item);
                            }
                        }
                        catch (Exception e)
                        {
                            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                            {
                                ViewLogic.ShowMessage(this, e.Message);
                            }));
                            hasNetOrServerError = true;
                        }

                        if (processPause)
                        {
                            backupAutoHandler.WaitOne();
                        }
                        
                    }
                    else
                    {
                        // After a network or server error, the remaining conflicting files are
                        // recorded as network failures without upload attempts.
                        AddBackupFailFileToList(cell.item, (string)FindResource("loginStatusNetworkError"));
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// 将备份失败的文件添加到备份失败文件列表中
        /// </summary>
        /// <param name="item"></param>
        /// <param name="errorMessage"></param>
        private void AddBackupFailFileToList(BackupFileItemModel item, string errorMessage)
        {
            // Every failure is recorded with Overwrite mode, whatever mode was used for the
            // attempt.
            backupFailFileList.Add(new FailedBackupFileItemModel() { BackupFileItem = item, ErrorMessage = errorMessage, BackupMode = FileBackupMode.Overwrite });
        }
        /// <summary>
        /// 绑定界面数据
        /// </summary>
        private void BindViewData(int percentNumber)
        {
            // The update is queued to the UI thread at Background priority. The lambda sets the
            // controls through the fields, using the captured percent value.
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action<ProgressBar, TextBlock>((bar, percent) =>
            {
                backupProgress.Value = percentNumber;
                backupPercentage.Text = $"{percentNumber}%";
            }), backupProgress, backupPercentage);
        }
        /// <summary>
        /// 显示备份完成后处理方式界面
        /// </summary>
        private void ShowFileDealResultWindow()
        {
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
                // Any failure leads to the result window, which gets the total, the success count
                // and the failure list; this window is hidden behind it.
                if (backupFailFileList.Count > 0)
                {
                    var resultWindow = new BackupResultWindow(TotalBackupFileCount, backupSuccessFileCount, backupFailFileList);
                    resultWindow.Owner = this;
                    resultWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    this.Hide();
                    resultWindow.ShowDialog();
                }
                else
                {                    
                    Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                    {
                        this.Hide();
                        // The success alert reports the input count minus the ignored files. With
                        // 10 files and 2 ignored it shows 8, then raises the success event and
                        // closes.
                        var alertWindow = new AlertWindow(string.Format((string)FindResource("cloudOperateBackupSuccessResult"), Environment.NewLine, backupFileList.Count - IgnoredFileCount)) { Owner = this };
                        alertWindow.ShowDialog();
                        fileBackupSuccessHandler?.Invoke();
                        this.Close();
                    }));
                }
            }));
        }
        /// <summary>
        /// 获取云端资源重复信息集合
        /// </summary>
        /// <returns></returns>
        private async Task<(string fileGetMessage, List<CloudFileItemModel> repeatFileInfoList)> GetCloudRepeatFileInfomationListAsync()
        {
            string fileGetMessage = string.Empty;
            List<CloudFileItemModel> repeatFileInfoList = null;
            // Builds the same generated names that the backup pass later uses, so the names
            // returned by the cloud match directly.
            List<string> fileNameList = new List<string>();
            foreach (var backupItem in backupFileList)
            {
                string fileName = FileNameLogic.GenericNewBackupFileName(backupItem.WorkFolderName, backupItem.FileName);
                fileNameList.Add(fileName);
            }
            var (response, bean) = await CloudFileResultHelper.GetRepeatFileInfomationListByFileNameReslut(fileNameList);            
            // A failed response, empty data or a rejected result each leave the list null and set
            // a message; only an accepted result fills the list.
            if (!response.IsSuccess)
            {
                fileGetMessage = (string)FindResource("loginStatusNetworkError");
            }
            else if (bean.Data == null)
            {
                fileGetMessage = (string)FindResource("loginStatusServerError");
            }
            else if (bean.IsOk())
            {
                repeatFileInfoList = bean.Data;
            }
            else
            {
                fileGetMessage = bean.Message;
            }
            return (fileGetMessage, repeatFileInfoList);
        }
        /// <summary>
        /// 关闭回调函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileBackupWindow_Closing(object sender, CancelEventArgs e)
        {
            // While work is running or waiting, closing pauses the worker and asks for
            // confirmation first.
            if (isBackuping)
            {
                var confirmWindow = new ConfirmWindow((string)FindResource("lfsWorkFolderBackupCancel"));
                confirmWindow.Owner = this;
                confirmWindow.lblTitle.Content = (string)FindResource("lfsWorkFolderBackupTitle");
                if (backupAutoHandler.SafeWaitHandle.IsInvalid)
                {
                    backupAutoHandler.Reset();
                }
                // The worker stops after its current file for as long as the confirmation dialog
                // stays open.
                processPause = true;
                var dialogResult = confirmWindow.ShowDialog();
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    ExistBackup(e);
                }
                else
                {
                    // The user chose to continue: the pause is cleared, the worker is released and
                    // the close is cancelled.
                    processPause = false;
                    if (!backupAutoHandler.SafeWaitHandle.IsClosed)
                    {
                        backupAutoHandler.Set();
                    }
                    e.Cancel = true;
                }
            }
            else
            {
                ExistBackup(e);
            }

        }
        /// <summary>
        /// 退出共相关
        /// </summary>
        /// <param name="e"></param>
        private void ExistBackup(CancelEventArgs e)
        {
            // Cancels the token and closes the event handle; the conflict passes check IsClosed
            // before they call Reset.
            cancelTokenSource.Cancel();
            if (!backupAutoHandler.SafeWaitHandle.IsClosed)
            {
                backupAutoHandler.Close();
            }
            // Only a run that was interrupted shows the termination window, which lists the input
            // files not in the success list, owned by the main window because this one is hidden.
            if (isBackuping)
            {
                var faileLeft = backupFileList.Except(backupSuccessFileList);
                this.Hide();
                var faileTerminationWindowd = new FileTerminationResultWindow(faileLeft, backupFileList.Count, backupSuccessFileList.Count);
                faileTerminationWindowd.Owner = System.Windows.Application.Current.MainWindow;
                faileTerminationWindowd.ShowDialog();
            }
            // Lets the close go ahead in every path that reaches this method.
            e.Cancel = false;
        }
    }
}
