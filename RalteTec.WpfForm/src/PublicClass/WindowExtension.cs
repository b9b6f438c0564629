using System.Reflection;
using System.Windows;

namespace RalteTec.WpfForm.PublicClass
{
    /// <summary>
    /// Window helpers the main window calls as methods of a window.
    /// </summary>
    public static class WindowExtension
    {
        private static readonly FieldInfo ShowingAsDialog = typeof(Window).GetField("_showingAsDialog", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// True while the window was opened with ShowDialog and is still open.
        /// </summary>
        public static bool IsModal(this Window window)
        {
            return ShowingAsDialog != null && (bool)ShowingAsDialog.GetValue(window);
        }
    }
}
