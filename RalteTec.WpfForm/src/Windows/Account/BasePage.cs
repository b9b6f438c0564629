/*
 * Base for pages hosted in UserAccountWindow. ParentWindow must be set before Navigate or the back
 * handler runs, because both go through it.
 */
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.Windows.Account
{
    public class BasePage : Page
    {
        private UserAccountWindow _parentWin;
        public UserAccountWindow ParentWindow
        {
            get { return _parentWin; }
            set { _parentWin = value; }
        }

        public void Navigate(BasePage page)
        {
            _parentWin.Navigate(page);
        }
        protected virtual void imgBtnBack_Click(object sender, RoutedEventArgs e)
        {
            ParentWindow.Back();
        }
    }
}
