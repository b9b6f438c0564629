/*
 * Turns the open-app param, a JSON app description, into an OpenAppModel and raises OpenAppClicked
 * with it; the handler itself opens nothing.
 */
using Newtonsoft.Json;
using System;
using System.Windows;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander
{
    public class OpenAppHander : CallBackBaseHander
    {
        public event Action<OpenAppModel> OpenAppClicked;

        public override void action(string param)
        {
            // Invalid JSON throws out of action, while a JSON null yields a null model, and then
            // no event fires.
            OpenAppModel openAppModel = JsonConvert.DeserializeObject<OpenAppModel>(param);
            if (openAppModel != null)
            {
                // The event is raised on the calling thread, with no dispatcher hop, unlike the
                // native handlers that take a browser.
                OpenAppClicked?.Invoke(openAppModel);
            }
        }

        public override string backAction(string param)
        {
            return "";
        }

        public override string HanderName()
        {
            return JsHanderName.HANDER_ONOPENAPPURL;
        }
        public class OpenAppModel
        {
            public int AppID;
            public int CategoryID;
            public String NameCN;
            public String NameEN;
            public String Logo;
            public String Url;
            public bool FullScreen;
            public bool NeedLogin;
            public String MinVersion;
            public int Order;
        }
    }
}
