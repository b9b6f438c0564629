/*
 * Shows an alert message received as an MqttAlertMsg. SetMessageModel sets the title, width and up
 * to three action buttons, then hands the content to an embedded CefSharp browser that loads it as
 * a URL or as HTML. WindowLocatonChange places the window over the main window: centred for
 * showType 1 and near the bottom-right corner otherwise. It runs again whenever the main window
 * moves or resizes. For showType 3, a background thread hides the window after five seconds unless
 * it has already closed.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using CefSharp;
using CefSharp.WinForms;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using ComboBox = System.Windows.Controls.ComboBox;
using Control = System.Windows.Forms.Control;
using ListBox = System.Windows.Controls.ListBox;
using ListView = System.Windows.Controls.ListView;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;

using System.Windows.Interop;

using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.CSharpControl;
using System.Net.Http;
using Newtonsoft.Json;
using RalteTec.WpfForm.UserControls;
using System.Windows.Media.Effects;
using System.Security.Cryptography.X509Certificates;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// MessageWebWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MessageWebWindow : Window
    {
        /// <summary>
        /// Set only by the MainWindow constructor, which WindowLocatonChange relies on.
        /// </summary>
        private readonly MainWindow mainWindow;
        /// <summary>
        /// Created on the first SetMessageUrlLoad call and reused for later messages.
        /// </summary>
        ChromiumWebBrowser browser;
        
        /// <summary>
        /// Raised by an action button with the action's name and link, only when the link is
        /// non-empty.
        /// </summary>
        public event Action<String, string> UrlCallback;

        /// <summary>
        /// Message being shown; set by SetMessageModel and read by the positioning and loading
        /// code, so SetMessageModel must run before either.
        /// </summary>
        CSharpControl.MqttAlertMsg alertMsg;

        /// <summary>
        /// Set when closing starts, so the delayed auto-hide for showType 3 does nothing
        /// afterwards.
        /// </summary>
        bool isClosed;

        #region 主方法
        public MessageWebWindow()
        {
            this.InitializeComponent();
            this.Closing += this.UpdateWindow_Closing;
            this.Loaded += UpdateWindow_Loaded;
        }

        /// <summary>
        /// Owning the window to the main window and following its moves and resizes keeps the alert
        /// attached to it; those events reposition with isInit false.
        /// </summary>
        public MessageWebWindow(MainWindow mainWindow) : this()
        {
            this.Owner = mainWindow;
            this.mainWindow = mainWindow;
            this.mainWindow.LanguageChangeHandler += MainWindow_LanguageChangeHandler;

            //位置跟随主程序
            mainWindow.LocationChanged += MainWindow_LocationChanged;

            //统台大小变化
            mainWindow.SizeChanged += MainWindow_SizeChanged;

        }

        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            WindowLocatonChange(false);
        }

        private void MainWindow_LocationChanged(object sender, EventArgs e)
        {
            WindowLocatonChange(false);
        }

        public void WindowLocatonChange(bool isInit)
        {
            bool maxStatue = false;
            // Invoke runs the calculation on the window's UI thread, so callers on other threads
            // can use it.
            this.Dispatcher.Invoke(() =>
            {
                System.Windows.Forms.Screen sc = HelpTool.GetScreenFrom(this);

                maxStatue = mainWindow.WindowState == WindowState.Maximized ? true : false;
                var scale = HelpTool.GetDpiScale(mainWindow).Item1;

                // Default x: the right edge of the main window, or of the screen when maximized,
                // minus this window's width. Screen bounds are divided by the HelpTool DPI factor
                // before being combined with WPF sizes.
                var x = maxStatue ? sc.Bounds.Width / HelpTool.GetDpiScale(mainWindow).Item1 + sc.Bounds.X / scale - this.ActualWidth : mainWindow.ActualWidth + mainWindow.Left - this.ActualWidth;
                var y = mainWindow.ActualHeight - this.ActualHeight;
                // y1 aligns this window's bottom with the main window's bottom, measured from the
                // working area's top when maximized.
                var y1 = (maxStatue ? sc.WorkingArea.Y : mainWindow.Top) + y;

                if (alertMsg.message.showType == 1)
                {
                    var moveHei = 0;
                    if (isInit)
                    {
                        // On first placement the centred window is lifted by 215, plus 40 when
                        // action buttons exist. Example: a 1000x800 main window at (100,50) and a
                        // 765x500 window give Left = (1000-765)/2+100 = 217.5 and Top =
                        // (800-500)/2+50-215 = -15.
                        moveHei = 215;
                        if (alertMsg.actionList != null && alertMsg.actionList.Count > 0)
                        {
                            moveHei += 40;
                        }
                    }
                    if (maxStatue)
                    {
                        x = (sc.Bounds.Width / scale - this.ActualWidth) / 2 + sc.Bounds.X / scale;
                        y1 = (sc.Bounds.Height / HelpTool.GetDpiScale(mainWindow).Item2 - this.ActualHeight) / 2 + sc.Bounds.Y;
                    }
                    else
                    {
                        x = (mainWindow.ActualWidth - this.ActualWidth) / 2 + mainWindow.Left;
                        y1 = (mainWindow.ActualHeight - this.ActualHeight) / 2 + mainWindow.Top;
                    }
                    this.Left = x;
                    this.Top = y1 - moveHei;

                }
                else
                {
                    // Other show types sit 10 in from the right edge.
                    this.Left = x - 10;
                    if (isInit)
                    {
                        // Without maximizing or actions, Top = y1 - 10 + 45 = y1 + 35. With
                        // actions, moveHei is -5, so Top = y1 + 5. Maximizing adds 15 to moveHei,
                        // lifting the window by 15.
                        var moveHei = -45;
                        moveHei += maxStatue ? 15 : 0;
                        if (alertMsg.actionList != null && alertMsg.actionList.Count > 0)
                        {
                            moveHei += 40;
                        }
                        this.Top = y1 - 10 - moveHei;
                    }
                    else
                    {
                        // Later repositioning uses y1 - 10, or y1 - 25 when maximized, with no
                        // initial offset.
                        this.Top = y1 - 10 - (maxStatue ? 15 : 0);
                    }
                }

            });
        }

        public void SetMessageModel(CSharpControl.MqttAlertMsg msg)
        {
            alertMsg = msg;
            WebType.Visibility = Visibility.Visible;
            // contentType 0 hides the rich title; any other value shows message_title. Both paths
            // pass message_content on, and the browser loads it as a URL for 0 and as HTML
            // otherwise.
            if (msg.message.contentType == 0)
            {
                RichTitleLb.Visibility = Visibility.Collapsed;

                SetMessageUrlLoad(msg.message.message_content);
            }
            else
            {
                RichTitleLb.Visibility = Visibility.Visible;
                RichTitleLb.Text = msg.message.message_title;
                
                SetMessageUrlLoad(msg.message.message_content);
            }
            // showType 1 gets the wide centred layout; every other value gets the narrow 398
            // width.
            if (msg.message.showType == 1)
            {
                this.Width = 765;
            }
            else
            {
                this.Width = 398;
            }

            if (msg.actionList != null && msg.actionList.Count > 0)
            {
                BottomView.Visibility = Visibility.Visible;
                // Buttons map to orderID 1 to 3; other IDs are ignored, and a repeated ID
                // overwrites the earlier text and Tag. The Tag carries the action to the click
                // handler.
                foreach (var action in msg.actionList)
                {
                    if (action.orderID == 1)
                    {
                        btnClose1.Visibility = Visibility.Visible;
                        btnClose1.Content = action.actionName;
                        btnClose1.Tag = action;
                    }
                    else if (action.orderID == 2)
                    {
                        btnClose2.Visibility = Visibility.Visible;
                        btnClose2.Content = action.actionName;
                        btnClose2.Tag = action;
                    }
                    else if (action.orderID == 3)
                    {
                        btnClose3.Visibility = Visibility.Visible;
                        btnClose3.Content = action.actionName;
                        btnClose3.Tag = action;
                    }
                }

            }
            else
            {
                BottomView.Visibility = Visibility.Collapsed;
            }
            // The thread sleeps five seconds and then, on the UI thread, hides the window,
            // force-closes the browser and activates the main window, unless isClosed is already
            // set.
            if (msg.message.showType == 3)
            {
                Thread aThread = new Thread(
                    new ThreadStart(() =>
                    {
                        Thread.Sleep(5 * 1000);
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (isClosed)
                                return;
                            this.Hide();

                            if (browser != null)
                                browser.GetBrowser().CloseBrowser(true);
                            System.Windows.Application.Current.MainWindow.Activate();
                        }));
                    })
                    );
                //启动运行线程。就是开启线程乱搞的动作
                aThread.Start();
            }
        }

        private void MainWindow_LanguageChangeHandler(object sender, EventArgs e)
        {
        }

        private void UpdateWindow_Loaded(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        private void SetMessageUrlLoad(string urlString)
        {
            // Pages shown here get no file or cross-origin access from file URLs, and web security
            // stays on.
            var browserSetting = new BrowserSettings
            {
                FileAccessFromFileUrls = CefState.Disabled,
                UniversalAccessFromFileUrls = CefState.Disabled,
                WebSecurity = CefState.Enabled
            };

            Console.WriteLine("更新公告-》" + urlString);
            // The first call creates the browser with the content as its start address and hosts
            // it in the WindowsFormsHost; later calls reuse it and load directly.
            if (browser == null)
            {
                this.browser = new ChromiumWebBrowser(urlString, null)
                {
                    BrowserSettings = browserSetting,
                    Dock = System.Windows.Forms.DockStyle.Fill
                };

                this.windowsFormHost.Child = browser;


                // Reads alertMsg rather than urlString; SetMessageModel passes the same
                // message_content, so they match. HTML is loaded at once and again when
                // initialization finishes.
                var content = alertMsg.message.message_content;
                if (alertMsg.message.contentType == 1)
                {
                    browser.LoadHtml(content, "http://example.com/");
                }
                // Windows that do not auto-hide get a fixed browser height of 439.
                if (alertMsg.message.showType != 3)
                {
                    this.windowsFormHost.Height = 439;
                }

                // Subscribed only when a browser is created, so each browser instance gets one
                // handler.
                browser.IsBrowserInitializedChanged += Browser_IsBrowserInitializedChanged1Async;
            }
            else
            {
                if (alertMsg.message.contentType == 1)
                {
                    browser.LoadHtml(urlString, "http://example.com/");
                }
                else
                {
                    browser.Load(urlString);
                }
                if (alertMsg.message.showType != 3)
                {
                    this.windowsFormHost.Height = 439;
                }
            }

        }

        /// <summary>
        /// Loads message_content only once the browser reports it is initialized, as a URL for
        /// contentType 0 and as HTML otherwise.
        /// </summary>
        private void Browser_IsBrowserInitializedChanged1Async(object sender, EventArgs e)
        {
            if (browser.IsBrowserInitialized)
            {
                var content = alertMsg.message.message_content;
                if (alertMsg.message.contentType == 0)
                {
                    browser.Load(content);
                }
                else
                {
                    browser.LoadHtml(content, "http://example.com/");
                }
                
            }
        }

        private void UpdateWindow_Closing(object sender, CancelEventArgs e)
        {
            isClosed = true;

        }

        /// <summary>
        /// The close and update buttons act the same way: activate the main window, close this one,
        /// then force-close the browser.
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.MainWindow.Activate();
            this.Close();
            if (browser != null)
                browser.GetBrowser().CloseBrowser(true);
        }

        private void BtnUpdate_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.MainWindow.Activate();
            this.Close();
            if (browser != null)
                browser.GetBrowser().CloseBrowser(true);
        }

        /// <summary>
        /// Tag holds the AlertMsgAction set in SetMessageModel, and sender must be a GNormalButton
        /// for the cast. A missing or empty link skips UrlCallback, but the window still closes.
        /// </summary>
        private void BtnClose1_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.MainWindow.Activate();
            var alertMsgAction = (AlertMsgAction)(sender as GNormalButton).Tag;
            if (alertMsgAction != null && alertMsgAction.actionLink != null && alertMsgAction.actionLink.Length > 0)
            {
                if (UrlCallback != null)
                {
                    UrlCallback(alertMsgAction.actionName, alertMsgAction.actionLink);
                }
            }
            
            this.Close();
            if (browser != null)
                browser.GetBrowser().CloseBrowser(true);
        }
    }
}
