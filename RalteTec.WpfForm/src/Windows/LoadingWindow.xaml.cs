using System.Windows;

namespace RalteTec.WpfForm.Windows
{
    /// <summary>
    /// Busy overlay shown over the main window while a file loads.
    /// </summary>
    public partial class LoadingWindow : Window
    {
        public LoadingWindow()
        {
            InitializeComponent();
        }
    }
}
