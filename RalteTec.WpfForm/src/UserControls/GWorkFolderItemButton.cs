using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// A work-folder entry of the save and download dialogs; WorkFolderPath is the folder it picks.
    /// </summary>
    public class GWorkFolderItemButton : Button
    {
        public static readonly DependencyProperty WorkFolderPathProperty =
            DependencyProperty.Register("WorkFolderPath", typeof(string), typeof(GWorkFolderItemButton), new PropertyMetadata(""));

        public string WorkFolderPath
        {
            get { return (string)GetValue(WorkFolderPathProperty); }
            set { SetValue(WorkFolderPathProperty, value); }
        }
    }
}
