using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// Password box of the account forms with a hint while it is empty. TextChanged is raised with
    /// null args (a PasswordBox has no text-change args), so handlers must not read them.
    /// </summary>
    public partial class HintPassWordBox : UserControl
    {
        public static readonly DependencyProperty HintTextProperty =
            DependencyProperty.Register("HintText", typeof(string), typeof(HintPassWordBox), new PropertyMetadata(""));

        public event TextChangedEventHandler TextChanged;
        public event KeyEventHandler BoardKeyDown;
        public event RoutedEventHandler GetFocused;
        public event RoutedEventHandler LoseFocused;

        public HintPassWordBox()
        {
            InitializeComponent();
        }

        public string HintText
        {
            get { return (string)GetValue(HintTextProperty); }
            set { SetValue(HintTextProperty, value); }
        }

        public string Password
        {
            // Like PasswordBox.Password itself, this is not a dependency property, so it cannot be
            // a binding target.
            get { return txtInputValue.Password; }
            set { txtInputValue.Password = value; }
        }

        private void TxtInputValue_GotFocus(object sender, RoutedEventArgs e)
        {
            GetFocused?.Invoke(this, e);
        }

        private void TxtInputValue_LostFocus(object sender, RoutedEventArgs e)
        {
            LoseFocused?.Invoke(this, e);
        }

        private void TxtInputValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The preview event fires before the PasswordBox handles the key. The same args object
            // is passed on, so a subscriber that sets Handled stops the key.
            BoardKeyDown?.Invoke(this, e);
        }

        private void TxtInputValue_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Hidden, not Collapsed, so the hint keeps its layout slot.
            txtHintText.Visibility = string.IsNullOrEmpty(txtInputValue.Password) ? Visibility.Visible : Visibility.Hidden;
            TextChanged?.Invoke(this, null);
        }
    }
}
