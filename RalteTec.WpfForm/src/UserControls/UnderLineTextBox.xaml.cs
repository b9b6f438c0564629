/*
 * Wraps an inner TextBox (txtInputValue) with a hint text element (txtHintText). The hint is shown
 * while the text is empty and is cleared on focus or once text is typed. HintText is a dependency
 * property, while Text reads and writes the inner box directly. TextChanged is re-raised with null
 * args.
 */
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// UnderLineTextBox.xaml 的交互逻辑
    /// </summary>
    public partial class UnderLineTextBox : UserControl
    {
        public event TextChangedEventHandler TextChanged;

        /// <summary>
        /// Registered with RegisterAttached and used through the instance wrapper; changing it
        /// updates the display only at the next focus loss or text change.
        /// </summary>
        public static readonly DependencyProperty HintTextProperty =
            DependencyProperty.RegisterAttached("HintText", typeof(string), typeof(UnderLineTextBox), new FrameworkPropertyMetadata(""));

        public UnderLineTextBox()
        {
            InitializeComponent();
        }

        public string HintText
        {
            get { return (string)GetValue(HintTextProperty); }
            set { SetValue(HintTextProperty, value); }
        }

        /// <summary>
        /// Not a dependency property, so it cannot be a binding target; it reads and writes the
        /// inner box's text directly.
        /// </summary>
        public string Text
        {
            get { return txtInputValue.Text; }
            set { txtInputValue.Text = value; }
        }

        /// <summary>
        /// Clears the hint whenever HintText is non-blank, even if the box is empty.
        /// </summary>
        private void TxtInputValue_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(HintText))
            {
                txtHintText.Text = "";
            }
        }

        /// <summary>
        /// Restores the hint only if the box is empty when focus leaves.
        /// </summary>
        private void TxtInputValue_LostFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtInputValue.Text))
            {
                txtHintText.Text = HintText;
            }
        }

        /// <summary>
        /// Takes RoutedEventArgs, so subscribers get null, not the original TextChangedEventArgs.
        /// </summary>
        private void TxtInputValue_TextChanged(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtInputValue.Text))
            {
                txtHintText.Text = HintText;
            }
            else
            {
                txtHintText.Text = "";
            }

            TextChanged?.Invoke(sender, null);
        }
    }
}
