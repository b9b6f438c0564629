/*
 * Hosts the phone and email login forms in a tab control, with buttons to register or to recover a
 * password. The constructor links both forms back to this page and restores the last session.
 * Saved login data fills the matching form; without it, the stored login type and AreType choose
 * the starting tab. The forgot-password button passes the selected tab's type and entered name on
 * to ForgotPasswordPage.
 */
using RalteTec.WpfForm.Logic;
using System;
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// LoginMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class LoginMainPage : BasePage
    {
        public LoginMainPage()
        {
            InitializeComponent();

            // Both forms need this link: their login code casts it to LoginMainPage to read
            // chkAutoLogin, and closes its ParentWindow.
            this.phoneLogin.ParentPager = this;
            this.EmailLogin.ParentPager = this;

            Model.UserLoginDataModel LoginData = Logic.UserAccountMemoryHelper.GetLoginData();
            if (LoginData != null)
            {
                // Phone data leaves the default tab selected; email data fills the email form and
                // switches to index 1.
                if (LoginData.LoginType == UserAccountLogic.LoginType.PHONE)
                {
                    this.phoneLogin.UserName = LoginData.UserName;
                    this.phoneLogin.Suffix = LoginData.Suffix;
                }
                else if (LoginData.LoginType == UserAccountLogic.LoginType.EMAIL)
                {
                    this.EmailLogin.UserName = LoginData.UserName;
                    this.tabControl.SelectedIndex = 1;
                }
            }
            else
            {
                // Without saved data, index 1 is chosen when the stored login type is 1, or else
                // when AreType is anything but 1. Only when the type isn't 1 and AreType is 1 does
                // the default tab stay.
                if (Logic.UserAccountMemoryHelper.GetLoginType() == 1)
                {
                    this.tabControl.SelectedIndex = 1;
                }
                else
                {
                    if (Logic.UserAccountMemoryHelper.AreType != 1)
                    {
                        this.tabControl.SelectedIndex = 1;
                    }
                }
            }
        }

        private void BtnUserRegister_Click(object sender, RoutedEventArgs e)
        {
            RegisterMainPager registerPager;
            if (Logic.UserAccountMemoryHelper.AreType != 1)
            {
                registerPager = new RegisterMainPager(true, false);
            }
            else
            {
                registerPager = new RegisterMainPager(true, true);
            }
            this.Navigate(registerPager);
        }

        private void BtnUserForgetPassword_Click(object sender, RoutedEventArgs e)
        {
            UserAccountLogic.ForgetType forgetType;
            String username;
            String suffix = "";

            // The selected tab, not the saved data, decides the recovery type; the email case
            // sends an empty suffix.
            if (this.tabEmail.IsSelected)
            {
                forgetType = UserAccountLogic.ForgetType.EMAIL;
                username = this.EmailLogin.UserName;
            }
            else
            {
                forgetType = UserAccountLogic.ForgetType.PHONE;
                username = this.phoneLogin.UserName;
                suffix = this.phoneLogin.Suffix;
            }

            ForgotPasswordPage forgotPasswordPage = new ForgotPasswordPage(forgetType, username, suffix);
            this.Navigate(forgotPasswordPage);
        }
    }
}
