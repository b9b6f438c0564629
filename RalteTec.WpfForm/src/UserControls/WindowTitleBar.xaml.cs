using SharpVectors.Converters;
using System;
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// Title bar of the account pages and frameless windows: a back button, the title and a row
    /// of option buttons on the right, each reported by its id.
    /// </summary>
    public partial class WindowTitleBar : UserControl
    {
        public delegate void OptionsMenuClickHandler(int id, GNormalButton button, RoutedEventArgs e);

        public event RoutedEventHandler BackClick;
        public event OptionsMenuClickHandler RightOptionsMenuClick;

        public WindowTitleBar()
        {
            InitializeComponent();
        }

        public void SetTitle(string title)
        {
            txtTitle.Text = title;
        }

        public void SetBackEnable(bool enable)
        {
            btnBack.Visibility = enable ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Adds a text button (the third argument, an icon, is shown instead of the text when
        /// given).
        /// </summary>
        public GNormalButton AddOptionsMenu(int id, string text, Uri icon = null)
        {
            GNormalButton button = icon != null ? AddOptionsMenu(id, icon) : NewMenuButton(id, text);
            if (icon == null)
            {
                spOptionsMenu.Children.Add(button);
            }
            return button;
        }

        public GNormalButton AddOptionsMenu(int id, Uri icon)
        {
            GNormalButton button = NewMenuButton(id, new SvgViewbox { Source = icon, Width = 14, Height = 14 });
            button.Width = 40;
            spOptionsMenu.Children.Add(button);
            return button;
        }

        private GNormalButton NewMenuButton(int id, object content)
        {
            GNormalButton button = new GNormalButton
            {
                Tag = id,
                Content = content,
                Background = System.Windows.Media.Brushes.Transparent,
                BorderThickness = new Thickness(0),
                Padding = new Thickness(8, 0, 8, 0)
            };
            button.Click += (sender, e) => RightOptionsMenuClick?.Invoke(id, button, e);
            return button;
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            BackClick?.Invoke(sender, e);
        }
    }
}
