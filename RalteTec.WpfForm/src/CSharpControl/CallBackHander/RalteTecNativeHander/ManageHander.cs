/*
 * Raises JumpManageWeb with the raw param on the browser's UI thread; a null browser drops the
 * call.
 */
using System;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander
{
    public class ManageHander : CallBackBaseHander
    {
        private RalteTecWebBrowser webBrowser;
        public ManageHander(RalteTecWebBrowser webBrowser)
        {
            this.webBrowser = webBrowser;
        }
        public event Action<String> JumpManageWeb;
        public override void action(string param)
        {
            if (webBrowser != null)
            {
                webBrowser.Dispatcher.Invoke(new Action(() =>
                {
                    // RalteTecNativeCallBackObject.jumpManageUrl passes an empty string, so
                    // subscribers get "" when the call comes through that path.
                    JumpManageWeb?.Invoke(param);
                }));
            }
        }

        public override string backAction(string param)
        {
            return "";
        }
        public override string HanderName()
        {
            return JsHanderName.HANDER_JUMPMANAGEURL;
        }
    }
}
