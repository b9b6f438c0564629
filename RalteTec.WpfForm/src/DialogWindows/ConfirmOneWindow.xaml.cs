/*
 * A modal confirmation dialog that reports the user's choice through DialogResult. The confirm
 * button sets it to true, and the close button and the system close command both set it to false
 * before closing the window. The title is a bindable dependency property, and an optional content
 * string switches the title label to the confirmTitle resource and shows the text.
 */
using RalteTec.WpfForm.UserControls;
using System.Windows;
using System.Windows.Input;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// ConfirmOneWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ConfirmOneWindow : Window
    {
        public static readonly DependencyProperty WindowTitleProperty =
            DependencyProperty.Register("WindowTitle", typeof(string), typeof(ConfirmOneWindow),
                new FrameworkPropertyMetadata(""));

        #region 属性依赖

        public string WindowTitle
        {
            get => (string) GetValue(WindowTitleProperty);
            set => SetValue(WindowTitleProperty, value);
        }

        #endregion

        public ConfirmOneWindow()
        {
            InitializeComponent();
            //绑定关闭按钮
            this.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, CloseWindow));
        }
        /// <summary>
        /// Blank or whitespace text leaves the label and content as the XAML defines them.
        /// FindResource throws if the confirmTitle key cannot be found.
        /// </summary>
        public ConfirmOneWindow(string contentText) : this()
        {
            if (!string.IsNullOrWhiteSpace(contentText))
            {
                this.lblTitle.Content = this.FindResource("confirmTitle");
                this.tbConfirmContent.Text = contentText;
            }
        }
        
        private void CloseWindow(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // WPF only accepts a DialogResult assignment when the window was opened with
            // ShowDialog; otherwise this line throws.
            this.DialogResult = false;
            SystemCommands.CloseWindow(this);
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            SystemCommands.CloseWindow(this);
        }

        private void BtnSure_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            SystemCommands.CloseWindow(this);
        }
    }
}
