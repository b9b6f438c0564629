/*
 * Backs up a list of local files to cloud storage on a background task, showing progress and then
 * a result window. The constructor stores the list and starts BackupLocalFileList. That method
 * first asks the server which derived backup names already exist, then uploads each valid,
 * non-conflicting file in Overwrite mode through FileBackupProcess and FileBackupThenReturnStatus,
 * collecting successes and failures. Files whose names conflict are held back; if no network or
 * server error occurred, a panel lets the user overwrite all, auto-rename all or decide per file,
 * and those choices run through RepeatFileBackupDealProcess. Both loops share the result lists,
 * the counters and the pause flag, cancellation token and AutoResetEvent that the Closing handler
 * uses to hold a loop while a stop is confirmed. ShowFileDealResultWindow ends a run with either
 * the failure result window or a success alert that raises FileBackupSuccessHandler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Handlers;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RalteTec.WpfForm.FetchData;
using RalteTec.WpfForm.FileMonitor.Impl;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// FileBackupWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FileBackupWindow : Window
    {
        /// <summary>
        /// 终止备份的令牌
        /// </summary>
        private readonly CancellationTokenSource cancelTokenSource = new CancellationTokenSource();

        /// <summary>
        /// 备份是否进行中
        /// </summary>
        private bool isBackuping = false;

        /// <summary>
        /// 自动处理的事件信号
        /// </summary>
        private readonly AutoResetEvent backupAutoHandler = new AutoResetEvent(false);

        /// <summary>
        /// 进度是否暂停
        /// </summary>
        private bool processPause = false;

        /// <summary>
        /// 备份成功的文件列表
        /// </summary>
        private readonly List<BackupFileItemModel> backupSuccessFileList = new List<BackupFileItemModel>();

        /// <summary>
        /// 备份文件操作模型
        /// </summary>
        private readonly LocalFileDBImpl backupFileModel = new LocalFileDBImpl();

        /// <summary>
        /// 备份文件名称重复的文件列表
        /// </summary>
        private readonly List<BackupFileItemModel> nameRepeatedBackupFileList = new List<BackupFileItemModel>();

        /// <summary>
        /// 备份失败的文件列表
        /// </summary>
        private readonly List<FailedBackupFileItemModel> backupFailFileList = new List<FailedBackupFileItemModel>();

        /// <summary>
        /// 备份文件信息列表
        /// </summary>
        private readonly List<BackupFileItemModel> backupFileList;

        /// <summary>
        /// 备份成功文件的数量
        /// </summary>
        private int backupedFileCount;
        /// <summary>
        /// Counts files that FileBackupProcess handled in Ignore mode without uploading; the
        /// success alert subtracts it from the total, and the manual conflict path resets it to
        /// zero first.
        /// </summary>
        private int IgnoredFileCount;

        /// <summary>
        /// 符合操作的文件数量
        /// </summary>
        private int backupSuccessFileCount;

        /// <summary>
        /// 总共备份成功的文件数量
        /// </summary>
        private readonly int TotalBackupFileCount;

        /// <summary>
        /// 云端中和备份文件名称冲突的文件信息列表(缓存)
        /// </summary>
        private List<CloudFileItemModel> AllRepeatCloudFileInfoList { get; set; } = null;

        /// <summary>
        /// 备份文件成功之后的回调事件
        /// </summary>
        public event FileBackupSuccessHandler FileBackupSuccessHandler;

        /// <summary>
        /// 初始化
        /// </summary>
        public FileBackupWindow()
        {
            InitializeComponent();
            // Every close path, including BtnClose and the Close calls after errors or success,
            // goes through this handler, which decides between a confirmation prompt and
            // ExistBackup.
            this.Closing += this.FileBackupWindow_Closing;
        }

        /// <summary>
        /// 初始化 文件备份
        /// </summary>
        /// <param name="fileList">备份文件路径列表</param>
        public FileBackupWindow(List<BackupFileItemModel> fileList) : this()
        {
            this.backupFileList = fileList;
            // Fixed at construction, so conflicting files processed later still count against the
            // same total when the progress percentage and the result windows are computed.
            this.TotalBackupFileCount = this.backupFileList.Count;
            this.txtTotalBackupFileCount.Text = this.TotalBackupFileCount.ToString();
            // Work starts from the constructor, before the window is shown; all later UI updates
            // reach the window through Dispatcher.Invoke.
            this.BackupLocalFile();
        }

        /// <summary>
        /// 备份文件夹里所有文件
        /// </summary>
        private void BackupLocalFile()
        {
            // StartNew with an async lambda hands back a Task that wraps the inner one, so nothing
            // outside ever observes failures. Every exception is handled inside the lambda. Given
            // here, the token only stops a task not yet started; the loops check it after each file.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    // A failed cloud name lookup surfaces here as the exception thrown inside
                    // BackupLocalFileList, as does anything not caught per file.
                    await this.BackupLocalFileList();
                }
                catch (Exception ex)
                {
                    KDLogger.RalteTecLogger.Error(ex.Message);
                    // Cancelling first makes ShowFileDealResultWindow return early and the loops
                    // stop. Clearing isBackuping makes the Close below skip the confirmation and
                    // the termination result window in ExistBackup.
                    this.cancelTokenSource.Cancel();
                    this.isBackuping = false;
                    // Close and the message box must run on the UI thread, so they are marshalled
                    // through the dispatcher from this worker task.
                    this.Dispatcher.Invoke(() =>
                    {
                        ViewLogic.ShowMessage(this, ex.Message);
                        this.Close();
                    });
                }
            }, this.cancelTokenSource.Token);
        }

        /// <summary>
        /// 备份文件夹里所有文件的处理
        /// </summary>
        private async Task BackupLocalFileList()
        {
            this.backupSuccessFileList.Clear();//先清空
            this.isBackuping = true;
            (string fileGetMessage, List<CloudFileItemModel> cloudRepeatFileInfoList) = await GetCloudRepeatFileInfomationListAsync();
            // Cached before the error check so the manual conflict window can use it; when the
            // lookup failed it is null, and the throw below comes before the null list would be
            // dereferenced.
            this.AllRepeatCloudFileInfoList = cloudRepeatFileInfoList;
            if (!string.IsNullOrEmpty(fileGetMessage))
            {
                throw new Exception(fileGetMessage);
            }
            // Only names are compared, by exact string equality; e.g. if the cloud returns one
            // entry whose name equals a file's derived name, that file is deferred to the conflict
            // step.
            var repeatFileNameList = cloudRepeatFileInfoList.Select(s => s.FileName).ToList();
            bool hasNetOrServerError = false;
            foreach (BackupFileItemModel item in this.backupFileList)
            {
                // Derived the same way as in GetCloudRepeatFileInfomationListAsync, so the name
                // matches the ones sent to the server for the conflict lookup.
                var newBackupFileName = FileNameLogic.GenericNewBackupFileName(item.WorkFolderName, item.FileName);
                bool flag = ChemCommonHelpTool.CheckChemFileIsCorrect(System.IO.Path.Combine(item.FileFolderPath, item.FileName), false);
                // Files rejected here go straight to the failure list and never advance
                // backupedFileCount or the progress bar.
                if (!flag)
                {
                    this.AddBackupFailFileToList(item, (string)this.FindResource("backupFileError"));
                    continue;
                }

                //冲突过滤掉
                if (repeatFileNameList.Count > 0 && repeatFileNameList.Contains(newBackupFileName))
                {
                    this.nameRepeatedBackupFileList.Add(item);
                    continue;
                }
                // After the first network or server error no further uploads are tried, but
                // invalid and conflicting files are still classified first, and every other
                // remaining file is recorded as a network failure.
                if (hasNetOrServerError)
                {
                    this.AddBackupFailFileToList(item, (string)this.FindResource("loginStatusNetworkError"));
                    continue;
                }
                try
                {
                    // Non-conflicting names are always uploaded in Overwrite mode;
                    // FileBackupProcess sets BackupState to 0 on success, which decides whether
                    // the item joins the success list.
                    await this.FileBackupProcess(item, newBackupFileName, FileBackupMode.Overwrite);
                    if (item.BackupState == 0)
                    {
                        this.backupSuccessFileList.Add(item);
                    }
                }
                catch (Exception ex)
                {
                    // FileBackupProcess throws only for a missing login token or a server/network
                    // failure, and in both cases has already added the item to the failure list,
                    // so here the message is only shown and the error flag set.
                    this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
                    {
                        ViewLogic.ShowMessage(this, ex.Message);
                    }));
                    hasNetOrServerError = true;
                }
                // processPause is set by the Closing handler while its confirmation dialog is
                // open; this worker then blocks after finishing the current file until the
                // dialog's outcome sets the event.
                if (this.processPause)
                {
                    this.backupAutoHandler.WaitOne();
                }
                // A stop confirmed in the close dialog ends the loop here.
                if (this.cancelTokenSource.IsCancellationRequested)
                {
                    return;
                }
            }
            int repeatFileCount = this.nameRepeatedBackupFileList.Count;
            // With an error, deferred conflicts stay in neither result list;
            // ShowFileDealResultWindow later adds them as network failures. With no conflicts the
            // run is finished.
            if (hasNetOrServerError || repeatFileCount == 0)
            {
                this.isBackuping = false;
                this.ShowFileDealResultWindow();
            }
            else
            {
                // Only reached with at least one conflict; the panel shows the count and offers
                // the buttons that call AutoDealMethod or open the manual window. isBackuping
                // stays true meanwhile, so closing the window prompts.
                this.Dispatcher.Invoke(DispatcherPriority.Background, new Action<StackPanel, TextBlock>((fileNameDealContent, repeatFileCountViewText) =>
                {
                    if (repeatFileCount > 0)
                    {
                        repeatFileCountViewText.Text = repeatFileCount.ToString();
                        fileNameDealContent.Visibility = Visibility.Visible;
                    }
                    //文件备份名称 无冲突
                    else
                    {
                        fileNameDealContent.Visibility = Visibility.Hidden;
                    }
                }), this.RepeatFileExistsContent, this.txtRepeatFileCount);
            }
        }

        /// <summary>
        /// 处理单笔文件的备份
        /// </summary>
        /// <param name="item">文件信息</param>
        /// <param name="newFileName">文件备份新名称</param>
        /// <param name="backupMode">备份方式</param>
        private async Task FileBackupProcess(BackupFileItemModel item, string newFileName, FileBackupMode backupMode)
        {
            // Without a token the item is recorded as failed and the exception makes the calling
            // loop treat it like a network error, so all remaining files become failures.
            if (string.IsNullOrWhiteSpace(UserAccountMemoryHelper.GetToken()))
            {
                this.AddBackupFailFileToList(item, (string)this.FindResource("backupFileUserDisConnectedBackupTerminated"));
                throw new Exception((string)this.FindResource("backupFileUserDisConnectedBackupTerminated"));
            }

            // Ignore mode uploads nothing and leaves BackupState unchanged, but still advances
            // backupedFileCount and the progress bar below.
            if (backupMode == FileBackupMode.Ignore)
            {
                this.IgnoredFileCount++;
            }
            else
            {
                (bool isSuccess, bool IsServerError, string backupFileMwssage) = await this.FileBackupThenReturnStatus(item.FileId.ToString(), newFileName, backupMode);
                if (isSuccess)
                {
                    this.backupSuccessFileCount++;
                    item.BackupState = 0;
                    item.BackupErrorMessage = backupFileMwssage;
                }
                else
                {
                    // The failure is recorded before the possible throw, so a file that hit a
                    // server error appears in the failure list and the caller does not add it
                    // again.
                    item.BackupState = 1;
                    item.BackupErrorMessage = backupFileMwssage;
                    this.AddBackupFailFileToList(item, backupFileMwssage);
                    //遇到网络错误 终止备份
                    if (IsServerError)
                    {
                        throw new Exception((string)this.FindResource("backupFileNetWorkErrorBackupTerminated"));
                    }
                }
            }

            //备份文件数 加1
            this.backupedFileCount++;
            //备份进度显示
            int percentNumber = (int)((double)this.backupedFileCount / (double)this.TotalBackupFileCount * 100);
            this.BindViewData(percentNumber);
        }

        /// <summary>
        /// 文件备份(备份文件 返回单挑文件备份成功or失败)
        /// </summary>
        /// <param name="fileIdString">文件Id</param>
        /// <param name="newFileNameWithWorkFolder">备份到云端文件夹的名称</param>
        /// <param name="backupMode">备份模式</param>
        /// <param name="msgHandler">请求进度处理实例</param>
        private async Task<(bool isSuccess, bool IsServerError, string backupFileMwssage)> FileBackupThenReturnStatus(string fileIdString, string newFileNameWithWorkFolder, FileBackupMode backupMode, ProgressMessageHandler msgHandler = null)
        {
            // Kept as the message only when the call returns without throwing but yields a null
            // response or bean; each catch below replaces it.
            string errorMessage = this.FindResource("cloudOperateUnknownError") as string;
            bool isServerError = false; //是否获取到错误请求
            bool success;

            // Overlong names fail here without setting isServerError, so the loop continues with
            // the next file.
            if (newFileNameWithWorkFolder.Length <= PublicClass.FileManageLimitDataConfig.BackupToCloudFileNameMaxLength)
            {
                HttpResponse responseBody = null;
                NetBean<Dictionary<string, string>> responseResultBean = null;
                try
                {
                    (responseBody, responseResultBean) = await LocalFileHelper.BackupFileItem(fileIdString, backupFileModel, newFileNameWithWorkFolder, backupMode, msgHandler);
                }
                catch (HttpRequestException)
                {
                    errorMessage = (string)this.FindResource("loginStatusNetworkError");
                }
                catch (System.Net.WebException)
                {
                    errorMessage = (string)this.FindResource("loginStatusNetworkError");
                }
                catch (SocketException)
                {
                    errorMessage = (string)this.FindResource("loginStatusNetworkError");
                }
                catch (Exception e)
                {
                    errorMessage = (string)this.FindResource("loginStatusServerError");
                    KDLogger.RalteTecLogger.Error(e.Message);
                }

                // Both parts must be present to count as an answer; an answer that is not OK is a
                // per-file failure carrying the server's message and does not stop the run.
                if (responseBody != null && responseResultBean != null)
                {
                    if (responseResultBean.IsOk())
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                        errorMessage = responseResultBean.Message;
                    }
                }
                else
                {
                    #region 服务器错误 || 网络或Server错误  备份操作中止

                    // A missing response is treated as a server or network failure, which makes
                    // FileBackupProcess throw and halts the remaining uploads.
                    success = false;
                    isServerError = true;
                    #endregion
                }
            }
            else
            {
                success = false;
                // The resource string is a format template that receives the maximum name length.
                errorMessage = string.Format(((string)this.FindResource("cloudBackupFileLengthToLong")), PublicClass.FileManageLimitDataConfig.BackupToCloudFileNameMaxLength);
            }

            return (success, isServerError, errorMessage);
        }

        /// <summary>
        /// 备份进度条关闭按钮（备份一定进行中）
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            //终止备份 & 关闭窗口
            this.Close();
        }

        /// <summary>
        /// 替换文件
        /// </summary>
        private void BtnReplaceFile_Click(object sender, RoutedEventArgs e) => this.AutoDealMethod(FileBackupMode.Overwrite);

        /// <summary>
        /// 自动重命名
        /// </summary>
        private void BtnAutoRename_Click(object sender, RoutedEventArgs e) => AutoDealMethod(FileBackupMode.AutoReName);
        /// <summary>
        /// Applies one mode to every deferred conflicting file and runs them on a background task,
        /// then always shows the result window, even after an exception from the loop.
        /// </summary>
        private void AutoDealMethod(FileBackupMode mode)
        {
            this.RepeatFileExistsContent.Visibility = Visibility.Hidden;
            Task.Factory.StartNew(async () =>
           {
               // Set again so that closing the window during the conflict pass asks for
               // confirmation.
               this.isBackuping = true;
               List<(BackupFileItemModel item, FileBackupMode backupMode)> repeatBackupFileList = new List<(BackupFileItemModel item, FileBackupMode backupMode)>();
               foreach (var item in this.nameRepeatedBackupFileList)
               {
                   repeatBackupFileList.Add(new ValueTuple<BackupFileItemModel, FileBackupMode>(item, mode));
               }

               try
               {
                   await this.RepeatFileBackupDealProcess(repeatBackupFileList);
               }
               catch (Exception ex)
               {
                   RalteTec.WpfForm.PublicClass.MessageDisplay.Show(Application.Current.MainWindow, ex.Message);
               }
               // Cleared before the result window so the Close it may trigger goes through
               // ExistBackup without prompting.
               this.isBackuping = false;
               this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
              {
                  this.ShowFileDealResultWindow();
              }));
           }
            );
        }

        /// <summary>
        /// 手动处理
        /// </summary>
        private void BtnManualDecision_Click(object sender, RoutedEventArgs e)
        {
            // Reset because per-file choices in the manual window may use Ignore mode, which
            // FileBackupProcess counts again from zero.
            this.IgnoredFileCount = 0;
            // The dialog receives the deferred files and the cached cloud entries with the same
            // names.
            NameConflictSolveWindow nameConflictSolveWindow = new NameConflictSolveWindow(this.nameRepeatedBackupFileList, this.AllRepeatCloudFileInfoList);
            nameConflictSolveWindow.Owner = this;
            bool? dialogResult = nameConflictSolveWindow.ShowDialog();
            // Only an explicit true proceeds; otherwise the files stay deferred, the panel
            // reappears and the user can choose again.
            if (dialogResult != null && dialogResult == true)
            {
                this.RepeatFileExistsContent.Visibility = Visibility.Hidden;
                List<(BackupFileItemModel item, FileBackupMode backupMode)> modeList = nameConflictSolveWindow.ReBackupList;
                // The chosen list is passed as the StartNew state object and cast back inside the
                // lambda.
                Task.Factory.StartNew(async list =>
                {
                    this.isBackuping = true;
                    List<(BackupFileItemModel item, FileBackupMode backupMode)> repeatList = list as List<(BackupFileItemModel item, FileBackupMode backupMode)>;
                    await this.RepeatFileBackupDealProcess(repeatList);
                    this.isBackuping = false;
                    this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate
                   {
                       this.ShowFileDealResultWindow();
                   }));
                }, modeList, this.cancelTokenSource.Token);
            }
            else
            {
                //没有保存 回显
                this.RepeatFileExistsContent.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 带冲突的文件信息处理过程
        /// </summary>
        /// <param name="repeatList">冲突的文件列表及其处理方式</param>
        private async Task RepeatFileBackupDealProcess(List<(BackupFileItemModel item, FileBackupMode backupMode)> repeatList)
        {
            if (repeatList.Count > 0)//用户可能没有选择进行下一步 取消了操作
            {
                // Clears a signal left over from an earlier resume so a later WaitOne really
                // blocks. The guard is needed because ExistBackup closes the handle, and Reset on
                // a closed handle throws ObjectDisposedException.
                if (!this.backupAutoHandler.SafeWaitHandle.IsClosed)
                {
                    this.backupAutoHandler.Reset();
                }
                bool hasNetOrServerError = false;
                foreach ((BackupFileItemModel item, FileBackupMode backupMode) item in repeatList)
                {
                    // Recomputed with the same derivation as the first pass; the per-item mode
                    // tells the server whether to overwrite, auto-rename or skip.
                    string newFileName = FileNameLogic.GenericNewBackupFileName(item.item.WorkFolderName, item.item.FileName);

                    // Same per-file error handling, pause and cancel steps as the first pass; once
                    // an error occurred, each remaining item is only recorded as a network
                    // failure.
                    if (!hasNetOrServerError)
                    {
                        //冲突的文件进行重新备份
                        try
                        {
                            await this.FileBackupProcess(item.item, newFileName, item.backupMode);
                            if (item.item.BackupState == 0)
                            {
                                this.backupSuccessFileList.Add(item.item);
                            }
                        }
                        catch (Exception ex)
                        {
                            this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate
                            {
                                ViewLogic.ShowMessage(this, ex.Message);
                            }));
                            hasNetOrServerError = true;
                        }
                        if (this.processPause)
                        {
                            this.backupAutoHandler.WaitOne();
                        }
                        if (this.cancelTokenSource.IsCancellationRequested)
                        {
                            return;
                        }
                    }
                    else
                    {
                        this.AddBackupFailFileToList(item.item, (string)this.FindResource("loginStatusNetworkError"));
                    }
                }
            }
        }

        /// <summary>
        /// 添加备份失败的文件数据到ErrorList
        /// </summary>
        private void AddBackupFailFileToList(BackupFileItemModel item, string errorMessage)
        {
            // No duplicate check is made here; callers ensure each failing path adds an item once.
            // BackupMode is set to Overwrite whatever mode was used.
            this.backupFailFileList.Add(new FailedBackupFileItemModel
            {
                BackupFileItem = item,
                ErrorMessage = errorMessage,
                BackupMode = FileBackupMode.Overwrite,
            });
        }

        /// <summary>
        /// 绑定进度条百分比
        /// </summary>
        /// <param name="percentNumber">百分比数字</param>
        private void BindViewData(int percentNumber)
        {
            // The controls are captured in a tuple and updated on the UI thread.
            ValueTuple<ProgressBar, TextBlock> viewTuple = new ValueTuple<ProgressBar, TextBlock>(this.backupProgress, this.backupPercentage);
            // Invoke blocks the worker until the UI has applied the value, so progress updates
            // stay in file order.
            this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate
            {
                (ProgressBar bar, TextBlock percent) = viewTuple;
                bar.Value = percentNumber;
                percent.Text = $"{percentNumber}%";
            }));
        }

        /// <summary>
        /// 文件处理结果窗口 展示
        /// </summary>
        private void ShowFileDealResultWindow()
        {
            // After a confirmed stop the termination result has been shown instead.
            if (this.cancelTokenSource.IsCancellationRequested)
            {
                return;
            }
            //UI线程开始处理关闭UI窗口
            this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
            {
                // Any failure leads to the detailed result window; otherwise a success alert is
                // shown and the success event raised.
                if (this.backupFailFileList.Count > 0)
                {
                    // Files in neither list were never processed, e.g. deferred conflicts after an
                    // error: with 10 files, 6 successes and 2 failures, 2 files are still
                    // unaccounted for.
                    int notInSuccessBackupFileCount = this.TotalBackupFileCount - this.backupSuccessFileList.Count - this.backupFailFileList.Count;
                    if (notInSuccessBackupFileCount != 0)
                    {
                         //未备份成功的文件列表
                         List<BackupFileItemModel> neverHandledFiles = this.backupFileList.Where(c => !this.backupSuccessFileList.Contains(c)).ToList();
                        foreach (var item in neverHandledFiles)
                        {
                            long fileId = item.FileId;
                            bool hasAdd = false;
                            foreach (var failFile in this.backupFailFileList)
                            {
                                if (failFile.BackupFileItem.FileId == fileId)
                                {
                                    hasAdd = true;
                                    break;
                                }
                            }
                            if (!hasAdd)
                            {
                                this.AddBackupFailFileToList(item, (string)this.FindResource("loginStatusNetworkError"));
                                notInSuccessBackupFileCount--;
                            }
                            if (notInSuccessBackupFileCount == 0)
                            {
                                break;
                            }
                        }
                    }
                    BackupResultWindow backupResultWindow = new BackupResultWindow(this.TotalBackupFileCount, this.backupSuccessFileList.Count, this.backupFailFileList)
                    {
                        Owner = this.Owner,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    // The backup window is hidden rather than closed while the modal result window
                    // is shown, and FileBackupSuccessHandler is not raised on this path.
                    this.Hide();
                    backupResultWindow.ShowDialog();
                }
                else
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
                    {
                        this.Hide();
                        // The count shown is all files minus ignored ones; e.g. 5 files with 1
                        // ignored reports 4.
                        AlertWindow result = new AlertWindow(string.Format((string)this.FindResource("cloudOperateBackupSuccessResult"), System.Environment.NewLine, this.backupFileList.Count - IgnoredFileCount))
                        {
                            Owner = this
                        };
                        result.ShowDialog();
                        //备份成功
                        this.FileBackupSuccessHandler?.Invoke();
                        this.Close();
                    }));
                }
            }));
        }

        /// <summary>
        /// 获取云盘中已重复文件的信息列表(意图:在操作处理中 文件名称存在重复时 继续做具体的文件处理)
        /// </summary>
        /// <returns>获取的结果状态 云盘文件信息列表</returns>
        private async Task<(string fileGetMessage, List<CloudFileItemModel> cloudFileInfoList)> GetCloudRepeatFileInfomationListAsync()
        {
            string fileGetMessage = string.Empty;
            List<CloudFileItemModel> cloudFileInfoList = null;

            List<string> newBackupFileNames = new List<string>();
            foreach (var item in this.backupFileList)
            {
                newBackupFileNames.Add(FileNameLogic.GenericNewBackupFileName(item.WorkFolderName, item.FileName));
            }

            //冲突 带来错误 返回结果
            (HttpResponse response, NetBean<List<CloudFileItemModel>> list) = await CloudFileResultHelper.GetRepeatFileInfomationListByFileNameReslut(newBackupFileNames);
            // Three failure cases: a failed transport gives the network message, missing data the
            // server message, and a non-OK answer the server's own message. Only full success
            // returns a list, so a non-empty message always comes with a null list.
            if (!response.IsSuccess)
            {
                fileGetMessage = (string)this.FindResource("loginStatusNetworkError");
            }
            else
            {
                if (list.Data == null)
                {
                    fileGetMessage = (string)this.FindResource("loginStatusServerError");
                }
                else
                {
                    if (!list.IsOk())
                    {
                        fileGetMessage = list.Message;
                    }
                    else
                    {
                        cloudFileInfoList = list.Data;
                    }
                }
            }
            return (fileGetMessage, cloudFileInfoList);
        }


        /// <summary>
        /// 备份窗口关闭之前的处理
        /// </summary>
        private void FileBackupWindow_Closing(object sender, CancelEventArgs e)
        {
            // When no backup is running, e.g. after results were shown, the window closes directly
            // through ExistBackup.
            if (this.isBackuping)//只在备份过程中需要二次确认
            {
                ConfirmWindow confirm = new ConfirmWindow((string)this.FindResource("lfsWorkFolderBackupCancel"))
                {
                    Owner = this
                };
                confirm.lblTitle.Content = (string)this.FindResource("lfsWorkFolderBackupTitle");
                
                if (this.backupAutoHandler.SafeWaitHandle.IsInvalid) this.backupAutoHandler.Reset();
                // Set before the modal dialog so that, while it is open, the running loop blocks
                // after its current file instead of continuing.
                this.processPause = true;
                bool? IsConfirm = confirm.ShowDialog();
                if (IsConfirm != null && IsConfirm == true)
                {
                    // Confirming a stop cancels the token and, while a backup is running, shows
                    // the termination result window.
                    this.ExistBackup(e);
                }
                else
                {
                    // Declining clears the pause and sets the event, which releases a blocked
                    // worker. If none is waiting, the signal stays set until the next WaitOne or
                    // the Reset in RepeatFileBackupDealProcess.
                    this.processPause = false;
                    if (!this.backupAutoHandler.SafeWaitHandle.IsClosed)
                    {
                        this.backupAutoHandler.Set();
                    }
                    // Keeps the window open so the backup continues.
                    e.Cancel = true;
                }
            }
            else
            {
                this.ExistBackup(e);
            }
        }

        /// <summary>
        /// 终止备份文件，并跳转到文件备份结果页
        /// </summary>
        /// <param name="e">事件</param>
        private void ExistBackup(System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the token, releasing a blocked loop and closing the event stops further
            // waiting. The IsClosed checks elsewhere depend on this Close.
            this.cancelTokenSource.Cancel();
            // Cleared so a loop that has not yet reached its pause check does not block on the
            // closed event.
            this.processPause = false;
            if (!this.backupAutoHandler.SafeWaitHandle.IsClosed)
            {
                this.backupAutoHandler.Set();
                this.backupAutoHandler.Close();
            }
            if (this.isBackuping) //当前备份进行中强制关闭，需要记录备份历史，并且跳转至备份结果页面
            {
                // Except compares items with the set's equality; every file not in the success
                // list counts as failed, including never-attempted and deferred ones, e.g. 10
                // files with 4 successes hand 6 to the termination window.
                var failList = this.backupFileList.Except(this.backupSuccessFileList);
                this.Hide();
                FileTerminationResultWindow terminatedresult = new FileTerminationResultWindow(failList, this.backupFileList.Count, this.backupSuccessFileList.Count)
                {
                    Owner = Application.Current.MainWindow
                };

                terminatedresult.ShowDialog();
            }
            // Lets the window close on both the confirmed and the not-backing-up path.
            e.Cancel = false;
        }
    }
}
