using CefSharp;
using Newtonsoft.Json;
using RalteTec.Config;
using RalteTec.WpfForm.CSharpControl.CallBackHander;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.PublicClass;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.CSharpControl
{
    /// <summary>
    /// Host of an embedded web page (account security, captcha, premium, messages, work-station
    /// tabs). The page reaches the program through the "kdApp" object, whose calls go to the
    /// handlers added with AddHander or else to JSCallbackUI; the program answers through the
    /// page's kdH5 functions.
    /// </summary>
    public class CSharpControl : UserControl
    {
        public RalteTecWebBrowser cefsharp;
        private readonly CallbackObjectForJs jsObject = new CallbackObjectForJs();

        /// <summary>
        /// A page call that no handler took: the method name and its argument.
        /// </summary>
        public event Action<string, string> JSCallbackUI;

        /// <summary>
        /// Raised with the address once the page has loaded.
        /// </summary>
        public event Action<string> JSCallbackLoaded;

        public event DependencyPropertyChangedEventHandler TitleChanged
        {
            add { cefsharp.TitleChanged += value; }
            remove { cefsharp.TitleChanged -= value; }
        }

        public CSharpControl()
        {
            cefsharp = new RalteTecWebBrowser();
            Content = cefsharp;
            jsObject.JSCallback += (method, param) => JSCallbackUI?.Invoke(method, param);
            cefsharp.JavascriptObjectRepository.Register(jsObject.GetCallBackObjectName(), jsObject, false, null);
            cefsharp.FrameLoadEnd += (sender, e) =>
            {
                if (e.Frame.IsMain)
                {
                    Dispatcher.Invoke(() => JSCallbackLoaded?.Invoke(cefsharp.Address));
                }
            };
        }

        public IWebBrowser WebBrowser
        {
            get { return cefsharp; }
        }

        public string Address
        {
            get { return cefsharp.Address; }
        }

        public bool CanGoBack
        {
            get { return cefsharp.CanGoBack; }
        }

        public void loadUrl(string url)
        {
            cefsharp.Address = url;
        }

        public void PageBack()
        {
            cefsharp.Back();
        }

        public void AddHander(CallBackBaseHander hander)
        {
            jsObject.AddHander(hander.HanderName(), hander);
        }

        /// <summary>
        /// Makes a further object reachable from the page under its own name.
        /// </summary>
        public void Register(CallBackBaseObject callBackObject)
        {
            cefsharp.JavascriptObjectRepository.Register(callBackObject.GetCallBackObjectName(), callBackObject, false, null);
        }

        public void SetUserData(Dictionary<string, string> userData)
        {
            CallPage("setUserData", JsonConvert.SerializeObject(userData));
        }

        public void SetDeviceData(Dictionary<string, string> deviceData)
        {
            CallPage("setDeviceData", JsonConvert.SerializeObject(deviceData));
        }

        public void setOrgId()
        {
            UserGroupModel group = UserCompanyHelper.ReadUserGroup();
            CallPage("setOrgId", group != null ? group.groupOpenID : "");
        }

        public void switchLang()
        {
            CallPage("switchLang", WebApiLanguageConfig.GetWebApiLanguageArgsByLanguageCode(ApplicationStatus.CurrentLanguagePage.LanguageShortCode));
        }

        private void CallPage(string function, string argument)
        {
            if (cefsharp.IsBrowserInitialized)
            {
                cefsharp.ExecuteScriptAsync("kdH5." + function, argument);
            }
        }
    }
}
