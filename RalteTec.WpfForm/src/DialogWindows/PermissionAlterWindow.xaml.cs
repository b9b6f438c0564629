/*
 * Shows a titled alert with a login button. Confirming closes the alert and then hands its owner
 * window to LoginHandler, while the close command and the close and cancel buttons only close it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// PermissionAlterWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PermissionAlterWindow : Window
    {
        /// <summary>
        /// Set by the caller before the alert is shown; it receives the alert's Owner after the
        /// alert has closed.
        /// </summary>
        public Action<Window> LoginHandler;

        #region 设置标题以及需要提示的内容
        /// <summary>
        /// 标题
        /// </summary>
        public static DependencyProperty WindowTitleProperty =
            DependencyProperty.Register("WindowTitle", typeof(string), typeof(PermissionAlterWindow), new FrameworkPropertyMetadata(""));

        public string WindowTitle
        {
            get { return (string)GetValue(WindowTitleProperty); }
            set
            {
                SetValue(WindowTitleProperty, value);
            }
        }
        /// <summary>
        /// 窗体提示的内容
        /// </summary>
        public static DependencyProperty AlertContentProperty =
            DependencyProperty.Register("AlertContent", typeof(string), typeof(PermissionAlterWindow), new FrameworkPropertyMetadata(""));

        public string AlertContent
        {
            get { return (string)GetValue(AlertContentProperty); }
            set { SetValue(AlertContentProperty, value); }
        }
        #endregion

        private PermissionAlterWindow()
        {
            InitializeComponent();
            this.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, CloseWindow));
        }
        /// <summary>
        /// A null or empty title falls back to the permission_alter_login_title resource.
        /// </summary>
        public PermissionAlterWindow(string title) :this()
        {
            if (!string.IsNullOrEmpty(title))
            {
                WindowTitle = title;
            }
            else
            {
                WindowTitle = (string)this.FindResource("permission_alter_login_title");
            }
           
        }
        /// <summary>
        /// Handles the system close command bound in the constructor. It sets DialogResult to false
        /// before closing, which the plain close and cancel buttons do not.
        /// </summary>
        private void CloseWindow(object sender, ExecutedRoutedEventArgs e)
        {
            this.DialogResult = false;
            SystemCommands.CloseWindow(this);
        }
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Closes first and only then invokes LoginHandler, if one is set, with the owner window.
        /// </summary>
        private void GNormalButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
            LoginHandler?.Invoke(this.Owner);
        }

        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
