using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// A cell of the periodic table (AtomWindow): atomic number above, symbol below. IsCollect
    /// marks an atom kept in the collected-atoms bar.
    /// </summary>
    public class AtomButton : Button
    {
        public static readonly DependencyProperty IsCollectProperty =
            DependencyProperty.Register("IsCollect", typeof(bool), typeof(AtomButton), new PropertyMetadata(false));

        public AtomButton()
        {
            AtomNumber = new Label { FontSize = 9, Padding = new Thickness(0), HorizontalAlignment = HorizontalAlignment.Left };
            AtomText = new Label { FontSize = 14, Padding = new Thickness(0), HorizontalAlignment = HorizontalAlignment.Center };
            StackPanel panel = new StackPanel();
            panel.Children.Add(AtomNumber);
            panel.Children.Add(AtomText);
            Content = panel;
        }

        public Label AtomNumber { get; }

        public Label AtomText { get; }

        public int Index { get; set; }

        public bool IsCollect
        {
            get { return (bool)GetValue(IsCollectProperty); }
            set { SetValue(IsCollectProperty, value); }
        }
    }
}
