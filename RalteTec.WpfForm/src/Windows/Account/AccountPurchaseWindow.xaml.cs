/*
 * Builds a purchase page address for the current UI language, loads it in the embedded browser
 * control and links one page callback back into the app. The constructor runs init. init chooses
 * the Chinese or English premium URL and a matching Lang value, merges the body parameters into
 * the URL, loads the page and then registers a PurchaseHander. When the page raises jumpVipWeb,
 * the window closes itself and its browser. It then asks the owning MainWindow to open the
 * requested URL, or a member-privileges URL, in a new tab.
 */
using RalteTec.WpfForm.CSharpControl;
using RalteTec.WpfForm.CSharpControl.CallBackHander;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Windows;
using RalteTec.WpfForm.UserControls;
using System;
using System.Windows;
using System.Windows.Controls;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.http;
using Newtonsoft.Json.Linq;
using RalteTecNativeHander = RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander;

namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// AccountPurchaseWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AccountPurchaseWindow : BaseWindow
    {
        public AccountPurchaseWindow()
        {
            InitializeComponent();
            // init reads sharpControl, so it must run after InitializeComponent has created the
            // XAML controls.
            this.init();
        }
        private void init()
        {
            RequestParams reqParams = new RequestParams();

            reqParams.AddBodyParam("ContentType", "Ch_P_Win_FFXY");

            string language = LanguageConfigHelper.GetUILanguage();
            string purchase_url = RalteTec.Config.UrlConfig.PremiumUrl;
            // Only a language string equal to the number of LanguageArea.Cn selects the Chinese
            // URL and zh-cn. Any other value, and a null or empty setting, falls back to the
            // English URL and en-us.
            if (!String.IsNullOrEmpty(language))
            {
                if (String.Equals(language, ((int)LanguageArea.Cn).ToString()))
                {
                    reqParams.AddBodyParam("Lang", "zh-cn");
                }
                else
                {
                    purchase_url = RalteTec.Config.UrlConfig.Premium_En_Url;
                    reqParams.AddBodyParam("Lang", "en-us");
                }
            }
            else
            {
                purchase_url = RalteTec.Config.UrlConfig.Premium_En_Url;
                reqParams.AddBodyParam("Lang", "en-us");
            }

            // FormateUrl folds the collected body parameters into the address, so every
            // AddBodyParam call has to come before this line.
            purchase_url = HttpManager.FormateUrl(purchase_url, reqParams);
            _ = (string)FindResource("rg_user_argment");
            this.sharpControl.loadUrl(purchase_url);
            InitJsHander();
        }
        void InitJsHander()
        {
           
            // The callback object holds handlers by name. Only the purchase handler is added, and
            // the object is registered with the browser control once.
            RalteTecNativeCallBackObject ralteTecNativeCallBackObject = new RalteTecNativeCallBackObject();

            //去支付
            RalteTecNativeHander.PurchaseHander purchaseHander = new RalteTecNativeHander.PurchaseHander(this.sharpControl.cefsharp);
            // Routes the page's jumpVipWeb call to ManageHander_jumpVipWeb.
            purchaseHander.jumpVipWeb += ManageHander_jumpVipWeb;
            ralteTecNativeCallBackObject.AddHander(purchaseHander.HanderName(), purchaseHander);

            sharpControl.Register(ralteTecNativeCallBackObject);

        }
        /// <summary>
        /// obj is the address to open. A null or empty obj is replaced by a member-privileges URL,
        /// chosen by UI language with the same rules as init.
        /// </summary>
        private void ManageHander_jumpVipWeb(string obj)
        {
            this.Close();
            if (this.sharpControl.WebBrowser != null)
            {
                // true forces the underlying browser to close.
                this.sharpControl.WebBrowser.GetBrowser().CloseBrowser(true);
            }
            if (obj==null||obj.Length<=0)
            {
                string selectedLanguage = RalteTec.WpfForm.Logic.LanguageConfigHelper.GetUILanguage();

                if (!String.IsNullOrEmpty(selectedLanguage))
                {
                    if (String.Equals(selectedLanguage, ((int)LanguageArea.Cn).ToString()))
                    {
                        obj = RalteTec.Config.UrlConfig.MemberPrivileges_Url;
                    }
                    else
                    {
                        obj = RalteTec.Config.UrlConfig.MemberPrivileges_En_Url;
                    }
                }
                else
                {
                    obj = RalteTec.Config.UrlConfig.MemberPrivileges_En_Url;
                }


                UserAccountModel instance = UserAccountMemoryHelper.GetUserAccount();
                if (instance != null)
                {
                    string uuid = instance.uuid;
                    // The uuid is appended after a fixed '?', so uuid 'abc' gives '<privileges
                    // url>?uuid=abc'. With no account in memory the URL stays bare.
                    obj = obj + "?uuid=" + uuid;
                }
            }
            ((MainWindow)this.Owner).CreateOtherWebTab(obj, (String)FindResource("GetPremium"));


           

        }



        
     
        
        protected override void OnContentRendered(EventArgs e)
        {
         
            base.OnContentRendered(e);
        }

 

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Same shutdown order as the jumpVipWeb path: the window closes first, then its
            // browser is forced to close if one exists.
            this.Close();
            if (this.sharpControl.WebBrowser != null)
            {
                this.sharpControl.WebBrowser.GetBrowser().CloseBrowser(true);
            }

        }
    }
}
