/*
 * Drives the phone branch of registration. The user picks an area code, enters a number and passes
 * a captcha to request an SMS code, then submits that code; if the server accepts it, the control
 * navigates to RegisterSetPassWord with the area code and number joined by a hyphen. Each edit of
 * the area code, number or code reruns one check that enables the register button. Static fields
 * keep the code-request time and number across instances, so a control recreated during a running
 * countdown restores the number. ParentPager must be set before use, because messages and
 * navigation go through it.
 */
using RalteTec.Common;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.UserControls;
using System;
using System.Windows;
using System.Windows.Controls;
namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// RegisterPhoneUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterPhoneUserControl : UserControl
    {
        private bool IsFirstFocus = false;

        private BasePage _parentPager;
        /// <summary>
        /// Shared by all instances. It is set from btnVerCode.StartTime after each successful code
        /// request and handed back to a new button in OnContentRendered.
        /// </summary>
        private static DateTime VerCodeTime = DateTime.Now;
        private static string VerCodeUserName = "";
        public RegisterPhoneUserControl()
        {
            InitializeComponent();
            this.Loaded += this.Loaded_Event;
            // Runs inside the constructor, so the area-code handlers are attached once per
            // instance.
            OnContentRendered();
        }
        protected void OnContentRendered()
        {
            AreCodeControl.OnContentRendered();
            AreCodeControl.LostFocusHander += AreCodeLostFocus;
            AreCodeControl.txtGlobalRoaming.TextChanged += AreCode_TextChanged;
            btnVerCode.StartTime = VerCodeTime;
            // A remaining 2.4 s truncates to 2 and restores the saved number. A remaining 0.9 s
            // truncates to 0 and clears it.
            if ((int)(VerCodeTime - DateTime.Now).TotalSeconds > 0)
            {
                this.UserName = VerCodeUserName;
            }
            else
            {
                VerCodeUserName = "";
            }
        }
        public void Loaded_Event(object sender, RoutedEventArgs e)
        {
            // Loaded may fire more than once; the flag limits focusing the phone box to the first
            // time.
            if (!this.IsFirstFocus)
            {
                this.IsFirstFocus = true;
                tbPhone.InputFocus();
            }
        }

        public string UserName {
            get { return tbPhone.InputText; }
            set { tbPhone.InputText = value; }
        }

        /// <summary>
        /// The area code is sent to the server separately from the number and also becomes the
        /// prefix of the account name.
        /// </summary>
        public string Suffix
        {
            get { return AreCodeControl.AreCode; }
            set { AreCodeControl.AreCode = value; }
        }

        private void AreCodeLostFocus()
        {
            // Puts the caret at the end of the number when focus leaves the area code.
            tbPhone.SelectionStart(UserName.Length);
        }
        private void AreCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChanged();
        }

        private void tbVerCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChanged();
        }

        private void tbPhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChanged();
        }

        public string GetInputVerCode()
        {
            return tbVerCode.InputText;
        }
        public BasePage ParentPager
        {

            get { return this._parentPager; }
            set { this._parentPager = value; }
        }
        private void TextChanged()
        {
            bool isOk = false;
            // The area code is checked first, and the number is then validated against that area
            // code.
            if (AreCodeControl.VerificationGlobalRoaming() &&
                VerificationHelper.VerificationMobileNumber(Suffix, UserName)
                    && VerificationHelper.VerificationSmsCodeStyle(GetInputVerCode()))
            {
                isOk = true;
            }
            btnRegister.IsEnabled = isOk;
        }

        private void BtnRegister_Click(object sender, RoutedEventArgs e)
        {
            if (cbAgreement.IsChecked.Value)
            {
                // Disabled before the request so that repeated clicks do not send it twice;
                // ResultCodeNext enables it again.
                btnRegister.IsEnabled = false;
                ResultCodeNext();
            } else {
                var msg = (string)FindResource("rg_not_agree_agreement");
                ViewLogic.ShowMessage(this.ParentPager.ParentWindow, msg);
            }
        }

        /// <summary>
        /// Sends the number and the area code separately for verification. On success, the account
        /// name passed on is Suffix + "-" + UserName; for example, area code 44 and number
        /// 7700900123 become 44-7700900123.
        /// </summary>
        private async void ResultCodeNext()
        {
           var resultForm = await UserAccountLogic.ResultCodeNext(
               UserAccountLogic.SendType.PHONE, UserAccountLogic.WayType.REGISTER,
               this.UserName, this.Suffix, GetInputVerCode());
            HttpResponse response = resultForm.Item1;
            NetBean<string> result = resultForm.Item2;
            if (response.IsSuccess)
            {
                if (result.IsOk())
                {
                    RegisterSetPassWord pager = new RegisterSetPassWord(
                        this.Suffix + "-" + UserName,this.GetInputVerCode(), UserAccountLogic.RegType.PHONE, 
                        AreCodeControl.currentCountry.ShortCode);
                    this.ParentPager.Navigate(pager);
                }
                else
                {
                    ViewLogic.ShowMessage(this.ParentPager.ParentWindow, result.Message);
                }
            }
            else
            {
                if (response.showMsg == true)
                {
                    ViewLogic.ShowMessage(this.ParentPager.ParentWindow, response.errorMsg);
                }
            }
            // Runs on every outcome, whether or not the fields are still valid.
            btnRegister.IsEnabled = true;
        }

        private void btnUserAgreement_Click(object sender, RoutedEventArgs e)
        {
            WebInfoPage pager = new WebInfoPage(WebInfoPage.Type_UserAgreement);
            this.ParentPager.Navigate(pager);
        }

        private void btnPrivacyAgreement_Click(object sender, RoutedEventArgs e)
        {
            WebInfoPage pager = new WebInfoPage(WebInfoPage.Type_PrivacyAgreement);
            this.ParentPager.Navigate(pager);
        }

        private void btnVerCode_Loaded(object sender, RoutedEventArgs e)
        {
            // Validates the area code and then the number; either failure shows a hint and returns
            // with the code button still enabled.
            if (!AreCodeControl.VerificationGlobalRoaming())
            {
                var msg = (string)FindResource("rg_check_arecode_hint");
                ViewLogic.ShowMessage(this.ParentPager.ParentWindow, msg);
                return;
            }
            bool VerificationPhone = VerificationHelper.VerificationMobileNumber(Suffix,UserName);
            if (!VerificationPhone)
            {
                var msg = (string)FindResource("rg_check_phone_hint");
                ViewLogic.ShowMessage(this.ParentPager.ParentWindow, msg);
                return;
            }
            // The button stays disabled until CaptchaBack or GetVerCode enables it again.
            btnVerCode.IsEnable = false;
            CaptchaWindow captcha = new CaptchaWindow();
            captcha.Owner = this.ParentPager.ParentWindow;

            captcha.CaptchaResultBack += this.CaptchaBack;
            captcha.ShowDialog();
        }

        /// <summary>
        /// Null data means no captcha result, so only the button is restored.
        /// </summary>
        public void CaptchaBack(CaptchaWindow.CaptchaBackData data)
        {
            if (data == null)
            {
                btnVerCode.IsEnable = true;
                return;
            }
            GetVerCode(data);
        }

        /// <summary>
        /// After a transport failure, errorMsg is shown only when showMsg is true. A rejected
        /// result shows the server's Message. In both cases the countdown does not start and
        /// nothing is saved.
        /// </summary>
        private async void GetVerCode(CaptchaWindow.CaptchaBackData data)
        {
            var resultForm = await UserAccountLogic.GetSendCodeNew(UserAccountLogic.SendType.PHONE,
                UserAccountLogic.WayType.REGISTER, this.UserName, this.Suffix,
                data.sessionid,data.sig,data.nc_token,data.scene);
            HttpResponse response = resultForm.Item1;
            NetBean<string> result = resultForm.Item2;
            if (response.IsSuccess)
            {
                if (result.IsOk())
                {
                    btnVerCode.startCountdown();
                    // This is read after startCountdown so the saved time is the value the
                    // countdown just set; later instances compare it with now.
                    VerCodeTime = btnVerCode.StartTime;
                    VerCodeUserName = this.UserName;
                }
                else
                {
                    ViewLogic.ShowMessage(this.ParentPager.ParentWindow, result.Message);
                }
            }
            else
            {
                if (response.showMsg == true)
                {
                    ViewLogic.ShowMessage(this.ParentPager.ParentWindow, response.errorMsg);
                }
            }
            // Runs on every path, including after an error message.
            btnVerCode.IsEnable = true;
        }

        private void tbVerCode_TextChanged_1(object sender, TextChangedEventArgs e)
        {

        }
    }
}
