/*
 * Drop-down account menu that, each time it opens while a user is logged in, fills in one of three
 * headers chosen by VIP state: 0 for none, 1 for active, any other value for expired. It then
 * loads the user's head picture into the matching image. The account read on open is kept in a
 * field, and the image download callbacks read its VipState later to pick the target image. Menu
 * entries open owned modal windows, start the default browser on help, download and about pages,
 * or forward logout to the owner. The purchase entry closes the popup and opens a modeless window
 * sized to the screen's working area.
 */
using RalteTec.Config;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Brushes = System.Windows.Media.Brushes;

namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// UserAccountInfoVipPopup.xaml 的交互逻辑
    /// </summary>
    public partial class UserAccountInfoVipPopup : PopupEx
    {
        /// <summary>
        /// Assigned by the owner. LoginOutEvent forwards the logout click to it and does nothing if
        /// it is unset.
        /// </summary>
        public RoutedEventHandler LoginOutClick;
        /// <summary>
        /// Set on every open while logged in. The head-image handlers depend on it, so they only
        /// work after PopupEx_Opened has run.
        /// </summary>
        UserAccountModel UserAccount;
        public UserAccountInfoVipPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rereads every menu label from resources so the menu follows a language switch made
        /// after construction.
        /// </summary>
        public void SetLanguage()
        {
            btnAccountInfo.Text = (string)this.FindResource("us_account_info");
            btnAccountSafe.Text = (string)this.FindResource("us_safety");
            btnSysSet.Text = (string)this.FindResource("us_system_set");
            btnFeedBack.Text = (string)this.FindResource("us_feedback");
            btnHelp.Text = (string)this.FindResource("us_help_center");
            btnDownLoad.Text = (string)this.FindResource("us_raltetec_download");
            btnAbout.Text = (string)this.FindResource("us_raltetec_about");
            btnLoginOut.Text = (string)this.FindResource("us_login_out");
        }

        /// <summary>
        /// On a failed download the bundled default head goes into the slot for the current state:
        /// 0 to imgUserHead, 1 to imgUserHead1, any other value to imgUserHead2.
        /// </summary>
        void InfoHeadBitmapFrameFailed(object sender, ExceptionEventArgs e)
        {
            BitmapImage defaultHead = new BitmapImage(new Uri(@"/Images/TopToolBar/DefaultUserHead.png", UriKind.Relative));
            if (this.UserAccount.VipState == 0)
            {
                imgUserHead.Source = defaultHead;
            }
            else if (this.UserAccount.VipState == 1)
            {
                imgUserHead1.Source = defaultHead;
            }
            else
            {
                imgUserHead2.Source = defaultHead;
            }
        }

        void InfoHeadBitmapFrameCompleted(object sender, EventArgs e)
        {
            // The sender is the BitmapFrame that PopupEx_Opened attached this handler to, so the
            // cast holds for that subscription.
            BitmapFrame bitmapFrame = (BitmapFrame)sender;
            if (this.UserAccount.VipState == 0)
            {
                imgUserHead.Source = bitmapFrame;
            }
            else if (this.UserAccount.VipState == 1)
            {
                imgUserHead1.Source = bitmapFrame;
            }
            else
            {
                imgUserHead2.Source = bitmapFrame;

            }
        }

        //打开账户信息
        private void btnAccountInfo_Click(object sender, MouseButtonEventArgs e)
        {
            // The account info and security windows are modal and owned by the popup's parent
            // window, so they block it until closed.
            UserAccountInofWindow LoginWindow = new UserAccountInofWindow();
            LoginWindow.Owner = this._parentWindow;
            LoginWindow.ShowDialog();
        }

        //打开账户安全
        private void btnAccountSafe_Click(object sender, MouseButtonEventArgs e)
        {
            AccountSecurityWindow LoginWindow = new AccountSecurityWindow();
            LoginWindow.Owner = this._parentWindow;
            LoginWindow.ShowDialog();
        }

        private void btnSysSet_Click(object sender, MouseButtonEventArgs e)
        {
            SettingWindow window = new SettingWindow();
            window.Owner = _parentWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowInTaskbar = false;
            // ShowDialog blocks until the settings window closes. A null result skips the branch.
            bool? result = window.ShowDialog();
            if (result != null)
            {
                bool isApplyToAll = (bool)result;
            }
        }

        private void PopupEx_Opened(object sender, EventArgs e)
        {
            if (Logic.UserAccountMemoryHelper.IsLogin())
            {
                this.UserAccount = Logic.UserAccountMemoryHelper.GetUserAccount();
                string userHint = "";
                // Display priority: the nickname first. Without one, a masked phone number if both
                // phone and suffix exist, then a masked email, then the raw phone number. If none
                // of these exist, the hint stays empty.
                if (UserAccount.nickName.Length <= 0)
                {
                    //账号展示优先级
                    if (this.UserAccount.phone.Length > 0 && this.UserAccount.suffix.Length > 0)
                    {
                        userHint = StringConvertTool.EncryptionPhone(this.UserAccount.phone, this.UserAccount.suffix);
                    }
                    else if (this.UserAccount.eMail.Length > 0)
                    {
                        userHint = StringConvertTool.EncryptionEmail(this.UserAccount.eMail);
                    }
                    else if (this.UserAccount.phone.Length > 0)
                    {
                        userHint = this.UserAccount.phone;//国际手机号
                    }
                }
                else
                {
                    userHint = this.UserAccount.nickName;
                }

                // An active VIP whose expiry the helper reports as passed is shown as expired. The
                // value 2 is written onto the account object returned by GetUserAccount, and the
                // image handlers read that updated value.
                if (UserAccount.VipState == 1 && Logic.UserAccountMemoryHelper.GetIsVipExpiry())
                {
                    UserAccount.VipState = 2;//以过期
                }

                // Exactly one of the three headers is shown. Hidden rather than Collapsed keeps
                // the others' layout space reserved in WPF.
                if (UserAccount.VipState == 0)
                {
                    txtNickName.Text = userHint;
                    NoVipHeader.Visibility = Visibility.Visible;
                    VipHeader.Visibility = Visibility.Hidden;
                    VipOutHeader.Visibility = Visibility.Hidden;
                    VipBottomImg.Visibility = Visibility.Hidden;
                }
                else if (UserAccount.VipState == 1)
                {
                    txtNickName1.Text = userHint;
                    NoVipHeader.Visibility = Visibility.Hidden;
                    VipHeader.Visibility = Visibility.Visible;
                    VipOutHeader.Visibility = Visibility.Hidden;
                    // The BenefitsTime resource is used as a format string. Its first placeholder
                    // receives the expiry time, or an empty string when that is null.
                    benefitsTimeLab.Text = string.Format(((string)this.FindResource("BenefitsTime")),
                        this.UserAccount.vipExpiryTime == null ? "" : this.UserAccount.vipExpiryTime);
                    VipBottomImg.Visibility = Visibility.Visible;
                }
                else
                {
                    txtNickName2.Text = userHint;
                    NoVipHeader.Visibility = Visibility.Hidden;
                    VipHeader.Visibility = Visibility.Hidden;
                    VipOutHeader.Visibility = Visibility.Visible;
                    VipBottomImg.Visibility = Visibility.Hidden;
                }

                string userheadStr = this.UserAccount.headImgs;
                // A value without an http prefix is treated as a stored image identifier and
                // formatted into the cloud download address.
                if (!(userheadStr.StartsWith("http")))
                {
                    userheadStr = string.Format(UrlConfig.CloudImageDownloadUrl, userheadStr);
                }
                // IgnoreImageCache makes WPF decode the picture again instead of reusing an
                // earlier decode. The request policy still lets the network layer answer from its
                // cache when it can.
                var temp = BitmapFrame.Create(new Uri(userheadStr), BitmapCreateOptions.IgnoreImageCache, BitmapCacheOption.Default,
new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.CacheIfAvailable));
                // While the frame is still downloading, its pixels are not ready. The picture or
                // the fallback arrives later through the completed or failed handler.
                if (temp.IsDownloading)
                {
                    temp.DownloadCompleted += InfoHeadBitmapFrameCompleted;
                    temp.DownloadFailed += InfoHeadBitmapFrameFailed;
                }
                else
                {
                    // A frame that is already available but only 1 pixel wide or high is treated
                    // as having no picture. For example, a 1×1 image gets the default head.
                    if (temp.PixelWidth > 1 && temp.PixelHeight > 1)
                    {
                        if (this.UserAccount.VipState == 0)
                        {
                            imgUserHead.Source = temp;
                        }
                        else if (this.UserAccount.VipState == 1)
                        {
                            imgUserHead1.Source = temp;
                        }
                        else
                        {
                            imgUserHead2.Source = temp;
                        }
                    }
                    else
                    {
                        if (this.UserAccount.VipState == 0)
                        {
                            imgUserHead.Source = new BitmapImage(new Uri("../Images/TopToolBar/DefaultUserHead.png", UriKind.Relative));
                        }
                        else if (this.UserAccount.VipState == 1)
                        {
                            imgUserHead1.Source = new BitmapImage(new Uri("../Images/TopToolBar/DefaultUserHead.png", UriKind.Relative));
                        }
                        else
                        {
                            imgUserHead2.Source = new BitmapImage(new Uri("../Images/TopToolBar/DefaultUserHead.png", UriKind.Relative));
                        }
                    }
                }
            }
        }
        //反馈
        private void btnFeedBack_Click(object sender, MouseButtonEventArgs e)
        {
            FeedbackWindow window = new FeedbackWindow();
            window.Owner = this._parentWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowInTaskbar = false;
            window.ShowDialog();
        }

        private void btnHelp_Click(object sender, MouseButtonEventArgs e)
        {
            //帮助
            if (ApplicationStatus.CurrentLanguagePage.LanguageShortCode == LanguagePageConfig.LanguageCodePage[LanguageCode.ZH].LanguageShortCode)
            {
                // Replace runs on the whole formatted address, so every "zh" in it is removed, not
                // only the inserted language argument.
                System.Diagnostics.Process.Start(string.Format(UrlConfig.PcHelpHtmlUrl,
                    WebApiLanguageConfig.GetWebApiLanguageArgsByLanguageCode(ApplicationStatus.CurrentLanguagePage.LanguageShortCode).ToLower()).Replace("zh", ""));
            }
            else
            {
                System.Diagnostics.Process.Start("http://www.product.example/indexen?name=index");
            }
        }

        private void btnDownLoad_Click(object sender, MouseButtonEventArgs e)
        {
            // The lowercased language argument fills the download address, and the same Replace as
            // in btnHelp_Click then removes every "zh" from the result.
            System.Diagnostics.Process.Start(string.Format(UrlConfig.AppDownloadUrl,
                WebApiLanguageConfig.GetWebApiLanguageArgsByLanguageCode(ApplicationStatus.CurrentLanguagePage.LanguageShortCode).ToLower()).Replace("zh", ""));
        }

        private void btnAbout_Click(object sender, MouseButtonEventArgs e)
        {
            // Same language test as btnHelp_Click, choosing between two fixed about pages.
            if (ApplicationStatus.CurrentLanguagePage.LanguageShortCode == LanguagePageConfig.LanguageCodePage[LanguageCode.ZH].LanguageShortCode)
            {
                System.Diagnostics.Process.Start("http://www.product.example/index?name=index");
            }
            else
            {
                System.Diagnostics.Process.Start("http://www.product.example/indexen?name=index");
            }
        }

        private void RenewalsButton_Click(object sender, RoutedEventArgs e)
        {
            PushPurchaseWindow();
        }
        void Login_Closed(object sender, EventArgs e)
        {

        }

        private void LoginOutEvent(object sender, MouseButtonEventArgs e)
        {
            if (this.LoginOutClick != null)
            {
                LoginOutClick(sender, e);
            }
        }

        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PushPurchaseWindow();
        }

        /// <summary>
        /// Shared by the renewal button and the VIP banner. It closes the popup first, then sizes
        /// the purchase window to cover the working area of the screen that holds the parent
        /// window. The working area is in device pixels, so each value is divided by the DPI scale,
        /// with Item1 horizontal and Item2 vertical. For example, a 1920-pixel width at scale 1.5
        /// gives 1280.
        /// </summary>
        private void PushPurchaseWindow()
        {
            this.IsOpen = false;
            AccountPurchaseWindow window = new AccountPurchaseWindow();
            var screen = HelpTool.GetScreenFrom(_parentWindow);
            var dest = HelpTool.GetDpiScale(this);
            window.Top = screen.WorkingArea.Top / dest.Item2;
            window.Left = screen.WorkingArea.Left / dest.Item1;
            window.Width = screen.WorkingArea.Width / dest.Item1;
            window.Height = screen.WorkingArea.Height / dest.Item2;
            window.Owner = this._parentWindow;
            window.Closed += Login_Closed;
            // Show opens the purchase window modeless, unlike the other menu windows, which use
            // ShowDialog.
            window.Show();
        }
    }
}
