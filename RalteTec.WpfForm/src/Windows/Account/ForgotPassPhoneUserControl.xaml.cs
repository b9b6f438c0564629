/*
 * Collects an area code, a phone number and an SMS code for password recovery. Requesting a code
 * checks the area code and the phone format, then opens a modal captcha window whose callback
 * sends the request. On success the countdown time, phone number and area code are saved in static
 * fields, so a new instance restores them while the countdown runs. The next button is enabled
 * only while the area code, phone and code formats all pass. A confirmed code opens
 * ForgotPassSetPassWordPage with the account written as area code, hyphen and number. ParentPager
 * must be set before messages or navigation.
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
    /// ForgotPassPhoneUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class ForgotPassPhoneUserControl : UserControl
    {
        /// <summary>
        /// Shared across instances; the default DateTime value counts as expired, so the first form
        /// opened starts empty.
        /// </summary>
        private static DateTime VerCodeTime;
        private static string VerCodeUserName = "";
        private static string VerCodeSuffix = "";
        private BasePage _parentPager;
        public BasePage ParentPager
        {
            get { return _parentPager; }
            set { _parentPager = value; }
        }

        private bool IsFirstFocus = false; //第一次打开不获取焦点
        public ForgotPassPhoneUserControl()
        {
            InitializeComponent();
            this.Loaded += Loaded_Event;

            // Called from the constructor, so event wiring and restoring the saved values happen
            // once per instance, before it is loaded.
            OnContentRendered();
        }
        protected void OnContentRendered()
        {
            AreCodeControl.OnContentRendered();
            AreCodeControl.LostFocusHander += AreCodeLostFocus;
            // Editing the area code re-evaluates the next button through the same handler as the
            // code box.
            AreCodeControl.txtGlobalRoaming.TextChanged += tbVerCode_TextChanged;
            btnVerCode.StartTime = VerCodeTime;
            // Truncated to whole seconds: 12.9 s left gives 12 and restores the number and area
            // code, while under 1 s gives 0 and clears both saved values.
            if ((int)(VerCodeTime - DateTime.Now).TotalSeconds > 0)
            {
                UserName = VerCodeUserName;
                Suffix = VerCodeSuffix;
            }
            else
            {
                VerCodeUserName = "";
                VerCodeSuffix = "";
            }
        }
        public void Loaded_Event(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            if (!IsFirstFocus)
            {
                IsFirstFocus = true;
                tbPhone.InputFocus();
            }
        }

        public string UserName
        {
            get
            {
                return tbPhone.InputText;
            }
            set
            {
                tbPhone.InputText = value;
            }
        }
        public string Suffix
        {
            get
            {
                return AreCodeControl.AreCode;
            }
            set
            {
                AreCodeControl.AreCode = value;
            }
        }
        /// <summary>
        /// When the area code box loses focus, the caret moves to the end of the phone number, e.g.
        /// after the 11th character of an 11-digit number.
        /// </summary>
        private void AreCodeLostFocus()
        {
            tbPhone.InputFocus();
            tbPhone.SelectionStart(UserName.Length);
        }
        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            btnRegister.IsEnabled = false;
            ResultCodeNext();
        }

        private void tbVerCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChanged();
        }

        private void btnVerCode_Click(object sender, RoutedEventArgs e)
        {
            // The area code is checked first because the number is then validated against it.
            if (!AreCodeControl.VerificationGlobalRoaming())
            {
                var checkAreCodeHint = (string)FindResource("rg_check_arecode_hint");
                ViewLogic.ShowMessage(ParentPager.ParentWindow, checkAreCodeHint);
                return;
            }
            if (!VerificationHelper.VerificationMobileNumber(Suffix, UserName))
            {
                var checkPhoneHint = (string)FindResource("rg_check_phone_hint");
                ViewLogic.ShowMessage(ParentPager.ParentWindow, checkPhoneHint);
                return;
            }
            //验证码设置不可用
            btnVerCode.IsEnable = false;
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
        private void tbPhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChanged();
        }

        private void TextChanged()
        {
            var result = false;
            // All three checks must pass; an invalid area code on its own keeps the button
            // disabled.
            if (AreCodeControl.VerificationGlobalRoaming() &&
                VerificationHelper.VerificationMobileNumber(Suffix, UserName) &&
                VerificationHelper.VerificationSmsCodeStyle(tbVerCode.InputText))
            {
                result = true;
            }
            btnRegister.IsEnabled = result;
        }
        private async void GetVerCode(CaptchaWindow.CaptchaBackData data)
        {
            // Unlike the email form, the area code is sent as the suffix argument together with
            // the captcha data.
            var (response, netBean) = await UserAccountLogic.GetSendCodeNew(
                UserAccountLogic.SendType.PHONE, 
                UserAccountLogic.WayType.FORGETPASS, 
                UserName, Suffix,
                data.sessionid, data.sig, data.nc_token, data.scene);
            // response covers the request itself and netBean the server result; a request failure
            // is shown only when showMsg is set.
            if (response.IsSuccess)
            {
                if (netBean.IsOk())
                {
                    //同时开始倒计时
                    btnVerCode.startCountdown();
                    VerCodeTime = btnVerCode.StartTime;
                    VerCodeUserName = UserName;
                    // Saved together with the time, so a restored form shows the number and area
                    // code that the running countdown belongs to.
                    VerCodeSuffix = Suffix;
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
            var (response, netBean) = await UserAccountLogic.ResultCodeNext(UserAccountLogic.SendType.PHONE,
                UserAccountLogic.WayType.FORGETPASS, UserName, Suffix, tbVerCode.InputText);
            if (response.IsSuccess)
            {
                if (netBean.IsOk())
                {
                    // The account is joined as area code, hyphen and number: area code 1 and
                    // number 5550100 give "1-5550100".
                    var page = new ForgotPassSetPassWordPage(Suffix + "-" + UserName, tbVerCode.InputText);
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
