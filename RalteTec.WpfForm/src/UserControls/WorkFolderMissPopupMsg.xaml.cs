using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// Tip shown by the work-folder manager over a folder whose path is gone; its button asks the
    /// manager to pick a new path for that folder (WorkFolderId).
    /// </summary>
    public partial class WorkFolderMissPopupMsg : UserControl
    {
        public delegate void ButtonClickHandler(string workFolderId);

        public event ButtonClickHandler ButtonClick;

        public WorkFolderMissPopupMsg()
        {
            InitializeComponent();
        }

        public string WorkFolderId { get; set; }

        private void BtnRelocate_Click(object sender, RoutedEventArgs e)
        {
            ButtonClick?.Invoke(WorkFolderId);
        }
    }
}
