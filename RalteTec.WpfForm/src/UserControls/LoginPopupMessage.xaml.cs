/*
 * Popup message control whose displayed string is exposed through the Text dependency property,
 * which defaults to an empty string.
 */
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// LoginPopupMessage.xaml 的交互逻辑
    /// </summary>
    public partial class LoginPopupMessage : UserControl
    {
        public LoginPopupMessage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered with RegisterAttached but used only through the instance wrapper below; there
        /// are no static Get/Set accessors.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.RegisterAttached("Text", typeof(string), typeof(LoginPopupMessage), new FrameworkPropertyMetadata(""));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
