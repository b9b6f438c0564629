/*
 * Runs the phone login form: an area-code picker, a phone number box and a password box, hosted by
 * the login page. OnContentRendered wires the area-code control so that leaving it moves focus to
 * the phone box and editing it reruns validation. The Loaded handler focuses the phone box once.
 * TextChange enables login only when the area code, the number checked against that code, and the
 * password are all valid. Login follows the same token-then-profile sequence as the email form but
 * sends and stores the area code as the suffix. ParentPager must be a LoginMainPage for the
 * auto-login cast.
 */
using RalteTec.Common;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// LoginPhoneUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class LoginPhoneUserControl : UserControl
    {
        private BasePage _parentPager;
        /// <summary>
        /// 是否了第一次焦点切换
        /// </summary>
        private Boolean IsFirstFocus = false;

        public BasePage ParentPager
        {
            get { return _parentPager; }
            set { _parentPager = value; }
        }

        public LoginPhoneUserControl()
        {
            InitializeComponent();
            // Loaded can fire again each time the control re-enters the visual tree, which is why
            // Loaded_Event guards with IsFirstFocus.
            this.Loaded += new RoutedEventHandler(this.Loaded_Event);
            this.OnContentRendered();
        }

        protected void OnContentRendered()
        {
            // The area-code control is prepared before its events are subscribed to below.
            this.AreCodeControl.OnContentRendered();

            this.AreCodeControl.LostFocusHander += AreCodeLostFocus;
            this.AreCodeControl.txtGlobalRoaming.TextChanged += this.AreCode_TextChanged;

            this.tbPhone.btnClear.Click += this.Clear;
        }

        private void Clear(object sender, RoutedEventArgs e)
        {
            UserAccountMemoryHelper.SaveLoginData(null);
        }



        /// <summary>
        /// 当控件第一次的时候获取焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Loaded_Event(object sender, RoutedEventArgs e)
        {
            // Later Loaded events leave focus where it is.
            if (!this.IsFirstFocus)
            {
                this.IsFirstFocus = true;
                this.tbPhone.InputFocus();
            }
        }

        public String UserName
        {
            get
            {
                return this.tbPhone.InputText;
            }
            set
            {
                this.tbPhone.InputText = value;
            }
        }

        /// <summary>
        /// Suffix is the area code; Login sends it with the number and saves it with the
        /// credentials.
        /// </summary>
        public String Suffix
        {
            get
            {
                return this.AreCodeControl.AreCode;
            }
            set
            {
                this.AreCodeControl.AreCode = value;
            }
        }

        /// <summary>
        /// Hooked to AreCodeControl.LostFocusHander, so leaving the area-code picker puts the caret
        /// in the phone box.
        /// </summary>
        private void AreCodeLostFocus()
        {
            this.tbPhone.InputFocus();
        }

        private void TxtPassword_BoardKeyDown(object sender, KeyEventArgs e)
        {
            // Only Caps Lock presses update the popup; other keys leave it as it is.
            if (e.Key == Key.Capital)
            {
                bool IsOpen = Keyboard.IsKeyToggled(Key.Capital);
                if (IsOpen)
                {
                    this.popupPasswordText.Text = (String)this.FindResource("lgwCapsLockOpen");
                }
                this.popPassword.IsOpen = IsOpen;
            }
        }

        private void TxtPassword_GetFocused(object sender, RoutedEventArgs e)
        {
            // Focusing the box shows the popup at once if Caps Lock is already on.
            bool IsOpen = Keyboard.IsKeyToggled(Key.Capital);
            if (IsOpen)
            {
                this.popupPasswordText.Text = (String)this.FindResource("lgwCapsLockOpen");
            }
            this.popPassword.IsOpen = IsOpen;
        }

        private void TxtPassword_LoseFocused(object sender, RoutedEventArgs e)
        {
            if (this.popPassword != null)
                this.popPassword.IsOpen = false;
        }

        private void TxtPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.popPassword != null)
                this.popPassword.IsOpen = false;

            TextChange();
        }


        private void TxtUserName_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChange();
        }

        private void PopPassword_Opened(object sender, EventArgs e)
        {
            // Same placement as the email form: a border 120 wide and a box 300 wide give an
            // offset of -60 + 120 = 60.
            this.popPassword.HorizontalOffset = 0 - this.popPasswordBorder.ActualWidth / 2 + this.txtPassword.ActualWidth / 2.5;
        }

        private void popPassword_Closed(object sender, EventArgs e)
        {
        }
        private void AreCode_TextChanged(object sender, EventArgs e)
        {
            TextChange();
        }

        private void TextChange()
        {
            bool IsOpen = false;
            // The checks run in order and stop at the first failure. The number is validated
            // against the current area code, so changing the code can disable login even when the
            // number is unchanged.
            if (this.AreCodeControl.VerificationGlobalRoaming()
                && VerificationHelper.VerificationMobileNumber(this.Suffix, this.UserName)
                && VerificationHelper.VerificationPasswordStyle(this.txtPassword.Password))
            {
                IsOpen = true;
            }
            // Text events raised while the markup loads can arrive before btnLogin is connected.
            if (this.btnLogin != null)
                this.btnLogin.IsEnabled = IsOpen;
        }


        private void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            UserAccountMemoryHelper.SaveLoginType((int)UserAccountLogic.LoginType.PHONE);

            // Saved credentials are cleared first; they are rewritten only after full success with
            // auto-login checked.
            UserAccountMemoryHelper.SaveLoginData(null);

            Login();
        }

        private async void Login()
        {
            (HttpResponse response, NetBean<UserAccountLogic.TokenModel> data) = await UserAccountLogic.Login(
                UserAccountLogic.LoginType.PHONE, this.UserName, this.txtPassword.Password, this.Suffix);

            // Outcomes are checked in turn; a transport failure shows a message only when the
            // response's showMsg is set.
            if (response.IsSuccess)
            {
                if (data.IsOk())
                {
                    (HttpResponse infoResponse, NetBean<UserAccountModel> userInfo) = await UserAccountLogic.GetUserInfo();

                    if (infoResponse.IsSuccess)
                    {
                        if (userInfo.IsOk())
                        {
                            if (this.ParentPager != null)
                            {
                                bool IsAuto = ((LoginMainPage)this.ParentPager).chkAutoLogin.IsChecked.Value;
                                // Credentials, including the area code as Suffix, are saved only
                                // with auto-login checked; the flag and the country area are saved
                                // either way.
                                if (IsAuto)
                                {
                                    UserAccountMemoryHelper.SaveLoginData(new UserLoginDataModel()
                                    {
                                        LoginType = UserAccountLogic.LoginType.PHONE,
                                        UserName = this.UserName,
                                        Password = this.txtPassword.Password,
                                        Suffix = this.Suffix
                                    });
                                }
                                UserAccountMemoryHelper.SaveAutoLogin(IsAuto);
                                UserAccountMemoryHelper.SaveAutoCountryArea(userInfo.Data.countryArea);
                                this.ParentPager.ParentWindow.Close();
                            }
                            // This runs even when no parent page was set.
                            UserAccountMemoryHelper.CheckLoginStatus();
                        }
                        else
                        {
                            ViewLogic.ShowMessage(this.ParentPager.ParentWindow, userInfo.Message);
                        }
                    }
                    else
                    {
                        ViewLogic.ShowMessage(this.ParentPager.ParentWindow, infoResponse.errorMsg);
                    }
                }
                else
                {
                    ViewLogic.ShowMessage(this.ParentPager.ParentWindow, data.Message);
                }
            }
            else if (response.showMsg)
            {
                ViewLogic.ShowMessage(this.ParentPager.ParentWindow, response.errorMsg);
            }
        }
    }
}
