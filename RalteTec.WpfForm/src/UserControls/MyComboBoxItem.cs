/*
 * ComboBoxItem subclass whose OnSelected override only passes selection handling to the base
 * class.
 */
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.UserControls
{
    public class MyComboBoxItem : ComboBoxItem
    {
        protected override void OnSelected(RoutedEventArgs e)
        {
            base.OnSelected(e);
        }
    }
}
