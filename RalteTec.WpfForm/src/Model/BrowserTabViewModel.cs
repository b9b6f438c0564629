/*
 * Backs one browser tab: MvvmLight properties and relay commands drive a CefSharp IWpfWebBrowser
 * that is assigned after construction through WebBrowser. Setting WebBrowser reaches
 * OnPropertyChanged, which hooks the browser's console, status and frame-load events so their text
 * flows into OutputMessage and StatusMessage. Home, reload, back and forward first check
 * HelpTool.IsConnected. When online they hide the NoWifiControl overlay and act on the browser;
 * when offline they show that overlay with HelpTool.GetNoWifiUrl(). showCloseAlert asks the page
 * for window.isShowExitAlert and races that answer against a 100 ms wait, with
 * RequestShowExitAlert making sure the handler runs once.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using CefSharp;
using CefSharp.Wpf;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using RalteTec.WpfForm;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;

namespace RalteTec.WpfForm.Model
{
    public class BrowserTabViewModel : ViewModelBase
    {
        private string address;

        private string defaultUrl;

        private string outputMessage;

        private string statusMessage;

        private string title;

        private bool needLogin;

        private bool needSave;

        private bool resetStationClose;

        private MainWindow mainWindow;

        private IWpfWebBrowser webBrowser;

        private RalteTec.WpfForm.CSharpControl.CSharpControl noWifiControl;

        private object evaluateJavaScriptResult;

        private bool showSidebar;

        private bool showDownloadInfo;

        private string lastDownloadAction;

        private DownloadItem downloadItem;

        private bool fullScreen = true;

        private bool canClose = true;

        private bool homeEnable = true;

        /// <summary>
        /// Defaults to Hidden. Bindings must use the property name exactly as spelled, "Visibile".
        /// </summary>
        private Visibility visibile = Visibility.Hidden;

        /// <summary>
        /// Selection is kept as a string starting at "false", not as a bool, and nothing in this
        /// class changes it.
        /// </summary>
        private string isSelected = "false";

        private double headerWidth = 220;
        /// <summary>
        /// Set true by showCloseAlert and cleared by whichever finishes first, the script answer or
        /// the 100 ms wait. That one alone then calls the exit-alert handler.
        /// </summary>
        private bool RequestShowExitAlert;

        /// <summary>
        /// 加载页面的回调事件
        /// </summary>
        public event Action<int> JSCallbackLoaded;

        public string Address
        {
            get
            {
                return this.address;
            }
            set
            {
                // MvvmLight's Set stores the value and raises PropertyChanged only when it differs
                // from the current one, so reassigning the same URL raises nothing.
                base.Set<string>(ref this.address, value, "Address");
            }
        }

        public string DefaultUrl
        {
            get
            {
                return this.defaultUrl;
            }
            set
            {
                base.Set<string>(ref this.defaultUrl, value, "DefaultUrl");
            }
        }

        /// <summary>
        /// 与 Title 区分
        /// </summary>
        public string Tag
        {
            get;
            set;
        }

        /// <summary>
        /// AppId 用于选择 Jump 类型 url
        /// 每次加载前赋值，加载后不再更改
        /// </summary>
        public string AppId
        {
            get;
            set;
        }

        public string OutputMessage
        {
            get
            {
                return this.outputMessage;
            }
            set
            {
                base.Set<string>(ref this.outputMessage, value, "OutputMessage");
            }
        }

        public string StatusMessage
        {
            get
            {
                return this.statusMessage;
            }
            set
            {
                base.Set<string>(ref this.statusMessage, value, "StatusMessage");
            }
        }

        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {

                base.Set<string>(ref this.title, value, "Title");
            }
        }

        /// <summary>
        /// 为了避免被修改标题栏的显示，当为True时，禁止再修改标题栏显示
        /// </summary>
        public bool TitleLock
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike the Set-based properties, this one, NeedLogin, NeedSave, ResetStationClose,
        /// NoWifiControl and HeaderWidth write their field directly and raise no PropertyChanged,
        /// so bindings won't see later changes.
        /// </summary>
        public bool FullScreen
        {
            get
            {
                return this.fullScreen;
            }
            set
            {
                this.fullScreen = value;
            }
        }
        public bool NeedLogin
        {
            get
            {
                return this.needLogin;
            }
            set
            {
                this.needLogin = value;
            }
        }
        /// <summary>
        /// 下载文件成功后要不要提示保存
        /// </summary>
        public bool NeedSave
        {
            get
            {
                return this.needSave;
            }
            set
            {
                this.needSave = value;
            }
        }
        /// <summary>
        /// 登录后 是否刷新界面
        /// </summary>
        public bool ResetStationClose
        {
            get
            {
                return this.resetStationClose;
            }
            set
            {
                this.resetStationClose = value;
            }
        }

        public MainWindow MainWindow
        {
            get
            {
                return this.mainWindow;
            }
            set
            {
                base.Set<MainWindow>(ref this.mainWindow, value, "MainWindow");
            }
        }

        public IWpfWebBrowser WebBrowser
        {
            get
            {
                return this.webBrowser;
            }
            set
            {
                base.Set<IWpfWebBrowser>(ref this.webBrowser, value, "WebBrowser");
            }
        }

        public RalteTec.WpfForm.CSharpControl.CSharpControl NoWifiControl
        {
            get
            {
                return this.noWifiControl;
            }
            set
            {
                this.noWifiControl = value;
            }
        }

        public object EvaluateJavaScriptResult
        {
            get
            {
                return this.evaluateJavaScriptResult;
            }
            set
            {
                base.Set<object>(ref this.evaluateJavaScriptResult, value, "EvaluateJavaScriptResult");
            }
        }

        public bool ShowSidebar
        {
            get
            {
                return this.showSidebar;
            }
            set
            {
                base.Set<bool>(ref this.showSidebar, value, "ShowSidebar");
            }
        }

        public bool ShowDownloadInfo
        {
            get
            {
                return this.showDownloadInfo;
            }
            set
            {
                base.Set<bool>(ref this.showDownloadInfo, value, "ShowDownloadInfo");
            }
        }

        public string LastDownloadAction
        {
            get
            {
                return this.lastDownloadAction;
            }
            set
            {
                base.Set<string>(ref this.lastDownloadAction, value, "LastDownloadAction");
            }
        }

        public DownloadItem DownloadItem
        {
            get
            {
                return this.downloadItem;
            }
            set
            {
                base.Set<DownloadItem>(ref this.downloadItem, value, "DownloadItem");
            }
        }

        public bool CanClose
        {
            get
            {
                return this.canClose;
            }
            set
            {
                base.Set<bool>(ref this.canClose, value, "CanClose");
            }
        }

        public bool HomeEnable
        {
            get
            {
                return this.homeEnable;
            }
            set
            {
                base.Set<bool>(ref this.homeEnable, value, "HomeEnable");
            }
        }

        public Visibility Visibile
        {
            get
            {
                return this.visibile;
            }
            set
            {
                base.Set<Visibility>(ref this.visibile, value, "Visibile");
            }
        }

        public string IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                base.Set<string>(ref this.isSelected, value, "IsSelected");
            }
        }

        public ICommand HomeCommand
        {
            get;
            private set;
        }

        public ICommand ReloadCommand
        {
            get;
            private set;
        }

        public ICommand BackCommand
        {
            get;
            private set;
        }

        public ICommand ForwordCommand
        {
            get;
            private set;
        }

        public ICommand ExecuteJavaScriptCommand
        {
            get;
            private set;
        }

        public ICommand EvaluateJavaScriptCommand
        {
            get;
            private set;
        }

        public BrowserTabViewModel(string address, string title, MainWindow mainWindow)
        {
            // mainWindow goes straight to the field without notification. Address and Title are
            // set through Set before OnPropertyChanged is subscribed, so only outside listeners
            // could see these first values.
            this.mainWindow = mainWindow;
            this.Address = address;
            this.Title = title;
            // Each command passes false as keepTargetAlive, so MvvmLight holds the delegate
            // weakly.
            this.HomeCommand = new RelayCommand(delegate
            {
                GoHome();
            }, false);
            this.ReloadCommand = new RelayCommand(delegate
            {
                Reload();
            }, false);
            this.BackCommand = new RelayCommand(delegate
            {
                GoBack();
            }, false);
            this.ForwordCommand = new RelayCommand(delegate
            {
                GoForword();
            }, false);
            this.ExecuteJavaScriptCommand = new RelayCommand<string>(delegate (string s)
            {
                this.ExecuteJavaScript(s);
            }, delegate (string s)
            {
                // CanExecute rejects null, empty and whitespace-only scripts, so a bound button
                // stays disabled for input such as "   ".
                return !string.IsNullOrWhiteSpace(s);
            }, false);
            this.EvaluateJavaScriptCommand = new RelayCommand<string>(delegate (string s)
            {
                this.EvaluateJavaScript(s);
            }, delegate (string s)
            {
                return !string.IsNullOrWhiteSpace(s);
            }, false);
            // Attached after the initial property values are set. From here on, assigning
            // WebBrowser runs the hook-up in OnPropertyChanged.
            base.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnPropertyChanged);
            // The output starts with the Chromium, CEF and CefSharp versions, and the first
            // console message from the page overwrites it.
            string text = string.Format("Chromium: {0}, CEF: {1}, CefSharp: {2}", Cef.ChromiumVersion, Cef.CefVersion, Cef.CefSharpVersion);
            this.OutputMessage = text;
        }

        /// <summary>
        /// async void, so callers get no Task and the catch below is where its errors are handled,
        /// shown as a message box.
        /// </summary>
        private async void EvaluateJavaScript(string s)
        {
            try
            {
                JavascriptResponse response = await this.webBrowser.EvaluateScriptAsync(s);
                if (response.Success)
                {
                    // When the script evaluates to a JavaScript function, CefSharp returns an
                    // IJavascriptCallback. It is called once with a fixed string, and its response
                    // replaces the first one.
                    IJavascriptCallback callback = response.Result as IJavascriptCallback;
                    if (callback != null)
                    {
                        response = await callback.ExecuteAsync("This is a callback from EvaluateJavaScript");
                    }
                }
                // Example: a success with result 42 shows 42, a success with no value shows the
                // text "null", and a failed evaluation shows response.Message.
                object result = response.Success ? (response.Result ?? "null") : response.Message;
                this.EvaluateJavaScriptResult = result;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error while evaluating Javascript: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void ExecuteJavaScript(string s)
        {
            try
            {
                // ExecuteScriptAsync sends the script without waiting for or returning a result,
                // so only errors raised while dispatching it reach the catch.
                this.webBrowser.ExecuteScriptAsync(s);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error while executing Javascript: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            string propertyName = e.PropertyName;
            // Only the name "WebBrowser" enters the branch. "Address", "Title" and every other
            // name fall through.
            if (!(propertyName == "Address") && !(propertyName == "Title") && propertyName == "WebBrowser")
            {
                // Setting WebBrowser to null hooks nothing. Because Set skips equal values, the
                // same browser instance is not hooked twice by reassignment.
                if (this.WebBrowser != null)
                {
                    this.WebBrowser.ConsoleMessage += new EventHandler<ConsoleMessageEventArgs>(this.OnWebBrowserConsoleMessage);
                    this.WebBrowser.StatusMessage += new EventHandler<StatusMessageEventArgs>(this.OnWebBrowserStatusMessage);
                    // FrameLoadEnd arrives off the WPF UI thread, so the focus call is queued on
                    // the browser's Dispatcher. The IsDisposed check skips browsers that are
                    // already disposed.
                    this.WebBrowser.FrameLoadEnd += delegate (object s, FrameLoadEndEventArgs args)
                    {
                        ChromiumWebBrowser browser = s as ChromiumWebBrowser;
                        if (browser != null && !browser.IsDisposed)
                        {
                            browser.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                browser.Focus();
                            }), new object[0]);
                        }
                    };
                }
            }
        }

        private void OnWebBrowserConsoleMessage(object sender, ConsoleMessageEventArgs e)
        {
            this.OutputMessage = e.Message;
        }

        private void OnWebBrowserStatusMessage(object sender, StatusMessageEventArgs e)
        {
            this.StatusMessage = e.Value;
        }

        /// <summary>
        /// Online with a browser, it hides the offline overlay and reloads. Offline with an
        /// overlay, it shows the overlay on the offline page. Online without a browser, or offline
        /// without an overlay, it does nothing. GoBack, GoForword and GoHome follow the same
        /// pattern.
        /// </summary>
        public void Reload()
        {
            if (this.webBrowser != null && HelpTool.IsConnected)
            {
                NoWifiWebHidden();
                this.webBrowser.Reload();
            }
            else if (this.NoWifiControl != null && !HelpTool.IsConnected)
            {
                NoWifiWebShow();
            }
        }

        private void GoBack()
        {
            if (this.webBrowser != null && HelpTool.IsConnected)
            {
                NoWifiWebHidden();
                this.webBrowser.Back();
            }
            else if (this.NoWifiControl != null && !HelpTool.IsConnected)
            {
                NoWifiWebShow();
            }
        }

        private void GoForword()
        {
            if (this.webBrowser != null && HelpTool.IsConnected)
            {
                NoWifiWebHidden();
                this.webBrowser.Forward();
            }
            else if (this.NoWifiControl != null && !HelpTool.IsConnected)
            {
                NoWifiWebShow();
            }
        }

        private void GoHome()
        {
            if (this.webBrowser != null && HelpTool.IsConnected)
            {
                NoWifiWebHidden();
                System.Windows.Input.Keyboard.ClearFocus();
                // Navigation happens by assigning Address. If Address already equals defaultUrl,
                // Set raises no PropertyChanged.
                this.Address = this.defaultUrl;
            }
            else if (this.NoWifiControl != null && !HelpTool.IsConnected)
            {
                NoWifiWebShow();
            }
        }

        private void NoWifiWebShow()
        {
            if (this.NoWifiControl != null)
            {
                this.NoWifiControl.Visibility = Visibility.Visible;
                // The offline page is loaded again each time the overlay is shown, even if it is
                // already visible.
                this.NoWifiControl.loadUrl(HelpTool.GetNoWifiUrl());
            }
        }

        private void NoWifiWebHidden()
        {
            // A Collapsed overlay counts as not hidden and is switched to Hidden as well.
            if (this.NoWifiControl != null && this.NoWifiControl.Visibility != Visibility.Hidden)
            {
                this.NoWifiControl.Visibility = Visibility.Hidden;
            }
        }

        public void SwitchLang()
        {
            // Passes the value 1 to the JSCallbackLoaded listeners.
            this.JSCallbackLoaded(1);
        }

        public void ShowDevTool()
        {
            // Needs WebBrowser to be set first. It opens the Chromium developer tools for this
            // tab's browser.
            this.webBrowser.ShowDevTools();
        }

        /// <summary>
        /// Example: if the page answers true within 30 ms, the handler gets (this, true) and the
        /// later check finds the flag already cleared. If the page answers after 300 ms or the call
        /// throws, the wait calls (this, false) and the late answer is dropped. When called on the
        /// UI thread, both continuations resume there, so the flag is never read and cleared at the
        /// same time.
        /// </summary>
        public async void showCloseAlert(Action<BrowserTabViewModel, bool> ShowExitAlertHandler)
        {
            this.RequestShowExitAlert = true;
            // Started without awaiting, so the 100 ms wait below begins at once and runs alongside
            // the script evaluation.
            this.isShowExitAlert(ShowExitAlertHandler);

            // Task.Run puts the Thread.Sleep on a thread-pool thread, so the UI thread is not
            // blocked for the 100 ms.
            await Task.Run(new Func<bool>(() =>
            {
                System.Threading.Thread.Sleep(100);
                return true;
            }));
            // The handler fires here only if the script answer has not already claimed the flag.
            if (this.RequestShowExitAlert && ShowExitAlertHandler != null)
            {
                this.RequestShowExitAlert = false;
                if (ShowExitAlertHandler != null)
                {
                    ShowExitAlertHandler(this, false);
                }
            }
        }

        private async void isShowExitAlert(Action<BrowserTabViewModel, bool> ShowExitAlertHandler)
        {
            JavascriptResponse response;
            try
            {
                // Reads the page's global window.isShowExitAlert. If the page never defined it,
                // Result comes back null.
                response = await this.webBrowser.EvaluateScriptAsync("window.isShowExitAlert");
            }
            catch (Exception)
            {
                // The wait in showCloseAlert then calls the handler with false.
                return;
            }
            bool isShow = false;
            if (response.Result != null)
            {
                // Only a real boolean true counts. The string "true", the number 1 or a failed
                // evaluation all leave isShow false.
                if (response.Success && response.Result is bool && ((bool)response.Result))
                {
                    isShow = true;
                }
            }
            // Runs only if the 100 ms wait has not already fired the handler with false.
            if (this.RequestShowExitAlert && ShowExitAlertHandler != null)
            {
                this.RequestShowExitAlert = false;
                if (ShowExitAlertHandler != null)
                {
                    ShowExitAlertHandler(this, isShow);
                }
            }
        }

        public double HeaderWidth
        {
            get
            {
                return headerWidth;
            }
            set
            {
                headerWidth = value;
            }
        }
    }
}
