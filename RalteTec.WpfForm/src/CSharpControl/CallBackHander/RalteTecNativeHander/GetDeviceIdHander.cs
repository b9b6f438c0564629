/*
 * Returns the identifier from APPUtils.GetUUID to the page by running kd.callbackData, with the
 * caller's parameter echoed first and the id second. Both are JavaScript-escaped.
 */
using CefSharp;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using System;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander
{
    public class GetDeviceIdHander : CallBackBaseHander
    {
        private RalteTecWebBrowser webBrowser;

        public GetDeviceIdHander(RalteTecWebBrowser ralteTecWebBrowser)
        {
            webBrowser = ralteTecWebBrowser;
        }

        public override string backAction(string param)
        {
            return "";
        }



        public override void action(string param)
        {
            // The answer goes back only through the script call; backAction returns an empty
            // string.
            var uuid = APPUtils.GetUUID();
            var jsCallBack = "kd.callbackData";
            var result = jsCallBack + "('" + System.Web.HttpUtility.JavaScriptStringEncode(param) + "','" + System.Web.HttpUtility.JavaScriptStringEncode(uuid) + "')";
            try
            {
                if (webBrowser != null)
                {
                    // Exceptions from running the script are swallowed, so the page simply gets no
                    // callback.
                    webBrowser.ExecuteScriptAsync(result);
                }

            }
            catch (Exception ex)
            {

            }
        }


        public override string HanderName()
        {
            return KDNativeHanderName.getDeviceId;
        }
    }
}
