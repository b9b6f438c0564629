/*
 * Popup text message control with a Text string and two Visibility properties, ArrowUp and
 * ArrowDown. By default the up arrow is visible and the down arrow collapsed. Neither property
 * changes the other, so both must be set to point the popup the other way.
 */
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// PopupTextMsg.xaml 的交互逻辑
    /// </summary>
    public partial class PopupTextMsg : UserControl
    {
        public PopupTextMsg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to Visible; plain UIPropertyMetadata, so it has no two-way or change-callback
        /// behaviour.
        /// </summary>
        public static readonly DependencyProperty ArrowUpProperty =
            DependencyProperty.Register("ArrowUp",
                typeof(Visibility),
                typeof(PopupTextMsg),
                new UIPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Defaults to Collapsed, the opposite of ArrowUp.
        /// </summary>
        public static readonly DependencyProperty ArrowDownProperty =
            DependencyProperty.Register("ArrowDown",
                typeof(Visibility),
                typeof(PopupTextMsg),
                new UIPropertyMetadata(Visibility.Collapsed));

        public Visibility ArrowUp
        {
            get { return (Visibility) GetValue(ArrowUpProperty); }
            set { SetValue(ArrowUpProperty, value); }
        }

        public Visibility ArrowDown
        {
            get { return (Visibility) GetValue(ArrowDownProperty); }
            set { SetValue(ArrowDownProperty, value); }
        }

        /// <summary>
        /// Registered with RegisterAttached but used only through the instance wrapper; the default
        /// is the empty string.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.RegisterAttached("Text", typeof(string), typeof(PopupTextMsg), new FrameworkPropertyMetadata(""));

        public string Text
        {
            get { return (string) GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
