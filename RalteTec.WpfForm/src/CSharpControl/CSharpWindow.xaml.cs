/*
 * Hosts a web page in sharpControl and answers the page's requests for user and device data. The
 * constructor initialises CefSharp only if it is not yet initialised, loads the page and
 * subscribes two callbacks. The UI callback branches on the method name, fetches the data through
 * HttpManager and pushes it back into the control. The loaded, content-rendered and click handlers
 * have empty bodies.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.CSharpControl
{
    /// <summary>
    /// CSharpWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CSharpWindow :Window
    {
        public CSharpWindow()
        {
            InitializeComponent();
            // Cef can be initialised only once per process, so the shared settings from App are
            // applied only by the first window that finds it uninitialised.
            if(!CefSharp.Cef.IsInitialized)
            {
                App.InitCefSharpSetting();
            }
            string url = "http://203.0.113.28:7900/#/";
            sharpControl.loadUrl(url);
            sharpControl.JSCallbackUI += WsaJsObj_JSClicked1;
            sharpControl.JSCallbackLoaded += WsaJsObj_JSLoaded;
            
        }

        private void WsaJsObj_JSLoaded(string param)
        {
        }

        private void WsaJsObj_JSClicked1(string methodName, string paramJson)
        {
            // The callback can arrive off the UI thread, so Dispatcher.Invoke runs the data fetch
            // and the Set call synchronously on the window's thread.
            this.Dispatcher.Invoke(() =>
            {
                if (methodName == CallBackHander.JsHanderName.HANDER_GETUSERTOKEN)
                {
                    Dictionary<string, string> userData = http.HttpManager.GetWebUserData();//获取用户数据
                    // User data is pushed only when its token entry is non-null, while device data
                    // is pushed without any check.
                    if (userData["token"] != null)
                    {
                        sharpControl.SetUserData(userData);
                    }
                }
                else if (methodName == CallBackHander.JsHanderName.HANDER_GETDEVICEDATA)
                {
                    Dictionary<string, string> deviceData = http.HttpManager.GetWebDeviceData();//获取设备数据
                    sharpControl.SetDeviceData(deviceData);
                }
            });
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
