using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// Popup that knows the window it opens over (_parentWindow), so the dialogs its menus open
    /// can be owned by that window.
    /// </summary>
    public class PopupEx : Popup
    {
        protected Window _parentWindow;

        protected override void OnOpened(EventArgs e)
        {
            _parentWindow = (PlacementTarget != null ? Window.GetWindow(PlacementTarget) : null)
                ?? Window.GetWindow(this) ?? Application.Current?.MainWindow;
            base.OnOpened(e);
        }
    }
}
