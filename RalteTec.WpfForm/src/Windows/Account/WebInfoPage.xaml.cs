using RalteTec.Config;

namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// Shows the user agreement or the privacy policy (a web page) inside the account window.
    /// </summary>
    public partial class WebInfoPage : BasePage
    {
        public const int Type_UserAgreement = 1;
        public const int Type_PrivacyAgreement = 2;

        public WebInfoPage(int type)
        {
            InitializeComponent();
            bool isUserAgreement = type == Type_UserAgreement;
            TitleBar.SetTitle((string)FindResource(isUserAgreement ? "rg_user_argment" : "rg_privacy_argment"));
            TitleBar.SetBackEnable(true);
            TitleBar.BackClick += imgBtnBack_Click;
            sharpControl.loadUrl(UrlConfig.RalteTecUserWebUrl + (isUserAgreement ? "/Content/user-agreement.html" : "/Content/privacy-policy.html"));
        }
    }
}
