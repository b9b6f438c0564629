using System.Windows.Controls.Primitives;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// The colour pop-up of the main window.
    /// </summary>
    public class KDPopubEx : Popup
    {
    }
}
