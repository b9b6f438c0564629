/*
 * Parses the native open call's JSON into a url plus title, app id and save flag, and raises
 * OpenNewTabClick with the result on the browser's UI thread.
 */
using Newtonsoft.Json;
using System;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander
{
    public class OpenHander : CallBackBaseHander
    {
        private RalteTecWebBrowser webBrowser;

        public OpenHander(RalteTecWebBrowser webBrowser)
        {
            this.webBrowser = webBrowser;
        }
        public event Action<CallBackModel> OpenNewTabClick;
        public override void action(string param)
        {
            // Parsing happens before the null checks, so malformed JSON throws out of action even
            // when no browser is set; a JSON null skips the event.
            CallBackModel openModel = (CallBackModel)JsonConvert.DeserializeObject(param, typeof(CallBackModel));
            if (webBrowser != null&&openModel!=null)
            {
                webBrowser.Dispatcher.Invoke(new Action(() =>
                {
                    OpenNewTabClick?.Invoke(openModel);
                }));
            }
        }

        public override string backAction(string param)
        {
            return null;
        }

        public override string HanderName()
        {
            return KDNativeHanderName.open;
        }
        public class CallBackModel
        {
            public String url;
            public OptsModel opts;
        }
        public class OptsModel
        {
            public String title;
            public String appId;
            public bool isSave;
        }
    }
}
