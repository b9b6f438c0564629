/*
 * Hosts the email and phone registration controls under one title bar and switches between them.
 * The constructor hands itself to both controls as ParentPager. If phone registration is on, it
 * adds two title-bar menu items with ids 1 and 2 for switching; if it is off, it hides the phone
 * control and shows only the email one. The hint button opens a text page whose message depends on
 * which control is visible.
 */
using RalteTec.Config;
using RalteTec.WpfForm.UserControls;
using System.Windows;

namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// RegisterMainPager.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterMainPager : BasePage
    {
        private GNormalButton EmailMenu;
        private GNormalButton PhoneMenu;
        private bool EnablePhoneReg = false;
        public RegisterMainPager(bool showBack,bool EnablePhoneReg)
        {
            InitializeComponent();
            string titleName = (string)FindResource("rg_registered");
            this.TitleBar.SetTitle(titleName);
            if (showBack)
            {
                this.TitleBar.SetBackEnable(true);
                // The back handler is attached only when a back button is requested.
                this.TitleBar.BackClick += imgBtnBack_Click;
            } else {
                this.TitleBar.SetBackEnable(false);
            }
            PhoneUserControl.ParentPager = this;
            EmailUserControl.ParentPager = this;
            this.TitleBar.RightOptionsMenuClick += this.RightOptionsMenuClick;

            this.EnablePhoneReg = EnablePhoneReg;
            if (EnablePhoneReg)
            {
                EmailMenu = TitleBar.AddOptionsMenu(1, (string)FindResource("rg_email_reg"));
                PhoneMenu = TitleBar.AddOptionsMenu(2, (string)FindResource("rg_phone_reg"));
                // At first, only the item for switching to email is visible. Each click then swaps
                // which item and which control are shown.
                PhoneMenu.Visibility = Visibility.Collapsed;
            }
            else
            {
                PhoneUserControl.Visibility = Visibility.Collapsed;
                EmailUserControl.Visibility = Visibility.Visible;
            }
        }

        private void RightOptionsMenuClick(int id, GNormalButton button, RoutedEventArgs e)
        {

            // The ids match those given to AddOptionsMenu; any other id changes nothing.
            switch (id)
            {
                //切换邮箱
                case 1:
                    EmailMenu.Visibility = Visibility.Collapsed;
                    PhoneMenu.Visibility = Visibility.Visible;
                    PhoneUserControl.Visibility = Visibility.Collapsed;
                    EmailUserControl.Visibility = Visibility.Visible;
                    break;
                //切换手机
                case 2:
                    EmailMenu.Visibility = Visibility.Visible;
                    PhoneMenu.Visibility = Visibility.Collapsed;
                    PhoneUserControl.Visibility = Visibility.Visible;
                    EmailUserControl.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        private void btnVerCodeHint_Click(object sender, RoutedEventArgs e)
        {
            string msg = "";
            // Whenever the email control is not visible, including when both controls are hidden,
            // the phone hint is used.
            if(EmailUserControl.Visibility == Visibility.Visible)
            {
                msg = (string)FindResource("rg_not_receive_ver_code_hint_email");
            }
            else
            {
                msg = (string)FindResource("rg_not_receive_ver_code_hint");
            }

            TextInfoPage pager = new TextInfoPage((string)FindResource("rg_not_receive_ver_code"),
                msg);
            this.Navigate(pager);
        }
    }
}
