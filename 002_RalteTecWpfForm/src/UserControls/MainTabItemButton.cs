using System.Windows.Controls.Primitives;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// A button of the main tab bar (structure editor, work station, files, messages); the checked
    /// one is the tab shown.
    /// </summary>
    public class MainTabItemButton : ToggleButton
    {
    }
}
