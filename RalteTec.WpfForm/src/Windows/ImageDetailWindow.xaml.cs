/*
 * Shows one image in a single shared detail window with a custom title bar. showImage keeps a
 * static instance: the same path restores it, a different path closes it and opens a new one, and
 * no instance means a new one is created. OnClosed clears that static reference and disposes the
 * image control. Title bar buttons 0, 1 and 2 minimize, toggle maximize and close. Every
 * WindowState change swaps the maximize button's icon.
 */
using RalteTec.WpfForm.UserControls;
using SharpVectors.Converters;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shell;

namespace RalteTec.WpfForm.Windows
{
    /// <summary>
    /// ImageDetailWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ImageDetailWindow : BaseWindow
    {

        /// <summary>
        /// The currently open window, or null when there is none.
        /// </summary>
        private static ImageDetailWindow window;

        private GNormalButton BtnWindowMax;

        public static ImageDetailWindow showImage(string path)
        {
            // string.Equals also matches two null paths. The same path only restores the existing
            // window and does not reload the image.
            if (window != null && string.Equals(path, window.ImageDetail.Path))
            {
                SystemCommands.RestoreWindow(window);
            }
            else if (window != null)
            {
                // Close runs OnClosed, which nulls the static slot before it is assigned the new
                // instance.
                window.Close();
                window = new ImageDetailWindow();
                window.SetImage(path);
                window.Show();
            }
            else
            {
                window = new ImageDetailWindow();
                window.SetImage(path);
                window.Show();
            }
            return window;
        }

        /// <summary>
        /// Private, so instances come only through showImage and the static slot stays in step with
        /// the open window.
        /// </summary>
        private ImageDetailWindow()
        {
            InitializeComponent();

            initTitleBar();
        }


        public void SetImage(string path)
        {
            ImageDetail.SetImage(path);
        }



        void initTitleBar()
        {
            TitleBar.AddOptionsMenu(0, new Uri("/Images/TopToolBar/min.svg", UriKind.Relative));
            // The maximize button is kept so SetWindowState can change its icon. The ids 0 to 2
            // are what RightOptionsMenuClick switches on.
            BtnWindowMax = TitleBar.AddOptionsMenu(1, new Uri("/Images/TopToolBar/max.svg", UriKind.Relative));
            TitleBar.AddOptionsMenu(2, new Uri("/Images/TopToolBar/close.svg", UriKind.Relative));

            TitleBar.RightOptionsMenuClick += RightOptionsMenuClick;
        }


        protected override void OnClosed(EventArgs e)
        {
            // Cleared first so a later showImage builds a new window, and the image control is
            // released after the base close.
            window = null;
            base.OnClosed(e);
            ImageDetail.Dispose();
        }



        private void RightOptionsMenuClick(int id, GNormalButton button, RoutedEventArgs e)
        {
            //最小化
            if (id == 0)
            {
                SystemCommands.MinimizeWindow(this);
            }
            else if (id == 1)
            {
                if (this.WindowState == System.Windows.WindowState.Maximized)
                {
                    SystemCommands.RestoreWindow(this);
                }
                else
                {
                    SystemCommands.MaximizeWindow(this);
                }
            }
            //关闭
            else if (id == 2)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Drags only when the press did not land on a Control, so buttons still get their clicks.
        /// The left-button check also meets DragMove's need for a pressed button.
        /// </summary>
        private void BaseWindow_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var control = e.Device.Target as Control;
                if (control != null)
                {
                    return;
                }
                DragMove();
            }
        }

        /// <summary>
        /// WindowState is watched here, so the icon follows every state change: the title bar
        /// button, a double-click or a system command.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property.Name == "WindowState")
            {
                SetWindowState(WindowState);
            }
        }


        private void TitleBar_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            //双击最大化
            if (this.WindowState == System.Windows.WindowState.Maximized)
            {
                this.WindowState = System.Windows.WindowState.Normal;
            }
            else
            {
                this.WindowState = System.Windows.WindowState.Maximized;
            }
        }






        /// <summary>
        /// Minimized leaves the icon unchanged.
        /// </summary>
        private void SetWindowState(WindowState windowState)
        {
            if (windowState == System.Windows.WindowState.Maximized)
            {
                SvgViewbox restoreSvg = BtnWindowMax.Content as SvgViewbox;
                // The second part starts with a slash, so Path.Combine returns it alone, giving
                // the same relative URI form used in initTitleBar.
                restoreSvg.Source = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"/Images/TopToolBar/restore.svg"), UriKind.Relative);

            }
            else if (windowState == System.Windows.WindowState.Normal)
            {
                SvgViewbox maxSvg = BtnWindowMax.Content as SvgViewbox;
                maxSvg.Source = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"/Images/TopToolBar/max.svg"), UriKind.Relative);
            }
        }

    }
}
