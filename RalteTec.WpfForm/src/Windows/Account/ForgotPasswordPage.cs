/*
 * Runs the password-recovery page, which holds a phone form and an email form and shows one at a
 * time. The constructor adds two title-bar entries with ids 1 and 2. RightOptionsMenuClick
 * switches forms by that id, hiding the entry for the form now shown and showing the entry for the
 * other. The chosen form's user name, and for phone also the suffix, is prefilled from the
 * caller's values. The hint button checks which form is visible to pick its help text.
 */
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.UserControls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// ForgotPasswordPage.xaml 的交互逻辑
    /// </summary>
    public partial class ForgotPasswordPage : BasePage
    {
        private GNormalButton EmailMenu;
        private GNormalButton PhoneMenu;

        public ForgotPasswordPage(UserAccountLogic.ForgetType forgetType, string _userName, string _suffix)
        {
            InitializeComponent();

            String title = (String)this.FindResource("fg_title");
            this.TitleBar.SetTitle(title);
            this.TitleBar.BackClick += imgBtnBack_Click;
            this.TitleBar.RightOptionsMenuClick += this.RightOptionsMenuClick;
            // Ids 1 and 2 are the ones RightOptionsMenuClick switches on; any other id falls
            // through the switch and changes nothing.
            this.EmailMenu = this.TitleBar.AddOptionsMenu(1, (String)this.FindResource("fg_btn_emil"), null);
            this.PhoneMenu = this.TitleBar.AddOptionsMenu(2, (String)this.FindResource("fg_btn_phone"), null);

            // The phone branch below changes no visibility, so there the phone entry stays hidden
            // and both forms keep the visibility set by the markup.
            this.PhoneMenu.Visibility = Visibility.Hidden;

            this.PhoneUserControl.ParentPager = this;
            this.EmailUserControl.ParentPager = this;

            if (forgetType == UserAccountLogic.ForgetType.EMAIL)
            {
                this.EmailMenu.Visibility = Visibility.Hidden;
                this.PhoneMenu.Visibility = Visibility.Visible;
                this.PhoneUserControl.Visibility = Visibility.Hidden;
                this.EmailUserControl.Visibility = Visibility.Visible;
                // A name already in the form is kept; the caller's value only fills an empty box.
                if (String.IsNullOrEmpty(EmailUserControl.UserName))
                {
                    this.EmailUserControl.UserName = _userName;
                }
            }
            else
            {
                if (String.IsNullOrEmpty(PhoneUserControl.UserName))
                {
                    this.PhoneUserControl.UserName = _userName;
                    // The suffix is only set together with the name, so a form that already has a
                    // name also keeps its suffix.
                    this.PhoneUserControl.Suffix = _suffix;
                }
            }
        }

        private void RightOptionsMenuClick(int id, GNormalButton button, RoutedEventArgs e)
        {
            switch (id)
            {
                case 1:
                    {
                        this.EmailMenu.Visibility = Visibility.Hidden;
                        this.PhoneMenu.Visibility = Visibility.Visible;
                        this.PhoneUserControl.Visibility = Visibility.Hidden;
                        this.EmailUserControl.Visibility = Visibility.Visible;
                        break;
                    }
                case 2:
                    {
                        this.EmailMenu.Visibility = Visibility.Visible;
                        this.PhoneMenu.Visibility = Visibility.Hidden;
                        this.PhoneUserControl.Visibility = Visibility.Visible;
                        this.EmailUserControl.Visibility = Visibility.Hidden;
                        break;
                    }
            }
        }

        private void btnVerCodeHint_Click(object sender, RoutedEventArgs e)
        {
            String paraphrase = "";
            // Any state other than Visible on the email form falls to the phone hint text.
            if (this.EmailUserControl.Visibility == Visibility.Visible)
            {
                paraphrase = (String)this.FindResource("rg_not_receive_ver_code_hint_email");
            }
            else
            {
                paraphrase = (String)this.FindResource("rg_not_receive_ver_code_hint");
            }

            TextInfoPage pager = new TextInfoPage((string)this.FindResource("rg_not_receive_ver_code"),
                paraphrase);

            this.Navigate(pager);
        }
    }
}
