/*
 * Passes the page's request to open the membership purchase page to subscribers of jumpVipWeb,
 * raising it on the browser's UI thread with the raw parameter.
 */
using System;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander
{
    /// <summary>
    /// 购买会员页面跳转事件
    /// </summary>
    public class PurchaseHander : CallBackBaseHander
    {
        private RalteTecWebBrowser webBrowser;

        public event Action<string> jumpVipWeb;

        public PurchaseHander(RalteTecWebBrowser webBrowser)
        {
            this.webBrowser = webBrowser;
        }

        public override void action(string param)
        {
            if (webBrowser != null)
            {
                webBrowser.Dispatcher.Invoke(() =>
                {
                    // When nobody has subscribed, the null-conditional call does nothing.
                    jumpVipWeb?.Invoke(param);
                });
            }
        }

        public override string backAction(string param)
        {
            return "";
        }

        public override string HanderName()
        {
            return KDNativeHanderName.jumpVipPage;
        }
    }
}
