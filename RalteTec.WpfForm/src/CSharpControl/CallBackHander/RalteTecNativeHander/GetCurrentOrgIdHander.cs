/*
 * Answers the page's request for the current organization id. It reads the stored user group and
 * runs kd.callbackData with the request parameter echoed first and the group's open id second.
 * When no group is stored the id is an empty string. Both values are JavaScript-escaped, and
 * failures while running the script are ignored.
 */
using CefSharp;
using RalteTec.WpfForm.Logic;
using System;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander
{
    public class GetCurrentOrgIdHander : CallBackBaseHander
    {
        private RalteTecWebBrowser webBrowser;
        public GetCurrentOrgIdHander(RalteTecWebBrowser ralteTecWebBrowser)
        {
            webBrowser = ralteTecWebBrowser;
        }

        public override void action(string param)
        {
            var groupModel = UserCompanyHelper.ReadUserGroup();
            var groupOpenID = "";
            if (groupModel != null)
            {
                groupOpenID = groupModel.groupOpenID;
            }
            var jsCallBack = "kd.callbackData";
            // Example: for the parameter cb1 and no stored group, the script becomes
            // kd.callbackData('cb1','').
            var result = jsCallBack + "('" + System.Web.HttpUtility.JavaScriptStringEncode(param) + "','" + System.Web.HttpUtility.JavaScriptStringEncode(groupOpenID) + "')";
            try
            {
                if (webBrowser != null)
                {
                    webBrowser.ExecuteScriptAsync(result);
                }

            }
            catch (Exception ex)
            {

            }
        }

        public override string backAction(string param)
        {
            return "";
        }

        public override string HanderName()
        {
            return KDNativeHanderName.getCurrentOrgId;
        }
    }
}
