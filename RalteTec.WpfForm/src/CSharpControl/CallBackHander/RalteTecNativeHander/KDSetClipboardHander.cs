/*
 * Puts JSON from the page onto the clipboard through GShortCutKeyUtil.GetDuplicatedData, which is
 * given CloneAvailability and Clone as callbacks. kdjson carries the param to Clone only for the
 * duration of that call.
 */
using RalteTec.WpfForm.CoreWPFImpl;
using System;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander
{
    public class KDSetClipboardHander : CallBackBaseHander
    {
        private RalteTecWebBrowser webBrowser;
        private string kdjson = "";
        public KDSetClipboardHander(RalteTecWebBrowser webBrowser)
        {
            this.webBrowser = webBrowser;
        }
        public override void action(string param)
        {
            if (param != null && webBrowser != null)
            {
                webBrowser.Dispatcher.Invoke(new Action(() =>
                {
                    // kdjson is set before the call and cleared after it on the UI thread, so
                    // Clone returns the param only while GetDuplicatedData is running; any later
                    // Clone call returns an empty string.
                    kdjson = param;
                    GShortCutKeyUtil.GetDuplicatedData(CloneAvailability, Clone, "", false);
                    kdjson = "";
                }));
            }
        }
        public string Clone(string pid)
        {
            return kdjson;
        }
        public static bool CloneAvailability(string pid)
        {
            return true;
        }

        public override string backAction(string param)
        {
            return null;
        }

        public override string HanderName()
        {
            return KDNativeHanderName.setClipChemKDJson;
        }
    }
}
