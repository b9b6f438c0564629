using System.Windows.Controls.Primitives;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// The hint bubble under the password box of the login forms (Caps Lock).
    /// </summary>
    public class PopupMessage : Popup
    {
    }
}
