/*
 * Handles the native close call. The JSON param names an app id and which tabs to close, and
 * CloseHandler subscribers receive both on the browser's UI thread. Parsing happens before the
 * dispatcher hop, and a null browser skips everything, including the parse.
 */
using Newtonsoft.Json;
using System;
using System.Windows;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander
{
    public class CloseHander : CallBackBaseHander
    {
        public event Action<String, CloseWhoEnum> CloseHandler;
        private RalteTecWebBrowser webBrowser;
        public CloseHander(RalteTecWebBrowser webBrowser)
        {
            this.webBrowser = webBrowser;
        }
        public override void action(string param)
        {
            if (webBrowser != null)
            {
                CloseHandlerModel model = (CloseHandlerModel)JsonConvert.DeserializeObject (param, typeof(CloseHandlerModel));
                webBrowser.Dispatcher.Invoke(new Action(() =>
                {
                    // A null model still raises the event, with an empty app id.
                    String appIdToClose = "";
                    if (model != null)
                        appIdToClose = model.appId;
                    // The match is case-sensitive: 'me' gives ME and 'other' gives OTHER, while
                    // 'all', any other string or a missing field leaves ALL. For example,
                    // {"appId":"7","closeWho":"Me"} closes ALL for app '7'.
                    CloseWhoEnum closeWho = CloseWhoEnum.ALL;
                    if (model != null && !string.IsNullOrEmpty(model.closeWho))
                    {
                        if (model.closeWho.Equals(CloseHandlerModel.CLOSEWHO_ME))
                            closeWho = CloseWhoEnum.ME;
                        else if (model.closeWho.Equals(CloseHandlerModel.CLOSEWHO_OTHER))
                            closeWho = CloseWhoEnum.OTHER;
                    }
                    CloseHandler?.Invoke(appIdToClose, closeWho);
                }));
            }
        }

        public override string backAction(string param)
        {
            return "";
        }

        public override string HanderName()
        {
            return KDNativeHanderName.close;
        }
        class CloseHandlerModel
        {
            public const string CLOSEWHO_OTHER = "other";
            public const string CLOSEWHO_ME = "me";
            public const string CLOSEWHO_ALL = "all";
            public string appId;
            public string closeWho;
        }
    }
}
