/*
 * Hosts account pages in a navigation frame, with methods to go back, return home and open a page.
 */
using RalteTec.WpfForm.UserControls;
using System;
using System.Windows;

namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// UserAccountWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UserAccountWindow : BaseWindow
    {
        public UserAccountWindow()
        {
            InitializeComponent();
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
        }

        public void Back()
        {
            if (frame.CanGoBack)
            {
                frame.GoBack();
            }
        }

        public void BackHome()
        {
            // Drops the newest back entry before going back, so from B in home→A→B the window
            // lands on home.
            frame.RemoveBackEntry();
            Back();
        }

        public void Navigate(BasePage page)
        {
            // Gives the page this window before it is shown.
            page.ParentWindow = this;
            frame.Navigate(page);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
