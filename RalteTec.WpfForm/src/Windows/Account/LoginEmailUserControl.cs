/*
 * Runs the email-and-password login form hosted by the login page. Every text change reruns
 * TextChange, which enables the login button only when both the email and the password pass
 * validation. While the password box has focus, a popup warns when Caps Lock is on. Clicking login
 * records the email login type, clears stored credentials and runs Login. Login requests a token,
 * then the user profile, and on success saves auto-login data and closes the parent window.
 * ParentPager must be set to a LoginMainPage before login, because Login casts it to read the
 * auto-login box.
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
    /// LoginEmailUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class LoginEmailUserControl : UserControl
    {
        private BasePage _parentPager;

        public BasePage ParentPager
        {
            get { return _parentPager; }
            set { _parentPager = value; }
        }

        public LoginEmailUserControl()
        {
            InitializeComponent();

            this.OnContentRendered();
        }


        protected void OnContentRendered()
        {
            // Clearing the email box through its clear button also wipes saved login data via
            // Clear.
            this.txtEmail.txtInputValue.btnClear.Click += this.Clear;
        }

        private void Clear(object sender, RoutedEventArgs e)
        {
            UserAccountMemoryHelper.SaveLoginData(null);
        }


        public String UserName
        {
            get
            {
                return this.txtEmail.InputText;
            }
            set
            {
                this.txtEmail.InputText = value;
            }
        }

        private void TxtEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChange();
        }

        private void TxtPassword_BoardKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Capital)
            {
                showpPopPassword();
            }
        }

        private void TxtPassword_GetFocused(object sender, RoutedEventArgs e)
        {
            showpPopPassword();
        }

        private void showpPopPassword()
        {
            // The popup opens only when Caps Lock is on, and its text is set only on that path;
            // when Caps Lock is off the popup is closed instead.
            bool IsOpen = Keyboard.IsKeyToggled(Key.Capital);
            if (IsOpen)
            {
                this.popupPasswordText.Text = (String)this.FindResource("lgwCapsLockOpen");
            }
            if (this.popPassword != null)
                this.popPassword.IsOpen = IsOpen;
        }

        private void TxtPassword_LoseFocused(object sender, RoutedEventArgs e)
        {
            if (this.popPassword != null)
                this.popPassword.IsOpen = false;
        }

        private void TxtPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing closes the Caps Lock popup before the form is revalidated.
            if (this.popPassword != null)
                this.popPassword.IsOpen = false;

            TextChange();
        }

        private void PopPassword_Opened(object sender, EventArgs e)
        {
            // Shifts the popup left by half its border's width and right by 0.4 of the password
            // box's width: a border 120 wide and a box 300 wide give -60 + 120 = 60.
            this.popPassword.HorizontalOffset = 0 - this.popPasswordBorder.ActualWidth / 2 + this.txtPassword.ActualWidth / 2.5;
        }

        private void TextChange()
        {
            bool IsOpen = false;
            if (VerificationHelper.VerificationEmailNumber(this.UserName)
                && VerificationHelper.VerificationPasswordStyle(this.txtPassword.Password))
            {
                IsOpen = true;
            }
            // btnLogin is assigned after the input boxes while the markup loads, so a text change
            // raised before then finds it null and is skipped.
            if (this.btnLogin != null)
                this.btnLogin.IsEnabled = IsOpen;
        }



        private void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            UserAccountMemoryHelper.SaveLoginType((int)UserAccountLogic.LoginType.EMAIL);

            // Saved credentials are cleared before the attempt, so a failure below leaves none
            // stored; they are written again only after full success with auto-login checked.
            UserAccountMemoryHelper.SaveLoginData(null);

            Login();
        }

        private async void Login()
        {
            (HttpResponse response, NetBean<UserAccountLogic.TokenModel> data) = await UserAccountLogic.Login(
                UserAccountLogic.LoginType.EMAIL, this.UserName, this.txtPassword.Password, "");

            // Four outcomes are checked in turn: transport failure, login rejected, profile
            // request failed, profile rejected. Each shows its own message, except a transport
            // failure whose response has showMsg off.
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
                                // The password is stored only when auto-login is checked; the flag
                                // itself and the profile's country area are saved either way.
                                bool IsAuto = ((LoginMainPage)this.ParentPager).chkAutoLogin.IsChecked.Value;
                                if (IsAuto)
                                {
                                    UserAccountMemoryHelper.SaveLoginData(new UserLoginDataModel()
                                    {
                                        LoginType = UserAccountLogic.LoginType.EMAIL,
                                        UserName = this.UserName,
                                        Password = this.txtPassword.Password,
                                        Suffix = ""
                                    });
                                }
                                UserAccountMemoryHelper.SaveAutoLogin(IsAuto);
                                UserAccountMemoryHelper.SaveAutoCountryArea(userInfo.Data.countryArea);
                                this.ParentPager.ParentWindow.Close();
                            }

                            // This runs whether or not a parent page was set.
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
