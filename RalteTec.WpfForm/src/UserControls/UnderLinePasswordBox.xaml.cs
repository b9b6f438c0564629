/*
 * Wraps an inner PasswordBox (txtInputValue) with a hint text element (txtHintText). The hint is
 * shown when the password is empty and cleared once characters are entered. Focus, key, mouse and
 * password-change handlers on the inner box re-raise this control's events with the inner box as
 * sender. Every event except BoardKeyDown passes null as its args.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// UnderLinePasswordBox.xaml 的交互逻辑
    /// </summary>
    public partial class UnderLinePasswordBox : UserControl
    {
        /// <summary>
        /// Subscribers receive null args, so they must not read from the args.
        /// </summary>
        public event EventHandler GetFocused;
        public event EventHandler LoseFocused;
        public event KeyEventHandler BoardKeyDown;
        public event EventHandler MouseClick;
        public event TextChangedEventHandler TextChanged;

        public UnderLinePasswordBox()
        {
            InitializeComponent();
        }

        public char PasswordChar { get; set; }
        /// <summary>
        /// A plain property, not a dependency property, so it cannot be bound; a new value appears
        /// only at the next focus loss or password change.
        /// </summary>
        public string HintText { get; set; }

        public string Password
        {
            get { return txtInputValue.Password; }
            set { txtInputValue.Password = value; }
        }

        /// <summary>
        /// Clears the hint whenever HintText is non-blank, whether or not a password is entered.
        /// </summary>
        private void TxtInputValue_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(HintText))
            {
                txtHintText.Text = "";
            }

            GetFocused?.Invoke(sender, null);
        }

        /// <summary>
        /// Restores the hint only when the password is empty, and leaves it alone otherwise.
        /// </summary>
        private void TxtInputValue_LostFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtInputValue.Password))
            {
                txtHintText.Text = HintText;
            }

            LoseFocused?.Invoke(sender, null);
        }

        /// <summary>
        /// Preview events tunnel, so a subscriber that sets e.Handled to true stops the key before
        /// the PasswordBox processes it.
        /// </summary>
        private void TxtInputValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            BoardKeyDown?.Invoke(sender, e);
        }

        /// <summary>
        /// Raises TextChanged with null args, since PasswordChanged supplies RoutedEventArgs and
        /// not TextChangedEventArgs.
        /// </summary>
        private void TxtInputValue_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtInputValue.Password))
            {
                txtHintText.Text = HintText;
            }
            else
            {
                txtHintText.Text = "";
            }

            TextChanged?.Invoke(sender, null);
        }

        /// <summary>
        /// Fires for any mouse button, on the preview pass before the inner box handles the press.
        /// </summary>
        private void TxtInputValue_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            MouseClick?.Invoke(sender, null);
        }
    }
}
