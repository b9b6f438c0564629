/*
 * Shows progress while failed backups are retried, in a dialog owned by a BackupResultWindow. The
 * owner's progress events drive the bar and the percentage text, and they close the dialog once
 * the finished count reaches the total. Closing while a backup is still running pauses it and asks
 * the user to confirm. BackupStateChanged then reports either the end of the backup or its
 * resumption; closing after completion reports the end directly. The int-count constructor must be
 * used, because it sets the total that the progress handler divides by.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using RalteTec.WpfForm.EventHandlers;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// BackupRetryProgressWindow.xaml 的交互逻辑
    /// </summary>
    public partial class BackupRetryProgressWindow : Window
    {
        public BackupRetryProgressWindow()
        {
            InitializeComponent();
            Loaded += BackupRetryProgressWindow_Loaded;
            Closing += BackupRetryProgressWindow_Closing;
        }

        #region Event
        public event BackupStateChangeEventHandler BackupStateChanged;

        private int totalRetryBackupFileCount;
        #endregion

        #region Property
        //是否真在备份
        public bool IsBackuping { get; set; }
        //是否暂停
        public bool ProcessPause { get; set; }
        #endregion

        /// <summary>
        /// Owner must be assigned before the window loads; if it is not a BackupResultWindow, no
        /// progress events are ever received.
        /// </summary>
        private void BackupRetryProgressWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var owner = this.Owner as BackupResultWindow;
            if (owner != null)
            {
                owner.ProgessChanged += Owner_ProgessChanged;
            }
        }

        private void Owner_ProgessChanged(object sender, BackupProgressChangeEventArgs e)
        {
            this.backupProgress.Value = e.BackupFinishFileCount;
            // Integer math truncates: 3 of 8 files gives 300 / 8 = 37, shown as "37%".
            this.backupPercentage.Text = (e.BackupFinishFileCount * 100 / totalRetryBackupFileCount).ToString() + "%";
            if (e.BackupFinishFileCount == totalRetryBackupFileCount)
            {
                // Clearing the flag first makes the Close below take the no-prompt branch of the
                // Closing handler, which reports BackupEnd.
                IsBackuping = false;

                this.Close();
            }
        }

        /// <summary>
        /// Sets the total used as the bar maximum, the displayed count and the percentage divisor,
        /// and marks the backup as running.
        /// </summary>
        public BackupRetryProgressWindow(int totalFileCount) : this()
        {
            this.totalRetryBackupFileCount = totalFileCount;
            this.backupProgress.Maximum = totalFileCount;
            this.txtTotalBackupFileCount.Text = totalRetryBackupFileCount.ToString();
            IsBackuping = true;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BackupRetryProgressWindow_Closing(object sender, CancelEventArgs e)
        {
            //用户点击备份进度窗口的关闭按钮后，如果备份还在持续则 给予提示，提示当前还在备份将会暂停
            if (IsBackuping)
            {

                // The pause is raised before the confirmation dialog opens, so the backup stays
                // paused while the user decides.
                BackupStateChanged?.Invoke(sender, new BackupStateChangeEventArgs(BackupState.BackupPause));
                var confirm = new ConfirmWindow((string)this.FindResource("lfsWorkFolderBackupCancel"))
                {
                    Owner = this
                };
                confirm.lblTitle.Content = (string)this.FindResource("lfsWorkFolderBackupTitle");
                this.ProcessPause = true;
                if (confirm.ShowDialog() == true)
                {
                    BackupStateChanged?.Invoke(sender, new BackupStateChangeEventArgs(BackupState.BackupEnd));
                    e.Cancel = false;
                }
                else
                {
                    // Declining the prompt resumes the backup and cancels the close, leaving the
                    // window open.
                    BackupStateChanged?.Invoke(sender, new BackupStateChangeEventArgs(BackupState.Backuping));
                    ProcessPause = false;
                    e.Cancel = true;
                }

            }
            //已用户不知道如何操作备份进度，在备份完成后直接点击备份进度窗口右上角关闭备份进度的问题
            else
            {
                BackupStateChanged?.Invoke(sender, new BackupStateChangeEventArgs(BackupState.BackupEnd));
                e.Cancel = false;
            }
            
        }

    }
}
