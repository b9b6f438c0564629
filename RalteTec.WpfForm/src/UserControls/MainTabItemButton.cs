using System.Windows.Controls.Primitives;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// A button of the main tab bar (structure editor, work station, files, messages); the checked
    /// one is the tab shown.
    /// </summary>
    public class MainTabItemButton : ToggleButton
    {
        /// <summary>
        /// MainWindow reads the check state as a plain bool.
        /// </summary>
        public new bool IsChecked
        {
            get { return base.IsChecked == true; }
            set { base.IsChecked = value; }
        }
    }
}
