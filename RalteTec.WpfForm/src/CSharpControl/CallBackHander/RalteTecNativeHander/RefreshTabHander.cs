/*
 * Parses the page's refresh-tab request as JSON holding a url and options (title, appId,
 * closeTab). It then raises RefreshTabClick on the browser's UI thread with the parsed model. A
 * request that deserializes to null, or that arrives with no browser set, is dropped.
 */
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.Logic;
using Newtonsoft.Json;
using System;
using System.Web;
using System.Windows;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander
{
    public class RefreshTabHander : CallBackBaseHander
    {
        public event Action<CallBackModel> RefreshTabClick;
        private RalteTecWebBrowser webBrowser;

        public RefreshTabHander(RalteTecWebBrowser webBrowser)
        {
            this.webBrowser = webBrowser;
        }

        public override void action(string param)
        {
            // There is no try/catch here, so malformed JSON throws out to whoever called action.
            var model = JsonConvert.DeserializeObject(param, typeof(CallBackModel)) as CallBackModel;
            if (webBrowser != null && model != null)
            {
                webBrowser.Dispatcher.Invoke(() =>
                {
                    RefreshTabClick?.Invoke(model);
                });
            }
        }

        public override string backAction(string param)
        {
            return "";
        }

        public override string HanderName()
        {
            return KDNativeHanderName.refreshTab;
        }


        /// <summary>
        /// Json.NET fills these public fields by name, for example from
        /// {"url":"...","opts":{"title":"...","appId":"...","closeTab":true}}.
        /// </summary>
        public class CallBackModel
        {
            public string url;
            public OptsModel opts;
        }

        public class OptsModel
        {
            public string title;
            public string appId;
            public bool closeTab;
        }
    }
}
