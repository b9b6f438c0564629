using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// The program's plain button. IsChecked marks a toolbar button as the active one; templates
    /// and styles can trigger on it.
    /// </summary>
    public class GNormalButton : Button
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(GNormalButton), new PropertyMetadata(false));

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
    }
}
