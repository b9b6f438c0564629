using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// A colour swatch of the colour pop-ups; Tag holds the colour code, Color the brush shown
    /// (KDColorButtonTemp draws it; null is an empty swatch), IsChecked the chosen swatch.
    /// </summary>
    public class GColorButton : Button
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(SolidColorBrush), typeof(GColorButton), new PropertyMetadata(null));

        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(GColorButton), new PropertyMetadata(false));

        public SolidColorBrush Color
        {
            get { return (SolidColorBrush)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
    }
}
