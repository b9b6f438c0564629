/*
 * Drives the email branch of registration. The user enters an email and passes a captcha window to
 * request a verification code, then submits that code; if the server accepts it, the control
 * navigates to RegisterSetPassWord with the email and code. Every edit reruns one validation that
 * enables or disables the register button. Two static fields keep the code-request time and
 * address across instances, so a control recreated while a countdown is still running restores the
 * address. ParentPager must be assigned before any button is used, because every message and
 * navigation goes through it.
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
    /// RegisterEmailUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterEmailUserControl : UserControl
    {
        private BasePage _parentPager;
        /// <summary>
        /// Shared by all instances for the life of the process. It holds btnVerCode.StartTime as it
        /// was after the last successful code request, and starts at the moment the class is first
        /// used.
        /// </summary>
        private static DateTime VerCodeTime = DateTime.Now;
        /// <summary>
        /// Address the last code was sent to. It is cleared when a new instance finds VerCodeTime
        /// no longer ahead of now.
        /// </summary>
        private static string VerCodeUserName = "";
        public BasePage ParentPager
        {
           
            get { return this._parentPager; }
            set { this._parentPager = value; }
        }
        public RegisterEmailUserControl()
        {
            InitializeComponent();
            this.Loaded += this.Loaded_Event;
            // Hands the new button the time saved by whichever instance last requested a code.
            btnVerCode.StartTime = VerCodeTime;
            // The cast truncates toward zero, so a time 0.7 s ahead gives 0 and counts as expired.
            // Only a saved time at least one whole second ahead restores the address.
            if ((int)(VerCodeTime - DateTime.Now).TotalSeconds > 0)
            {
                this.UserName = VerCodeUserName;
            }
            else
            {
                VerCodeUserName = "";
            }

            // Area-code edits feed the same validation as the email and code boxes.
            AreCodeControl.OnContentRendered();
            AreCodeControl.LostFocusHander += AreCodeLostFocus;
            AreCodeControl.txtGlobalRoaming.TextChanged += AreCode_TextChanged;
        }
        /// <summary>
        /// Loaded can fire again each time the control is re-added to the visual tree; this flag
        /// limits the initial focus to the first time.
        /// </summary>
        private bool IsFirstFocus = false;
        public void Loaded_Event(object sender, RoutedEventArgs e)
        {
            if (!this.IsFirstFocus)
            {
                this.IsFirstFocus = true;
                txtEmail.InputFocus();
            }
        }
        public string UserName
        {
            get { return txtEmail.InputText; }
            set { txtEmail.InputText = value; }
        }
        private void BtnRegister_Click(object sender, RoutedEventArgs e)
        {
            if (cbAgreement.IsChecked.Value)
            {
                // Disabling first blocks a second submission while the request is pending;
                // ResultCodeNext enables the button again when it finishes.
                btnRegister.IsEnabled = false;
                ResultCodeNext();
            }
            else
            {
                var msg = (string)FindResource("rg_not_agree_agreement");
                ViewLogic.ShowMessage(this.ParentPager.ParentWindow, msg);
            }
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

        private void txtEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChanged();
        }

        private void tbVerCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChanged();
        }

        private void btnVerCode_Click(object sender, RoutedEventArgs e)
        {
            // The area code is checked before the email. Either failure shows a hint and leaves
            // the code button enabled.
            if (!AreCodeControl.VerificationGlobalRoaming())
            {
                var msg = (string)FindResource("rg_check_are_hint");
                ViewLogic.ShowMessage(this.ParentPager.ParentWindow, msg);
                return;
            }
            bool VerificationPhone = VerificationHelper.VerificationEmailNumber(UserName);
            if (!VerificationPhone)
            {
                var msg = (string)FindResource("rg_check_email_hint");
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
        /// Null data means no captcha result came back, so only the button is restored. Otherwise
        /// the captcha fields are passed on to request the code.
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

        private void AreCodeLostFocus()
        {

            // Focus moves on to the email box when the area-code box loses focus.
            txtEmail.InputFocus();
        }
        private void AreCode_TextChanged(object sender, EventArgs e)
        {
            TextChanged();
        }
        private void TextChanged()
        {
            bool isOk = false;
            // All three checks must pass for the register button to be enabled. This runs on every
            // edit of the email, the code or the area code.
            if (VerificationHelper.VerificationEmailNumber(UserName) && VerificationHelper.VerificationSmsCodeStyle(tbVerCode.InputText)
                   && AreCodeControl.VerificationGlobalRoaming())
            {
                isOk = true;
            }
            btnRegister.IsEnabled = isOk;
        }

        /// <summary>
        /// An empty string is passed where the phone flow passes the area code. After a transport
        /// failure, errorMsg is shown only when showMsg is true. If the transport succeeds but the
        /// result is rejected, the server's Message is shown and the countdown does not start.
        /// </summary>
        private async void GetVerCode(CaptchaWindow.CaptchaBackData data)
        {
            var resultForm = await UserAccountLogic.GetSendCodeNew(UserAccountLogic.SendType.EMAIL,
                UserAccountLogic.WayType.REGISTER, this.UserName, "",
                data.sessionid,data.sig,data.nc_token,data.scene);
            HttpResponse response = resultForm.Item1;
            NetBean<string> result = resultForm.Item2;
            if (response.IsSuccess)
            {
                if (result.IsOk())
                {
                    btnVerCode.startCountdown();

                    // This is read after startCountdown, so the saved time is the value the
                    // countdown just set; new instances compare it with the current time.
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



        /// <summary>
        /// Submits the code for checking. Only when both the transport and the result succeed does
        /// it continue to password setup, passing the area code's ShortCode along with the email.
        /// </summary>
        private async void ResultCodeNext()
        {
            var resultForm = await UserAccountLogic.ResultCodeNext(
                UserAccountLogic.SendType.EMAIL, UserAccountLogic.WayType.REGISTER,
                this.UserName, "", tbVerCode.InputText);
            HttpResponse response = resultForm.Item1;
            NetBean<string> result = resultForm.Item2;
            if (response.IsSuccess)
            {
                if (result.IsOk())
                {
                    RegisterSetPassWord pager = new RegisterSetPassWord(UserName,
                        this.tbVerCode.InputText, UserAccountLogic.RegType.EMAIL,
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
            // Runs on every outcome, so the register button is enabled again even without a fresh
            // TextChanged check.
            btnRegister.IsEnabled = true;
        }
    }
}
