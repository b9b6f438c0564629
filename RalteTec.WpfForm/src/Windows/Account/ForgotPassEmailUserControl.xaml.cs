/*
 * Collects an email address and an emailed verification code for password recovery. Requesting a
 * code first checks the email format, then opens a modal captcha window whose callback sends the
 * request. On success the button countdown starts, and its time and the email are saved in static
 * fields, so a new instance restores the email while that countdown runs. The next button is
 * enabled only while both the email and code formats are valid, and a confirmed code navigates to
 * ForgotPassSetPassWordPage. ParentPager must be set before any message or navigation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using RalteTec.Common;

namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// ForgotPassEmailUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class ForgotPassEmailUserControl : UserControl
    {
        /// <summary>
        /// Shared by every instance so a reopened form keeps the running countdown; the default
        /// DateTime value counts as expired.
        /// </summary>
        private static DateTime VerCodeTime;
        private static string VerCodeUserName = "";
        private BasePage _parentPager;
        public BasePage ParentPager
        {
            get { return _parentPager; }
            set { _parentPager = value; }
        }

        /// <summary>
        /// Makes the email box take focus only on the first Loaded event, not on later loads of the
        /// same control.
        /// </summary>
        private bool IsFirstFocus = false; //第一次打开不获取焦点
        public ForgotPassEmailUserControl()
        {
            InitializeComponent();
            this.Loaded += Loaded_Event;
            btnVerCode.StartTime = VerCodeTime;
            // The difference is truncated to whole seconds: 30.7 s left gives 30 and restores the
            // email, while 0.5 s left gives 0, counts as expired and clears the saved email.
            if ((int)(VerCodeTime - DateTime.Now).TotalSeconds > 0)
            {
                UserName = VerCodeUserName;
            }
            else
            {
                VerCodeUserName = "";
            }
        }
        public void Loaded_Event(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            if (!IsFirstFocus)
            {
                IsFirstFocus = true;
                txtEmail.InputFocus();
            }
        }

        public string UserName
        {
            get
            {
                return txtEmail.InputText;
            }
            set
            {
                txtEmail.InputText = value;
            }
        }
        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            // Disabled while the check runs; ResultCodeNext re-enables it after the reply is
            // handled.
            btnRegister.IsEnabled = false;
            ResultCodeNext();
        }

        private void tbVerCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChanged();
        }

        private void btnVerCode_Click(object sender, RoutedEventArgs e)
        {
            //自行发送邮件验证码
            if (!VerificationHelper.VerificationEmailNumber(UserName))
            {
                var checkEmailHint = (string)FindResource("rg_check_email_hint");
                ViewLogic.ShowMessage(ParentPager.ParentWindow, checkEmailHint);
                return;
            }
            //验证码设置不可用
            btnVerCode.IsEnable = false;
            // The code button stays disabled until CaptchaBack or GetVerCode re-enables it;
            // ShowDialog makes the captcha window modal to the parent window.
            var captchaWindow = new CaptchaWindow();
            captchaWindow.Owner = ParentPager.ParentWindow;
            captchaWindow.CaptchaResultBack += CaptchaBack;
            captchaWindow.ShowDialog();
        }

        /// <summary>
        /// 滑动窗口回调
        /// </summary>
        /// <param name="data"></param>
        public void CaptchaBack(CaptchaWindow.CaptchaBackData data)
        {
            // A null result means the captcha was not completed, so the code button is re-enabled
            // and no request is sent.
            if (data == null)
            {
                btnVerCode.IsEnable = true;
                return;
            }
            else
            {
                GetVerCode(data);
            }
        }

        private void txtEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChanged();
        }

        private void TextChanged()
        {
            var result = false;
            if (VerificationHelper.VerificationEmailNumber(UserName) &&
                VerificationHelper.VerificationSmsCodeStyle(tbVerCode.InputText))
            {
                result = true;
            }
            btnRegister.IsEnabled = result;
        }

        private async void GetVerCode(CaptchaWindow.CaptchaBackData data)
        {
            // The captcha session, signature, token and scene are passed along with the email; the
            // suffix argument is empty for email.
            var (response, netBean) = await UserAccountLogic.GetSendCodeNew(
                UserAccountLogic.SendType.EMAIL,
                UserAccountLogic.WayType.FORGETPASS,
                UserName, "",
                data.sessionid, data.sig, data.nc_token, data.scene);
            // response covers the request itself and netBean the server result; a request failure
            // is shown only when showMsg is set.
            if (response.IsSuccess)
            {
                if (netBean.IsOk())
                {
                    //同时开始倒计时
                    btnVerCode.startCountdown();
                    // Saved only on success, so a failed send leaves any earlier countdown state
                    // in place.
                    VerCodeTime = btnVerCode.StartTime;
                    VerCodeUserName = UserName;
                }
                else
                {
                    ViewLogic.ShowMessage(ParentPager.ParentWindow, netBean.Message);
                }
            }
            else if (response.showMsg)
            {
                ViewLogic.ShowMessage(ParentPager.ParentWindow, response.errorMsg);
            }
            // Re-enabled in every outcome, whether the send succeeded, was rejected or failed.
            btnVerCode.IsEnable = true;
        }

        private async void ResultCodeNext()
        {
            var (response, netBean) = await UserAccountLogic.ResultCodeNext(UserAccountLogic.SendType.EMAIL,
                UserAccountLogic.WayType.FORGETPASS, UserName, "", tbVerCode.InputText);
            if (response.IsSuccess)
            {
                if (netBean.IsOk())
                {
                    // The email and the confirmed code are passed to the next page, which sends
                    // them with the new password.
                    var page = new ForgotPassSetPassWordPage(UserName, tbVerCode.InputText);
                    ParentPager.Navigate(page);
                }
                else
                {
                    ViewLogic.ShowMessage(ParentPager.ParentWindow, netBean.Message);
                }
            }
            else if (response.showMsg)
            {
                ViewLogic.ShowMessage(ParentPager.ParentWindow, response.errorMsg);
            }
            btnRegister.IsEnabled = true;
        }
    }
}
