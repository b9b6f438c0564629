/*
 * Shows the outcome of a stopped backup run: a title built from a resource format and a grid with
 * one row per file passed in. The constructor keeps the list and formats the title. The Loaded
 * handler turns each BackupFileItemModel into a FileBackupTerminationResultModel that pairs a
 * combined name with the same terminated message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;

using System.Windows.Controls;

using RalteTec.WpfForm.Model;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// FileTerminationResultWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FileTerminationResultWindow : Window
    {
        /// <summary>
        /// totalCount, the number of entries in list and successCount fill format placeholders 0, 1
        /// and 2 of the backupResultWindowResukltTip resource.
        /// </summary>
        public FileTerminationResultWindow(IEnumerable<BackupFileItemModel> list, int totalCount, int successCount)
        {
            InitializeComponent();

            // Kept as given; it is enumerated once here through Count() and again when the window
            // loads.
            failFileList = list;

            Loaded += FileTerminationResultWindow_Loaded;

            //提示内容格式：共有文件(数量)个，已处理(数量)个，其中终止(数量)个。

            txtBlockTitle.Text = string.Format(
                (string)FindResource("backupResultWindowResukltTip"),
                totalCount, list.Count(), successCount)
                ;
        }

        /// <summary>
        /// 未完成的文件列表

        /// </summary>

        IEnumerable<BackupFileItemModel> failFileList;

        /// <summary>

        /// 窗体加载

        /// </summary>

        private void FileTerminationResultWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Each row's name joins work folder and file name with a hyphen, e.g. "Docs" and
            // "a.txt" give "Docs-a.txt". Every row gets the same backupResultWindowTerminated
            // text. A null or empty list gives an empty grid.
            List<FileBackupTerminationResultModel> source = new List<FileBackupTerminationResultModel>();
            if (failFileList != null)
            {
                foreach (BackupFileItemModel child in failFileList)
                {
                    source.Add(new FileBackupTerminationResultModel()
                    {
                        FileName = child.WorkFolderName + "-" + child.FileName,
                        ErrorMessage = (string)FindResource("backupResultWindowTerminated"),
                    });
                }
            }
            dgFailedFileList.ItemsSource = source;
        }

        //关闭

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }

    /// <summary>

    /// 备份文件项

    /// </summary>

    public class FileBackupTerminationResultModel
    {
        /// <summary>

        /// 文件名

        /// </summary>

        public string FileName { get; set; }

        /// <summary>

        /// 失败原因

        /// </summary>

        public string ErrorMessage { get; set; }
    }
}
