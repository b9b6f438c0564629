/*
 * Final password-recovery step. It takes the account and verified code from the previous step and
 * enables confirm while both password boxes hold 6 to 16 characters. On click it checks that the
 * two passwords match, then sends the reset and calls ParentWindow.BackHome on success.
 */
using RalteTec.WpfForm.Logic;
using System;
using System.Windows;
using System.Windows.Controls;
using RalteTec.WpfForm.http;

namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// ForgotPassSetPassWordPage.xaml 的交互逻辑
    /// </summary>
    public partial class ForgotPassSetPassWordPage : BasePage
    {
        private string userName;
        private string smsCode;
        public ForgotPassSetPassWordPage(string _userName, string _smsCode)
        {
            InitializeComponent();
            userName = _userName;
            smsCode = _smsCode;
            init();
        }

        private void init()
        {
            var pageTitle = (string)this.FindResource("rg_set_pass_title");
            TitleBar.SetTitle(pageTitle);
            TitleBar.SetBackEnable(true);
            // Back goes through BasePage's handler to ParentWindow.Back.
            TitleBar.BackClick += imgBtnBack_Click;
        }

        private void tbNewPass_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChanged();
        }

        private void tbConfirmPass_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChanged();
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            if (InputCheck())
            {
                btnConfirm.IsEnabled = false;
                ForgetPassword();
            }
            else
            {
                //两次输入忘记密码不一致
                var checkPassEquleHint = (string)this.FindResource("rg_pass_notequal_hint");
                ViewLogic.ShowMessage(ParentWindow, checkPassEquleHint);
            }
        }
        private void TextChanged()
        {
            // Only lengths are checked here: a 5-character password or an empty confirm box
            // disables the button. Two different 8-character passwords still enable it, and
            // InputCheck catches the mismatch on click.
            var result = true;
            var password1 = tbNewPass.Password;
            var password2 = tbConfirmPass.Password;
            if (string.IsNullOrEmpty(password1))
            {
                result = false;
            }
            else if (password1.Length < 6 || password1.Length > 16)
            {
                result = false;
            }
            else if (string.IsNullOrEmpty(password2))
            {
                result = false;
            }
            else if (password2.Length < 6 || password2.Length > 16)
            {
                result = false;
            }
            btnConfirm.IsEnabled = result;

        }
        private bool InputCheck()
        {
            var password = tbNewPass.Password;
            var password2 = tbConfirmPass.Password;
            // Ordinal comparison, so passwords that differ only in letter case count as different.
            if (!String.Equals(password, password2))
            {
                return false;
            }
            return true;
        }
        private async void ForgetPassword()
        {
            var (response, netBean) = await UserAccountLogic.ForgetPassword(userName, tbNewPass.Password, smsCode);
            if (response.IsSuccess)
            {
                if (netBean.IsOk())
                {
                    // On success the window returns home and the server message is still shown; a
                    // server rejection shows its message and leaves the page open for a retry.
                    ParentWindow.BackHome();
                }
                btnConfirm.IsEnabled = true;
                ViewLogic.ShowMessage(ParentWindow, netBean.Message);
            }
            else
            {
                btnConfirm.IsEnabled = true;
                if (response.showMsg)
                {
                    ViewLogic.ShowMessage(ParentWindow, response.errorMsg);
                }
            }
        }
    }
}
