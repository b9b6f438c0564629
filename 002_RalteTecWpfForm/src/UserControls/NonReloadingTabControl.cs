using System.Windows.Controls;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// TabControl of the main window and of the work-station browser tabs. Its items are
    /// TabItems whose content is an element (a browser, the canvas dock), and a TabControl keeps
    /// such content alive while another tab is shown, so nothing is reloaded on switching.
    /// </summary>
    public class NonReloadingTabControl : TabControl
    {
    }
}
