/*
 * Holds the names that native handlers return from HanderName; each value is spelled exactly like
 * its field, and the page must request a handler by that same string.
 */
namespace RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander
{
    public class KDNativeHanderName
    {
        /// <summary>
        /// The fields are static readonly rather than const, so they cannot serve as switch case
        /// labels.
        /// </summary>
        public static readonly string jumpVipPage = "jumpVipPage";

        public static readonly string alert = "alert";

        public static readonly string toast = "toast";

        public static readonly string getDeviceId = "getDeviceId";

        public static readonly string getCurrentOrgId = "getCurrentOrgId";

        public static readonly string setPullRefreshStatus = "setPullRefreshStatus";

        public static readonly string download = "download";

        public static readonly string open = "open";

        public static readonly string close = "close";

        public static readonly string refreshTab = "refreshTab";

        public static readonly string setClipChemKDJson = "setClipChemKDJson";

        public static readonly string getClipChemKDJson = "getClipChemKDJson";
    }
}
