/*
 * Collects and confirms a new password as the last step of registration, using the user name, SMS
 * code, registration type and short code passed in by the earlier step. Each keystroke in either
 * password box decides again whether Confirm is enabled, and clicking Confirm checks that both
 * entries match before calling the account logic. A successful registration is followed by a
 * user-info fetch. Only when both succeed does the page either show an account-resume notice or
 * close the parent window and refresh the login state.
 */
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using System;
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// RegisterSetPassWord.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterSetPassWord : BasePage
    {
        /// <summary>
        /// Values from the previous registration step, kept unchanged and sent with the register
        /// request.
        /// </summary>
        string userName;
        string smsCode;
        Logic.UserAccountLogic.RegType regType;
        string CountryArea;
        public RegisterSetPassWord(string _userName, string _smsCode, Logic.UserAccountLogic.RegType _regType,string _shortCode)
        {
            InitializeComponent();
            this.userName = _userName;
            this.smsCode = _smsCode;
            this.regType = _regType;
            this.CountryArea = _shortCode;
            // init runs after InitializeComponent because it configures the TitleBar element that
            // the markup creates.
            init();
        }

        void init()
        {
            string strTitleBarName = (string)this.FindResource("rg_set_pass_title");
            this.TitleBar.SetTitle(strTitleBarName);
            this.TitleBar.SetBackEnable(true);

            this.TitleBar.BackClick += imgBtnBack_Click;//实现后退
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
                // The button is disabled before the request so more clicks cannot start a second
                // registration while it is awaited. Register turns the button back on in every
                // outcome.
                this.btnConfirm.IsEnabled = false;
                Register();
            }
            else
            {
                // Only a mismatch reaches this branch, because the length rules already keep the
                // button disabled through TextChanged.
                string hintMsg = (string)this.FindResource("rg_pass_notequal_hint");
                Logic.ViewLogic.ShowMessage(ParentWindow, hintMsg);
            }
        }

        #region 方法

        /// <summary>
        /// Confirm is enabled only when both boxes hold 6 to 16 characters. For example, a
        /// 5-character new password or an empty confirm box leaves it disabled, and a 17-character
        /// one does too. Whether the two entries match is not checked here but in InputCheck.
        /// </summary>
        void TextChanged()
        {
            bool bEnable = true;
            string content = tbNewPass.Password;
            string content2 = tbConfirmPass.Password;
            if (string.IsNullOrEmpty(content))
            {
                bEnable = false;
            }
            else if (content.Length < 6 || content.Length > 16)
            {
                bEnable = false;
            }
            else if (string.IsNullOrEmpty(content2))
            {
                bEnable = false;
            }
            else if (content2.Length < 6 || content2.Length > 16)
            {
                bEnable = false;
            }
            btnConfirm.IsEnabled = bEnable;
        }

        bool InputCheck()
        {
            string firstPass = this.tbNewPass.Password;
            string confirmPass = this.tbConfirmPass.Password;
            // string.Equals on two strings compares ordinally, so case matters: "Abc123" and
            // "abc123" count as different.
            if (!string.Equals(firstPass, confirmPass))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        async void Register()
        {
            // result carries the outcome of the call itself and RegisterData the server's own
            // status. The password is read from the box at this moment, not from a saved copy.
            var (result, RegisterData) = await Logic.UserAccountLogic.Register(this.regType, this.userName, this.tbNewPass.Password, this.smsCode, CountryArea);
            if (result.IsSuccess)
            {
                if (RegisterData.IsOk())
                {
                    // The user info is fetched only after the server accepts the registration. A
                    // failure here is reported even though the registration already went through.
                    var (getUserResult, UserInfodata) = await Logic.UserAccountLogic.GetUserInfo();
                    if (getUserResult.IsSuccess)
                    {
                        if (UserInfodata.IsOk())
                        {
                            //注册，绑定手机，绑定邮箱成功的提示
                            Logic.UserAccountLogic.RegisterResultModel model = RegisterData.Data;
                            // A null Data is handled like an ordinary successful registration: the
                            // window closes and the login state is checked.
                            if (model != null && model.IsAccountResume())
                            {
                                //帐号恢复
                                AccountResumeDialog(RegisterData.Message);
                            }
                            else
                            {
                                ParentWindow.Close();
                                Logic.UserAccountMemoryHelper.CheckLoginStatus();
                            }
                        }
                        else
                        {
                            Logic.ViewLogic.ShowMessage(ParentWindow, UserInfodata.Message);
                        }
                    }
                    else
                    {
                        Logic.ViewLogic.ShowMessage(ParentWindow, getUserResult.errorMsg);
                    }

                    // Runs after both user-info outcomes, including after the parent window has
                    // been closed.
                    this.btnConfirm.IsEnabled = true;
                }
                else
                {
                    this.btnConfirm.IsEnabled = true;
                    Logic.ViewLogic.ShowMessage(ParentWindow, RegisterData.Message);
                }
            }
            else
            {
                this.btnConfirm.IsEnabled = true;
                // When the request fails and showMsg is false, the only visible effect is the
                // re-enabled button.
                if (result.showMsg)
                {
                    Logic.ViewLogic.ShowMessage(ParentWindow, result.errorMsg);
                }
            }
        }

        /// <summary>
        /// Hiding cancel and close leaves confirming as the dialog's only button. The parent window
        /// is closed and the login state rechecked only when ShowDialog returns true.
        /// </summary>
        void AccountResumeDialog(string msg)
        {
            ConfirmWindow dialog = new ConfirmWindow(msg);
            dialog.Owner = ParentWindow;
            dialog.SetCancelVisbility(Visibility.Collapsed);//隐藏取消按钮
            dialog.SetCloseVisbility(Visibility.Collapsed);//隐藏关闭按钮
            if (dialog.ShowDialog() == true)
            {
                ParentWindow.Close();
                Logic.UserAccountMemoryHelper.CheckLoginStatus();
            }
        }
        #endregion
    }
}
