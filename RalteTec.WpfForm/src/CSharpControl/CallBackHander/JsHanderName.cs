/*
 * Callback names that handlers return from HanderName and that callers look up or compare against.
 * A handler is reached only when its name equals the string being looked up, so changing a value
 * here changes which call reaches which handler.
 */
namespace RalteTec.WpfForm.CSharpControl.CallBackHander
{
    public class JsHanderName
    {
        public static readonly string HANDER_USERPWDCHANGED = "onUserPwdChanged";
        public static readonly string HANDER_USERACCOUNTCHANGED = "onUserAccountChanged";
        public static readonly string HANDER_LOGOUT = "onLogout";
        //关闭当前网站
        public static readonly string HANDER_CLOSEWEB = "onCloseWeb";
        /// <summary>
        /// These two names are compared directly in CSharpWindow's UI callback rather than being
        /// served by a handler class.
        /// </summary>
        public static readonly string HANDER_GETUSERTOKEN = "onGetUserToken";
        public static readonly string HANDER_GETDEVICEDATA = "onGetDeviceData";
        public static readonly string HANDER_ONOPENURL = "onOpenUrl";
        public static readonly string HANDER_ONOPENAPPURL = "onOpenAppUrl";
        public static readonly string HANDER_ONUPDATETITLE = "onUpdateTitle";
        public static readonly string HANDER_ONGETORGID = "onGetOrgId";
        public static readonly string HANDER_ONGETLANG = "onGetLang";
        public static readonly string HANDER_ONLOGIN = "onLogin";
        public static readonly string HANDER_ONRELOGIN = "onReLogin";
        public static readonly string HANDER_ONORGDATACHANGED = "onOrgDataChanged";
        public static readonly string HANDER_ONSETBADGE = "onSetBadge";
        public static readonly string HANDER_ONUPDATEORGLIST = "onUpdateOrgList";
        public static readonly string HANDER_JUMPPEDIA = "jumpPedia";
        /// <summary>
        /// ManageHander returns this name, and RalteTecNativeCallBackObject.jumpManageUrl looks it
        /// up.
        /// </summary>
        public static readonly string HANDER_JUMPMANAGEURL = "jumpManageUrl";
        public static readonly string HANDER_ONOPENMANAGEURL = "onOpenManageUrl";
        /// <summary>
        /// FileDownHander returns this name, and RalteTecNativeCallBackObject.bundleDownload looks
        /// it up.
        /// </summary>
        public static readonly string HANDER_BUNDLEDOWNLOAD = "bundleDownload";
        
      
    }
}
