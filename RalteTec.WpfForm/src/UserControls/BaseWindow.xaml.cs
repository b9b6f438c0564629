/*
 * An empty Window subclass with only a parameterless constructor.
 */
using System.Windows;

namespace RalteTec.WpfForm.UserControls
{
    public class BaseWindow : Window
    {
        public BaseWindow()
        {
        }
    }
}
