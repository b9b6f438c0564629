/*
 * A popup menu of account actions. Opening it shows or hides the account-info and logout entries
 * according to login state, and SetLanguage relabels the buttons from resources. Several buttons
 * open a modal window owned by _parentWindow. The help, download and about buttons open web pages
 * chosen by the current language, and logout is passed out through LoginOutClick.
 */
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.PublicClass;
using System;
using System.Windows;
using System.Windows.Controls;
using RalteTec.Config;
using RalteTec.WpfForm.DialogWindows;

namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// UserAccountInfoPopup.xaml 的交互逻辑
    /// </summary>
    public partial class UserAccountInfoPopup : PopupEx
    {
        public UserAccountInfoPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads each label from resources at call time, so calling it again after a language
        /// switch relabels the buttons; FindResource throws if a key is missing.
        /// </summary>
        public void SetLanguage()
        {
            btnAccountInfo.Content = (string)this.FindResource("us_account_info");
            btnAccountSafe.Content = (string)this.FindResource("us_safety");
            btnSysSet.Content = (string)this.FindResource("us_system_set");
            btnFeedBack.Content = (string)this.FindResource("us_feedback");
            btnHelp.Content = (string)this.FindResource("us_help_center");
            btnDownLoad.Content = (string)this.FindResource("us_raltetec_download");
            btnAbout.Content = (string)this.FindResource("us_raltetec_about");
            btnLoginOut.Content = (string)this.FindResource("us_login_out");
        }

        private void btnAccountInfo_Click(object sender, RoutedEventArgs e)
        {
            // Owned by the popup's parent window so the dialog stays above it; ShowDialog blocks
            // until it closes.
            UserAccountInofWindow window = new UserAccountInofWindow
            {
                Owner = _parentWindow
            };
            window.ShowDialog();
        }

        private void btnAccountSafe_Click(object sender, RoutedEventArgs e)
        {
            AccountSecurityWindow window = new AccountSecurityWindow
            {
                Owner = _parentWindow
            };
            window.ShowDialog();
        }

        private void btnSysSet_Click(object sender, RoutedEventArgs e)
        {
            SettingWindow window = new SettingWindow
            {
                Owner = _parentWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false
            };
            bool? idState = window.ShowDialog();
        }

        /// <summary>
        /// Public delegate the host assigns; when nothing is assigned, clicking logout does
        /// nothing.
        /// </summary>
        public RoutedEventHandler LoginOutClick;

        private void btnLoginOut_Click(object sender, RoutedEventArgs e)
        {
            LoginOutClick?.Invoke(sender,e);
        }

        /// <summary>
        /// Re-checks login on every opening, so the account entries follow logins and logouts made
        /// while the popup was closed.
        /// </summary>
        private void PopupEx_Opened(object sender, EventArgs e)
        {
            if (UserAccountMemoryHelper.IsLogin())
            {
                spAccountInfo.Visibility = Visibility.Visible;
                spLoginOut.Visibility = Visibility.Visible;
                login_line2.Visibility = Visibility.Visible;
            }
            else
            {
                spAccountInfo.Visibility = Visibility.Collapsed;
                spLoginOut.Visibility = Visibility.Collapsed;
                login_line2.Visibility = Visibility.Collapsed;
            }
        }

        private void btnFeedBack_Click(object sender, RoutedEventArgs e)
        {
            FeedbackWindow feedbackWindow = new FeedbackWindow()
            {
                Owner = _parentWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false
            };
            feedbackWindow.ShowDialog();
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            // Chinese gets the configured help page, other languages a fixed English page.
            if (ApplicationStatus.CurrentLanguagePage.LanguageShortCode ==
                LanguagePageConfig.LanguageCodePage[LanguageCode.ZHCN].LanguageShortCode)
            {
                // The language argument is lowercased and put into the URL template, then every
                // "zh" in the whole resulting URL is removed, not only the one that came from the
                // argument.
                System.Diagnostics.Process.Start(string.Format(UrlConfig.PcHelpHtmlUrl, WebApiLanguageConfig.GetWebApiLanguageArgsByLanguageCode(ApplicationStatus.CurrentLanguagePage.LanguageShortCode).ToLower()).Replace("zh",""));
            }
            else
            {
                System.Diagnostics.Process.Start("http://www.vendorsite.example/indexen?name=index");
            }
     
        }

        private void btnDownLoad_Click(object sender, RoutedEventArgs e)
        {
            // Same URL building as the Chinese help link, but used for every language.
            System.Diagnostics.Process.Start( string.Format(UrlConfig.AppDownloadUrl, WebApiLanguageConfig.GetWebApiLanguageArgsByLanguageCode(ApplicationStatus.CurrentLanguagePage.LanguageShortCode).ToLower()).Replace("zh",""));
        }

        private void btnAbout_Click(object sender, RoutedEventArgs e)
        {
            // Only the page differs by language; both are fixed addresses.
            if (ApplicationStatus.CurrentLanguagePage.LanguageShortCode == LanguagePageConfig.LanguageCodePage[LanguageCode.ZHCN].LanguageShortCode)
            {
                System.Diagnostics.Process.Start("http://www.vendorsite.example/index?name=index");
            }
            else
            {
                System.Diagnostics.Process.Start("http://www.vendorsite.example/indexen?name=index");
            }
        }
    }
}
