/*
 * Thin wrappers over MessageDisplay for showing a message against a window. ShowMessage skips null
 * or empty messages, while ShowMessageDialog passes any message, empty ones included, to
 * MessageDisplay.ShowDialog.
 */
using RalteTec.WpfForm.PublicClass;
using System.Windows;

namespace RalteTec.WpfForm.Logic
{
    public class ViewLogic
    {
        public static void ShowMessage(Window window, string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                MessageDisplay.Show(window, message);
            }
            
        }
        public static void ShowMessageDialog(Window window, string message)
        {
            MessageDisplay.ShowDialog(window, message);
            
        }
    }
}
