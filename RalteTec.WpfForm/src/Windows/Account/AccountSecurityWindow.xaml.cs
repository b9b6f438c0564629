/*
 * Hosts an embedded browser page for account security settings and connects it to the native
 * window. The constructor applies CefSharp settings if needed, wires the title bar, loads the
 * configured URL and registers the JS handlers. After that, page title changes set the title bar
 * text and the back-button state, and page requests for the user token or device data are answered
 * on the UI thread. The back button walks back through browser history until none remains, then
 * closes the window.
 */
using CefSharp;
using RalteTec.WpfForm.CSharpControl;
using RalteTec.WpfForm.CSharpControl.CallBackHander;
using RalteTec.WpfForm.EventHandlers;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.UserControls;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// AccountSecurityWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AccountSecurityWindow : BaseWindow
    {
        public AccountSecurityWindow() {
            this.Title = "AccountSecurity";
            InitializeComponent();
            // Settings are applied only when Cef is not yet initialized, so a later window in the
            // same process skips this step.
            if (!Cef.IsInitialized)
            {
                //需要初始化使用配置，否则调试信息会有警告
                App.InitCefSharpSetting();
            }

            TitleBar.BackClick += imgBtnBack_Click;
            // The back button starts disabled; TitleChangedCallBack enables it once the browser
            // reports that it can go back.
            TitleBar.SetBackEnable(false);
            // Option id 0 is the close entry; RightOptionsMenuClick closes the window only for
            // this id.
            TitleBar.AddOptionsMenu(0, new System.Uri("/Images/TopToolBar/close.svg", UriKind.Relative));
            TitleBar.RightOptionsMenuClick += RightOptionsMenuClick;

            sharpControl.loadUrl(RalteTec.Config.UrlConfig.AccountSecurity);
            sharpControl.cefsharp.MenuHandler = new EmptyAttributeRightMenuHandler();
            InitJsHander();
        }

        private void InitJsHander()
        {
            sharpControl.TitleChanged += TitleChangedCallBack;
            sharpControl.JSCallbackUI += WsaJsObj_JSClicked;//JS指令回调
            sharpControl.JSCallbackLoaded += WsaJsObj_JSLoaded;//js 完全初始化

            // Each handler is registered with the browser control; CloseWebHander receives this
            // window so the page can close it.
            sharpControl.AddHander(new LogoutHander());
            sharpControl.AddHander(new UserAccountChangeHander());
            sharpControl.AddHander(new UserPwdChangeHander());
            sharpControl.AddHander(new CloseWebHander(this));
        }

        #region NotifyWinClick
        // 返回按钮事件
        protected void imgBtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (sharpControl.CanGoBack)
            {
                sharpControl.PageBack();
            }
            else
            {
                this.Close();
            }
        }

        private void RightOptionsMenuClick(int id, GNormalButton button, RoutedEventArgs e)
        {
            if (id == 0)
            {
                Close();
            }
        }
        #endregion
        #region IWsa6DControl
        private void WsaJsObj_JSLoaded(string param)
        {

        }

        private void WsaJsObj_JSClicked(string methodName, string paramJson)
        {
            // Runs the reply on the window's UI thread and blocks the calling thread until it
            // finishes; any other method name is ignored.
            this.Dispatcher.Invoke(() =>
            {
                if (JsHanderName.HANDER_GETUSERTOKEN == methodName)
                {
                    var userData = HttpManager.GetWebUserData();
                    // User data is sent to the page only when its "token" entry is not null;
                    // otherwise the request gets no reply.
                    if (userData["token"] != null)
                    {
                        sharpControl.SetUserData(userData);
                    }
                }
                else if (JsHanderName.HANDER_GETDEVICEDATA == methodName)
                {
                    sharpControl.SetDeviceData(HttpManager.GetWebDeviceData());
                }
            });
        }

        #endregion

        private void TitleChangedCallBack(object sender, DependencyPropertyChangedEventArgs e)
        {
            string title = e.NewValue.ToString();
            // A page without a real title reports the literal text "undefined"; in that case the
            // previous title stays on the bar.
            if (title != "undefined")
            {
                TitleBar.SetTitle(title);
            }
            else
            {
                Console.WriteLine(title);
            }
            // The back-button state is read after a 100 ms delay on a pool thread, then applied
            // through the dispatcher because the title bar belongs to the UI thread.
            Task.Run(async () =>
            {
                await Task.Delay(100);
                //需要延迟100毫秒获取
                this.Dispatcher.Invoke(() =>
                {
                    if (sharpControl.CanGoBack)
                    {
                        TitleBar.SetBackEnable(true);
                    }
                    else
                    {
                        TitleBar.SetBackEnable(false);
                    }
                });
            });

        }

        #region WindowMove
        /// <summary>
        /// Dragging the title bar with the left button pressed moves the window.
        /// </summary>
        private void TitleBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        #endregion
    }
}
