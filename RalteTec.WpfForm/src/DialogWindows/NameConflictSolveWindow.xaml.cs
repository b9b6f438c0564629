/*
 * Lets the user settle name clashes between local files about to be backed up and files already in
 * the cloud. The constructor pairs the local items with a dictionary of cloud files keyed by name.
 * ShowInfo then builds one compare model per local item and binds them to the list, and check
 * changes keep the two select-all boxes in step with the rows. On confirm, each row's two check
 * marks become a FileBackupMode, which is joined back to its local item in ReBackupList before the
 * dialog returns true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RalteTec.Common;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// NameConflictSolveWindow window
    /// </summary>
    public partial class NameConflictSolveWindow
    {
        /// <summary>
        /// 备份的文件列表
        /// </summary>
        public List<(BackupFileItemModel, FileBackupMode)> ReBackupList { get; } = new List<(BackupFileItemModel, FileBackupMode)>();

        /// <summary>
        /// 重复的文件列表
        /// </summary>
        private readonly List<BackupFileItemModel> fileRepeatedBackupItemList = new List<BackupFileItemModel>();
        /// <summary>
        /// 覆盖文件备份模式字典
        /// </summary>
        private readonly Dictionary<string, FileBackupMode> reBackupFileDic = new Dictionary<string, FileBackupMode>();
        /// <summary>
        /// 云端重复文件字典
        /// </summary>
        private readonly Dictionary<string, CloudFileItemModel> cloudRepeatFileDic = new Dictionary<string, CloudFileItemModel>();
        /// <summary>
        /// 文件比较模型列表
        /// </summary>
        private readonly BackupFileCompareModelObservableCollection compareBackupFileList = new BackupFileCompareModelObservableCollection();

        /// <summary>
        /// Set while a select-all box pushes its value into every row, so the per-row handler skips
        /// its recount until the loop is done.
        /// </summary>
        private bool isWorkFolderAllChanged;
        private bool isCloudSelectAllChanged;

        /// <summary>
        /// 构造函数
        /// </summary>
        public NameConflictSolveWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        ///构造函数
        /// </summary>
        /// <param name="fileList"> 文件信息列表</param>
        /// <param name="cloudFileInfoList"> 云端文件信息</param>
        public NameConflictSolveWindow(List<BackupFileItemModel> fileList, List<CloudFileItemModel> cloudFileInfoList) : this()
        {
            // Loops over the cloud list. Local items beyond its length are dropped, and a cloud
            // list longer than the local list only adds dictionary entries. A repeated cloud
            // FileName makes Add throw.
            for (int i = 0; i < cloudFileInfoList.Count; i++)
            {
                if (i < fileList.Count)
                {
                    this.fileRepeatedBackupItemList.Add(fileList[i]);
                }

                this.cloudRepeatFileDic.Add(cloudFileInfoList[i].FileName, cloudFileInfoList[i]);
            }

            this.ShowInfo(this.cloudRepeatFileDic);
            // The title resource is a format string that receives the number of local files.
            this.lblTitle.Content = string.Format(this.FindResource("NameConflictSolveWindowTitle").ToString(), fileList.Count);
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// For each local item, looks up the cloud file under the backup name built from the item's
        /// work folder and file name, so that name must match a key taken from the constructor's
        /// cloud list.
        /// </summary>
        private void ShowInfo(Dictionary<string, CloudFileItemModel> cloudFileDic)
        {
            BackupFileItemCompareModel compareModel = null;
            foreach (var v in this.fileRepeatedBackupItemList)
            {
                var backupFileName = Logic.FileNameLogic.GenericNewBackupFileName(v.WorkFolderName, v.FileName);
                CloudFileItemModel cloudFile = cloudFileDic[backupFileName];
                // When there is no cloud file, the time falls back to DateTime.MinValue as text
                // and the id falls back to 0.
                var cloudFileTime = cloudFile != null ? cloudFile.ModifyTime : DateTime.MinValue.ToString();

                compareModel = new BackupFileItemCompareModel()
                {
                    FileName = backupFileName,
                    File1Id = v.FileId,
                    File2Id = (cloudFile != null ? cloudFile.ID : "0").ToLong(),

                    File1Size = v.FileSize,
                    File2Size = cloudFile != null ? cloudFile.FileLength.Value.ToString() : null,

                    File1Extension = v.FileExtension,
                    File2Extension = cloudFile?.FileExtension.Replace(".", ""),

                    File1WorkFolderName = this.FindResource("backupWindowSourceText").ToString(),
                    File2WorkFolderName = "RalteTec Cloud",

                    File1ImageBase64String = v.FileImageBase64String,
                    File2PictureOSSId = cloudFile.FileSmallPictureId,

                    File1ModifyTime = v.ModifyTime,
                    File2ModifyTime = cloudFileTime,
                };
                // Subscribing before adding lets each row's check changes update the select-all
                // boxes.
                compareModel.PropertyChanged += this.CompareModel_PropertyChanged;
                this.compareBackupFileList.Add(compareModel);
            }

            // The list is bound only after all the models have been built.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action<ListBox>(delegate (ListBox compareList)
            {
                compareList.ItemsSource = this.compareBackupFileList;
            }), this.fileCompareListContainer);
        }

        /// <summary>
        /// Recomputes both header boxes as three-state values: all rows checked gives true, none
        /// gives false, and a mix gives null. For example, with three rows and one local box
        /// cleared, checkedNotNumber is 1, which is not 3, so workFolderSelectAll becomes null. An
        /// empty list counts as all checked.
        /// </summary>
        private void CompareModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.isWorkFolderAllChanged || this.isCloudSelectAllChanged)
            {
                return;
            }

            var checkedNotNumber = 0;
            var isAllChecked = true;
            foreach (var item in this.compareBackupFileList)
            {
                if (!item.File1Checked)
                {
                    checkedNotNumber++;
                    isAllChecked = false;
                }
            }

            if (isAllChecked)
            {
                if (this.workFolderSelectAll.IsChecked != true)
                {
                    this.workFolderSelectAll.IsChecked = true;
                }
            }
            else if (checkedNotNumber == this.compareBackupFileList.Count)
            {
                this.workFolderSelectAll.IsChecked = false;
            }
            else
            {
                this.workFolderSelectAll.IsChecked = null;
            }

            var cloudCheckedNotNumber = 0;
            var isAllCloudChecked = true;
            foreach (var item in this.compareBackupFileList)
            {
                if (!item.File2Checked)
                {
                    cloudCheckedNotNumber++;
                    isAllCloudChecked = false;
                }
            }

            if (isAllCloudChecked)
            {
                if (this.cloudSelectAll.IsChecked != true)
                {
                    this.cloudSelectAll.IsChecked = true;
                }
            }
            else if (cloudCheckedNotNumber == this.compareBackupFileList.Count)
            {
                this.cloudSelectAll.IsChecked = false;
            }
            else
            {
                this.cloudSelectAll.IsChecked = null;
            }
        }

        /// <summary>
        /// A null state is the mixed display set by CompareModel_PropertyChanged and is ignored
        /// here, so it never clears or fills the rows.
        /// </summary>
        private void WorkFolderSelectAll_Changed(object sender, RoutedEventArgs e)
        {
            if (this.workFolderSelectAll.IsChecked != null)
            {
                // Each row assignment can raise PropertyChanged; this flag makes the row handler
                // return early until the loop ends.
                this.isWorkFolderAllChanged = true;

                bool isAllChecked = this.workFolderSelectAll.IsChecked == true;

                foreach (var item in this.compareBackupFileList)
                {
                    item.File1Checked = isAllChecked;
                }
                this.isWorkFolderAllChanged = false;
            }
        }

        private void CloudFileSelectAll_Changed(object sender, RoutedEventArgs e)
        {
            if (this.cloudSelectAll.IsChecked != null)
            {
                // Same guard as the local side, for the cloud check marks.
                this.isCloudSelectAllChanged = true;

                bool isAllChecked = this.cloudSelectAll.IsChecked == true;

                foreach (var item in this.compareBackupFileList)
                {
                    item.File2Checked = isAllChecked;
                }

                this.isCloudSelectAllChanged = false;
            }
        }

        /// <summary>
        /// Maps each row to a mode: local box cleared means Ignore, both boxes checked means
        /// AutoReName, and the local box alone means Overwrite. Rows are keyed by FileName, so two
        /// rows with the same name make Add throw.
        /// </summary>
        private void BtnSure_Click(object sender, RoutedEventArgs e)
        {
            foreach (var v in this.compareBackupFileList)
            {
                if (!v.File1Checked)
                {
                    this.reBackupFileDic.Add(v.FileName, FileBackupMode.Ignore);
                }
                else if (v.File1Checked && v.File2Checked)
                {
                    this.reBackupFileDic.Add(v.FileName, FileBackupMode.AutoReName);
                }
                else if (v.File1Checked && !v.File2Checked)
                {
                    this.reBackupFileDic.Add(v.FileName, FileBackupMode.Overwrite);
                }
            }

            foreach (var v in this.fileRepeatedBackupItemList)
            {
                // Rebuilds the same backup name that ShowInfo used, in order to find the mode
                // chosen for this item.
                this.ReBackupList.Add((v, this.reBackupFileDic[Logic.FileNameLogic.GenericNewBackupFileName(v.WorkFolderName, v.FileName)]));
            }

            // A true DialogResult tells the caller to read ReBackupList; closing through
            // BtnClose_Click leaves it unset and the list empty.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Opens the enlarged view of the local picture by copying the image's stream source into a
        /// byte array, reading from position 0.
        /// </summary>
        private void FileCompareControl_Image1Clicked(object message)
        {
            System.IO.Stream checkStream = (message as System.Windows.Media.Imaging.BitmapImage).StreamSource;
            // A picture loaded from a URI has no stream, so there is nothing to show.
            if (checkStream == null)
            {
                return;
            }
            // The array is sized from the stream length, so an empty stream yields an empty array.
            byte[] bytes = new byte[checkStream.Length];
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                if (checkStream != null && checkStream.Length > 0)
                {
                    checkStream.Position = 0;
                    checkStream.Read(bytes, 0, bytes.Length);
                    ms.Write(bytes, 0, bytes.Length);
                }
            }

            // If the returned window is already visible, it only reloads the image; otherwise it
            // is shown, owned by this window.
            var bigPicture = BigPictureWindow.InitBigPictureWindow();
            bigPicture.ImageByte = null;
            bigPicture.ImageByte = bytes;
            bigPicture.Owner = this;
            if (bigPicture.IsVisible)
            {
                bigPicture.SetImage();
            }
            else
            {
                bigPicture.Show();
            }
        }
    }
}
