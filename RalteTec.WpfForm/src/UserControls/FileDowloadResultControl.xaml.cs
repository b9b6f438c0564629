using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// Result bar of a work-station file download: success or failure, and on success a button
    /// that shows the file in Explorer.
    /// </summary>
    public partial class FileDowloadResultControl : UserControl
    {
        private string filePath;

        public FileDowloadResultControl()
        {
            InitializeComponent();
        }

        public void SetDownLoadStatus(bool isSuccess, string path)
        {
            filePath = path;
            txtStatus.SetResourceReference(TextBlock.TextProperty, isSuccess ? "fileDownSuccess" : "fileDownFailed");
            btnOpenFolder.Visibility = isSuccess && File.Exists(path) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void BtnOpenFolder_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("explorer.exe", "/select,\"" + filePath + "\"");
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }
    }
}
