/*
 * Hosts one browser tab: a CefSharp browser wrapped by `browser`, plus an offline page in
 * `noWifiBrowser`. The constructor attaches CefSharp handlers and registers named native callback
 * handlers, and their events all come back through this control. Calls from page script or handler
 * threads are moved onto the UI thread with Dispatcher.Invoke. They then update the
 * BrowserTabViewModel held in DataContext, call into its MainWindow, or raise this control's
 * events so the owner can open, refresh or close tabs. URLs that fail the white-list check go to
 * the system browser, and titles stored per address take precedence over document titles.
 */
using CefSharp;
using RalteTec.WpfForm.HelpToolClass.CefSharpTool;
using RalteTec.WpfForm.CSharpControl;
using RalteTec.WpfForm.CSharpControl.CallBackHander;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.WorkStation;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Controls;
using System.Windows.Input;
using Newtonsoft.Json;
using RalteTecNativeHander = RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// BrowserTabView.xaml 的交互逻辑
    /// </summary>
    /// 
    public partial class BrowserTabView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Raised by OnNewAppTab for a white-listed URL from the native open handler. Its args
        /// carry the app id, URL, title, save flag and title lock.
        /// </summary>
        public event WorkStationNewTabEventHandler NewAppTabHandler;//对应打开URL

        /// <summary>
        /// Raised by OpenUrlClicked and OpenAppClicked, only for white-listed targets and only on
        /// the UI thread.
        /// </summary>
        public event WorkStationNewTabEventHandler NewAppHandler;
        /// <summary>
        /// Raised with the current model when a close request has no app id, or when a refresh
        /// request sets closeTab, in which case it fires before RefreshTabHandler.
        /// </summary>
        public event WorkStationCloseTabEventHandler CloseTabHandler;
        /// <summary>
        /// Raised when a close request names an app id. It passes that id and which side the close
        /// applies to.
        /// </summary>
        public event WorkStationCloseAPPTabEventHandler CloseAppHandler;
        /// <summary>
        /// Raised by OnRefreshTab on every refresh request, after any close it triggers.
        /// </summary>
        public event WorkStationNewTabEventHandler RefreshTabHandler;
        /// <summary>
        /// The three download events are re-raised on the UI thread by the DownLoad*Handler
        /// methods, which both native download handlers share.
        /// </summary>
        public event ElnFileDownManager.DownLoadProgressHandler DownLoadProgress;
        public event ElnFileDownManager.DownLoadStartHandler DownLoadStart;
        public event ElnFileDownManager.DownLoadEndHandler DownLoadEnd;

        /// <summary>
        /// Stays null until the drag handler first reports a non-null region. The mouse-down hook
        /// that reads it is attached only at that moment.
        /// </summary>
        private Region region;

        /// <summary>
        /// Titles pushed by the page, keyed by the browser address at the moment they arrive. For
        /// the same address they win over the document title in LoadEnd and
        /// TitleChangedEventHandler. Entries are never removed.
        /// </summary>
        private Dictionary<string, string> Titles = new Dictionary<string, string>();

        public BrowserTabView()
        {
            InitializeComponent();
            // CefSharp is initialised lazily, before any handler is assigned, so whichever tab is
            // created first also sets up Cef.
            if (!CefSharp.Cef.IsInitialized)
                App.InitCefSharpSetting();
            browser.cefsharp.RequestHandler = new RalteTec.WpfForm.HelpToolClass.CefSharpTool.Handlers.WorkStationRequestHandler();
            // After each page load, LoadEnd copies the final address and title into the model and
            // injects the app id.
            browser.JSCallbackLoaded += LoadEnd;
            OpenAppHander openAppH = new OpenAppHander();
            openAppH.OpenAppClicked += OpenAppClicked;
            OpenUrlHander openUrlH = new OpenUrlHander();
            openUrlH.OpenUrlClick += OpenUrlClicked;
            UpdateTitleHander updateTitleHander = new UpdateTitleHander();
            updateTitleHander.TitleChangeTitle += TitleChangeTitle;
            // The three script-facing handlers report back through OpenAppClicked, OpenUrlClicked
            // and TitleChangeTitle.
            browser.AddHander(openAppH);
            browser.AddHander(openUrlH);
            browser.AddHander(updateTitleHander);
            browser.cefsharp.DisplayHandler = new RalteTec.WpfForm.HelpToolClass.CefSharpTool.Handlers.DisplayHandler();
            var lifeSpanHandler = new RalteTec.WpfForm.HelpToolClass.CefSharpTool.Handlers.LifespanHandler();
            // Popups requested by the page go to NewWindowClick. There a white-listed target
            // replaces the page in this same tab instead of opening a window.
            lifeSpanHandler.NewWindowCallback += NewWindowClick;
            browser.cefsharp.LifeSpanHandler = lifeSpanHandler;
            browser.cefsharp.MenuHandler = new RalteTec.WpfForm.HelpToolClass.CefSharpTool.Handlers.CustomRightMenuHandler();
            var downloadHandler = new CefSharp.Example.Handlers.DownloadHandler();
            // Both download callbacks only record the item on the model through
            // UpdateDownloadAction.
            downloadHandler.OnBeforeDownloadFired += OnBeforeDownloadFired;
            downloadHandler.OnDownloadUpdatedFired += OnDownloadUpdatedFired;
            browser.cefsharp.DownloadHandler = downloadHandler;
            browser.cefsharp.RenderProcessMessageHandler = new CefSharp.Example.Handlers.RenderProcessMessageHandler();
            var dragHandler = new RalteTec.WpfForm.HelpToolClass.CefSharpTool.Handlers.DragHandler();
            dragHandler.RegionsChanged += OnDragHandlerRegionsChanged;
            browser.cefsharp.DragHandler = dragHandler;
            // Script UI calls arrive as a method name plus a JSON string and are dispatched in
            // WsaJsObj_JSClicked1.
            browser.JSCallbackUI += WsaJsObj_JSClicked1;

            // The offline page is loaded once here. Its visibility is set at the end of the
            // constructor and the control is handed to every model in
            // DependencyPropertyChangedEventHandler.
            noWifiBrowser.loadUrl(HelpTool.GetNoWifiUrl());
            //native call brower
            RalteTecNativeCallBackObject keyDrawObject = new RalteTecNativeCallBackObject();
            {
                //桌面客户端：下载文件
                FileDownHander downHander = new FileDownHander(this, DownLoadStartHandler, DownLoadProgressHandler, DownLoadEndHandler);
                keyDrawObject.AddHander(downHander.HanderName(), downHander);


                //网页端：下载文件
                RalteTecNativeHander.DownLoadHander downHander1 = new RalteTecNativeHander.DownLoadHander(browser.cefsharp, DownLoadStartHandler, DownLoadProgressHandler, DownLoadEndHandler);
                keyDrawObject.AddHander(downHander1.HanderName(), downHander1);

                //网页端：获取设备ID
                RalteTecNativeHander.GetDeviceIdHander GetDeviceIdHander = new RalteTecNativeHander.GetDeviceIdHander(browser.cefsharp);
                keyDrawObject.AddHander(GetDeviceIdHander.HanderName(), GetDeviceIdHander);

                //网页端：获取当前组织ID
                RalteTecNativeHander.GetCurrentOrgIdHander GetCurrentOrgIdHander = new RalteTecNativeHander.GetCurrentOrgIdHander(browser.cefsharp);
                keyDrawObject.AddHander(GetCurrentOrgIdHander.HanderName(), GetCurrentOrgIdHander);

                RalteTecNativeHander.AlertHander alertHander = new RalteTecNativeHander.AlertHander(browser.cefsharp);
                keyDrawObject.AddHander(alertHander.HanderName(), alertHander);

                RalteTecNativeHander.ToastHander toastHander = new RalteTecNativeHander.ToastHander(browser.cefsharp);
                keyDrawObject.AddHander(toastHander.HanderName(), toastHander);

                RalteTecNativeHander.OpenHander openHander = new RalteTecNativeHander.OpenHander(browser.cefsharp);
                // Page requests to open a tab are checked against the white list in OnNewAppTab.
                openHander.OpenNewTabClick += OnNewAppTab;
                keyDrawObject.AddHander(openHander.HanderName(), openHander);

                RalteTecNativeHander.CloseHander closeHander = new RalteTecNativeHander.CloseHander(browser.cefsharp);
                // Close requests go to OnCloseHandler, which chooses between closing the tab and
                // closing an app by whether an app id is given.
                closeHander.CloseHandler += OnCloseHandler;
                keyDrawObject.AddHander(closeHander.HanderName(), closeHander);

                RalteTecNativeHander.ManageHander manageHander = new RalteTecNativeHander.ManageHander(browser.cefsharp);
                manageHander.JumpManageWeb += JumpManageWeb;
                keyDrawObject.AddHander(manageHander.HanderName(), manageHander);

                RalteTecNativeHander.RefreshTabHander refreshHander = new RalteTecNativeHander.RefreshTabHander(browser.cefsharp);
                // Refresh requests may first close this tab; see OnRefreshTab.
                refreshHander.RefreshTabClick += OnRefreshTab;
                keyDrawObject.AddHander(refreshHander.HanderName(), refreshHander);


                RalteTecNativeHander.KDGetClipboardHander getClipboardHander = new RalteTecNativeHander.KDGetClipboardHander(browser.cefsharp);
                keyDrawObject.AddHander(getClipboardHander.HanderName(), getClipboardHander);

                RalteTecNativeHander.KDSetClipboardHander setClipboardHander = new RalteTecNativeHander.KDSetClipboardHander(browser.cefsharp);
                keyDrawObject.AddHander(setClipboardHander.HanderName(), setClipboardHander);

                browser.Register(keyDrawObject);
            }

            browser.cefsharp.LoadError += (sender, args) =>
            {
                var errorCode = args.ErrorCode;
            };
            // Binding to a model happens only when DataContext changes, not here.
            DataContextChanged += DependencyPropertyChangedEventHandler;
            browser.cefsharp.TitleChanged += TitleChangedEventHandler;
            // The offline page is shown only if there is no connection at construction time. This
            // check is not repeated later in this class.
            if(HelpTool.IsConnected)
            {
                this.noWifiBrowser.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                this.noWifiBrowser.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void WsaJsObj_JSClicked1(string methodName, string paramJson)
        {
            // The whole dispatch runs on the UI thread. The nested Dispatcher.Invoke calls below
            // are then already on that thread and run at once.
            Dispatcher.Invoke(() =>
            {
                if (methodName == JsHanderName.HANDER_GETUSERTOKEN)
                {
                    var data = http.HttpManager.GetWebUserData();
                    // User data is pushed to the page only when the token entry is present.
                    if (data["token"] != null)
                    {
                        browser.SetUserData(data);
                    }
                }
                else if (methodName == JsHanderName.HANDER_GETDEVICEDATA)
                {
                    var data1 = http.HttpManager.GetWebDeviceData();
                    // The device data is copied entry by entry into a plain string dictionary
                    // before it is handed to the page.
                    Dictionary<string, string> DeivceNewData = new Dictionary<string, string>();
                    foreach (var item in data1)
                    {
                        DeivceNewData.Add(item.Key, item.Value);
                    }
                    browser.SetDeviceData(DeivceNewData);
                }
                else if (methodName == JsHanderName.HANDER_ONGETORGID)
                {
                    browser.setOrgId();
                }
                else if (methodName == JsHanderName.HANDER_ONLOGIN)
                {
                    if (DataContext != null)
                    {
                        var dat = (BrowserTabViewModel)DataContext;
                        if (dat != null)
                        {
                            dat.MainWindow.ShowLoginWindow();
                        }
                    }
                }
                else if (methodName == JsHanderName.HANDER_ONORGDATACHANGED)
                {
                    // A null or empty payload is ignored.
                    if (paramJson != null && paramJson.Length > 0)
                    {
                        var usergroupModel = JsonConvert.DeserializeObject<UserGroupModel>(paramJson);
                        if (DataContext != null && usergroupModel != null)
                        {
                            var dat = (BrowserTabViewModel)DataContext;
                            // The stored group is updated field by field. Only a non-empty logo or
                            // company name overwrites the saved value, and the group is saved even
                            // if neither was given.
                            var lastGroup = UserCompanyHelper.ReadUserGroup();

                            if (usergroupModel.Logo != null && usergroupModel.Logo.Length > 0)
                            {
                                // An http logo containing exactly one '=' is cut down to the text
                                // after it, so "…?id=abc" becomes "abc". With no '=' or with
                                // several, it is kept whole.
                                if (usergroupModel.Logo.StartsWith("http"))
                                {
                                    var logoArr = usergroupModel.Logo.Split('=');
                                    if (logoArr != null && logoArr.Length == 2)
                                    {
                                        usergroupModel.Logo = logoArr[1];
                                    }

                                }
                                lastGroup.Logo = usergroupModel.Logo;
                            }
                            if (usergroupModel.companyName != null && usergroupModel.companyName.Length > 0)
                            {
                                lastGroup.companyName = usergroupModel.companyName;
                            }
                            UserCompanyHelper.SaveUserGroup(lastGroup);
                            if (dat != null)
                            {
                                // MainWindow receives the parsed model from the page, not the
                                // merged group that was saved above.
                                dat.MainWindow.showSelectGroup(usergroupModel, false);
                            }
                        }
                    }
                }
                else if (methodName == JsHanderName.HANDER_ONOPENMANAGEURL)
                {
                    if (DataContext != null)
                    {
                        // If the user is logged in, the logout is requested, the local login is
                        // cleared and the status is checked again. Then the login window is shown.
                        Dispatcher.Invoke(() =>
                        {
                            if (UserAccountMemoryHelper.IsLogin())
                            {
                                UserAccountMemoryHelper.RequestLoginOut();
                                UserAccountMemoryHelper.LoginOut();
                                UserAccountMemoryHelper.CheckLoginStatus();
                            }
                        });
                        var dat = (BrowserTabViewModel)DataContext;
                        if (dat != null)
                        {
                            dat.MainWindow.ShowLoginWindow();
                        }
                    }
                }
                else if (methodName == JsHanderName.HANDER_ONGETLANG)
                {
                    browser.switchLang();
                }
                else if (methodName == JsHanderName.HANDER_ONUPDATEORGLIST)
                {
                    // The group list is reloaded only while a user is logged in.
                    if (DataContext != null && UserAccountMemoryHelper.IsLogin())
                    {
                        Dispatcher.Invoke(() =>
                        {
                            var dat = (BrowserTabViewModel)DataContext;
                            if (dat != null)
                            {
                                dat.MainWindow.GetGroupListData(false, true);
                            }
                        });
                    }
                }
                else if (methodName == JsHanderName.HANDER_ONOPENURL)
                {
                    if (paramJson != null)
                    {
                        if (DataContext != null)
                        {
                            Dispatcher.Invoke(() =>
                            {
                                var dat = (BrowserTabViewModel)DataContext;
                                if (dat != null)
                                {
                                    // The payload is used directly as the URL to open.
                                    dat.MainWindow.OpenWeb(paramJson, "", false, false);
                                }
                            });
                        }
                    }
                }
                else if (methodName == JsHanderName.HANDER_JUMPPEDIA)
                {
                    if (paramJson != null)
                    {
                        if (DataContext != null)
                        {
                            Dispatcher.Invoke(() =>
                            {
                                var dat = (BrowserTabViewModel)DataContext;
                                if (dat != null)
                                {
                                    string id = "";
                                    string type = "";
                                    // The payload is expected as "id type" separated by one space,
                                    // so "42 article" gives id "42" and type "article". A lone
                                    // space, or any string that does not split into exactly two
                                    // parts, leaves both empty.
                                    if (paramJson != " ")
                                    {
                                        var arr = paramJson.Split(' ');
                                        if (arr != null && arr.Length == 2)
                                        {
                                            id = arr[0];
                                            type = arr[1];
                                        }
                                    }
                                    dat.MainWindow.CreatePediaTab(id, type);
                                }
                            });
                        }
                    }
                }
                else if (methodName == JsHanderName.HANDER_CLOSEWEB)
                {
                    Dispatcher.Invoke(() =>
                    {
                        var dat = (BrowserTabViewModel)DataContext;
                        if (dat != null)
                        {
                            // Asks MainWindow to remove the tab whose model this control currently
                            // shows.
                            dat.MainWindow.RemoveBrowserTab(dat, false);
                        }
                    });
                }
                else if (methodName == JsHanderName.HANDER_JUMPMANAGEURL)
                {
                    Dispatcher.Invoke(() =>
                    {
                        var dat = (BrowserTabViewModel)DataContext;
                        if (dat != null)
                        {
                            dat.MainWindow.JumpManageUrl();
                        }
                    });
                }
            });

        }

        /// <summary>
        /// Runs whenever the view model is swapped. A tab that is not full screen is fixed at 800
        /// wide, the model gets this tab's offline control and browser, and the browser loads the
        /// model's address and each later change of it.
        /// </summary>
        private void DependencyPropertyChangedEventHandler(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing from the replaced model stops it from driving navigation or language
            // switches in this browser.
            if (e.OldValue is BrowserTabViewModel old)
            {
                old.PropertyChanged -= ModelAddressChanged;
                old.JSCallbackLoaded -= SwithLang;
            }
            if (DataContext != null)
            {
                var dat = (BrowserTabViewModel)DataContext;
                if (dat != null)
                {
                    if (dat.FullScreen == false)
                    {
                        browser.Width = 800;
                    }
                    dat.NoWifiControl = noWifiBrowser;
                    dat.WebBrowser = browser.cefsharp;
                    dat.PropertyChanged += ModelAddressChanged;
                    // Subscribed once, before the model's browser can be asked to switch language.
                    dat.JSCallbackLoaded += SwithLang;
                    browser.loadUrl(dat.Address);
                }
            }
        }

        private void ModelAddressChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change to Address reloads the page. Other model properties are ignored here.
            if (e.PropertyName == "Address")
            {
                browser.loadUrl(((BrowserTabViewModel)sender).Address);
            }
        }

        public void DownLoadProgressHandler(int progress)
        {
            // The event is raised on the UI thread whatever thread reports the download. Without
            // subscribers nothing happens.
            Dispatcher.Invoke(() =>
            {
                if (DownLoadProgress != null)
                {
                    DownLoadProgress(progress);
                }
            });
        }

        public void DownLoadStartHandler()
        {
            Dispatcher.Invoke(() =>
            {
                if (DownLoadStart != null)
                {
                    DownLoadStart();
                }
            });
        }

        public void DownLoadEndHandler(bool isScucess, string path)
        {
            Dispatcher.Invoke(() =>
            {
                if (DownLoadEnd != null)
                {
                    DownLoadEnd(isScucess, path);
                }
            });
        }


        /// <summary>
        /// The title comes from Titles for the current address, or otherwise from the document
        /// title. It is not applied while the model's TitleLock is set, and SetAppId runs after
        /// every load.
        /// </summary>
        private void LoadEnd(string data)
        {
            Dispatcher.Invoke(() =>
            {
                var name = browser.cefsharp.Title;

                if (Titles.ContainsKey(browser.Address))
                {
                    name = Titles[browser.Address];
                }

                if (this.DataContext is BrowserTabViewModel obj)
                {
                    // The model follows the page the browser ended on, so Home and a later
                    // address of the model navigate again.
                    obj.Address = browser.Address;
                    if (!obj.TitleLock)
                        SetTitle(name);
                }
                SetAppId();
            });
        }

        /// <summary>
        /// Injects the model's app id into the page after a load. Nothing is injected when the id
        /// is empty or there is no model.
        /// </summary>
        private void SetAppId()
        {
            if (this.DataContext is BrowserTabViewModel obj)
            {
                if (!string.IsNullOrEmpty(obj.AppId))
                {
                    // JsonConvert turns the id into a JS string literal, so quotes and backslashes
                    // stay valid; an id abc gives window.AppID=("abc").
                    var appid = "window.AppID=" + "(" + JsonConvert.SerializeObject(obj.AppId) + ")";
                    try
                    {
                        this.browser.cefsharp.ExecuteScriptAsync(appid);
                    }
                    catch (Exception e)
                    {

                    }

                }

            }
        }


        /// <summary>
        /// White-listed targets replace the current page on the UI thread. Other targets go to the
        /// system browser, and any failure there is swallowed.
        /// </summary>
        private void NewWindowClick(IWindowInfo windowInfo, string targUrl)
        {
            if (HelpToolClass.CefSharpTool.Handlers.WorkStationRequestHandler.checkUrlWhiteList(targUrl))
            {
                Dispatcher.Invoke(() =>
                {
                    browser.loadUrl(targUrl);
                });
            }
            else
            {
                try
                {
                    OpenInSystemBrowser(targUrl);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Only absolute http or https URLs are passed on. Relative URLs and other schemes are
        /// dropped silently.
        /// </summary>
        private static void OpenInSystemBrowser(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                Process.Start(uri.AbsoluteUri);
            }
        }

        /// <summary>
        /// Uses the same title rule as LoadEnd: a stored title for the address wins, and TitleLock
        /// blocks the update.
        /// </summary>
        public void TitleChangedEventHandler(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                var name = e.NewValue.ToString();
                if (Titles.ContainsKey(browser.Address))
                {
                    name = Titles[browser.Address];
                }
                if (this.DataContext is BrowserTabViewModel obj)
                {
                    if (!obj.TitleLock)
                        SetTitle(name);
                }
            });
        }

        /// <summary>
        /// Stores the page-supplied title under the current address and applies it right away.
        /// TitleLock is not checked, so this path changes a locked title too.
        /// </summary>
        private void TitleChangeTitle(string title)
        {
            Dispatcher.Invoke(() =>
            {
                Titles[browser.Address] = title;
                SetTitle(title);
            });
        }

        private void SetTitle(string title)
        {
            if (this.DataContext is BrowserTabViewModel obj)
            {
                obj.Title = title;
            }
        }

        private void SwithLang(int status)
        {
            // Only status 1 triggers a language switch. Any other value is ignored.
            if (status == 1)
            {
                browser.switchLang();
            }
        }

        /// <summary>
        /// Runs on the caller's thread and raises the close events there. Without a DataContext
        /// nothing is raised.
        /// </summary>
        private void OnCloseHandler(string appId, RalteTecNativeHander.CloseWhoEnum whoEnum)
        {
            if (this.DataContext != null)
            {
                BrowserTabViewModel model = (BrowserTabViewModel)DataContext;
                if (string.IsNullOrEmpty(appId))
                {
                    if (CloseTabHandler != null)
                    {
                        CloseTabHandler(this, model);
                    }
                }
                else
                {
                    if (CloseAppHandler != null)
                    {
                        CloseAppHandler(this, model, appId, whoEnum);
                    }
                }
            }
        }


        private void JumpManageWeb(string param)
        {
            Dispatcher.Invoke(() =>
            {
                var dat = (BrowserTabViewModel)DataContext;
                if (dat != null)
                {
                    dat.MainWindow.JumpManageUrl();
                }
            });
        }

        /// <summary>
        /// Without opts, the URL itself serves as the tab tag. With opts, the app id, title and
        /// save flag are taken from them, even when the app id there is null.
        /// </summary>
        private void OnNewAppTab(RalteTecNativeHander.OpenHander.CallBackModel model)
        {
            if (HelpToolClass.CefSharpTool.Handlers.WorkStationRequestHandler.checkUrlWhiteList(model.url))
            {
                Dispatcher.Invoke(() =>
                {
                    var appid = model.url;
                    var title = "";
                    var isSave = false;
                    var titleLock = false;
                    if (model.opts != null)
                    {
                        appid = model.opts.appId;
                        title = model.opts.title;
                        isSave = model.opts.isSave;
                    }

                    // A non-empty title locks the tab title, so later page titles do not replace
                    // it; for example, opts with appId "a1" and title "Report" give Tag "a1" and
                    // TitleLock true.
                    if (!string.IsNullOrEmpty(title))
                    {
                        titleLock = true;
                    }
                    var eventArgs = new HelpToolClass.WorkStationRoutedEventArgs()
                    {
                        Tag = appid,
                        Url = model.url,
                        Title = title,
                        NeedSave = isSave,
                        TitleLock = titleLock
                    };

                    if (NewAppTabHandler != null)
                        NewAppTabHandler(this, eventArgs);
                });
            }
            else
            {
                try
                {
                    OpenInSystemBrowser(model.url);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// If opts.closeTab is set, CloseTabHandler fires for this tab first. RefreshTabHandler
        /// fires afterwards in every case, tagged with opts.appId or, without opts, with the URL.
        /// </summary>
        private void OnRefreshTab(RalteTecNativeHander.RefreshTabHander.CallBackModel model)
        {
            Dispatcher.Invoke(() =>
            {
                var newData = (BrowserTabViewModel)DataContext;
                var appid = model.url;
                if (model.opts != null)
                {
                    appid = model.opts.appId;
                }
                var eventArgs = new HelpToolClass.WorkStationRoutedEventArgs()
                {
                    Tag = appid,
                    Url = model.url
                };

                if (model.opts != null && model.opts.closeTab)
                {
                    if (CloseTabHandler != null)
                    {
                        CloseTabHandler(this, newData);
                    }
                }
                if (RefreshTabHandler != null)
                    RefreshTabHandler(this, eventArgs);
            });
        }

        /// <summary>
        /// The URL serves as both the tab tag and the address.
        /// </summary>
        private void OpenUrlClicked(string url)
        {
            if (HelpToolClass.CefSharpTool.Handlers.WorkStationRequestHandler.checkUrlWhiteList(url))
            {
                Dispatcher.Invoke(() =>
                {
                    HelpToolClass.WorkStationRoutedEventArgs eventArgs = new HelpToolClass.WorkStationRoutedEventArgs()
                    {
                        Tag = url,
                        Url = url,
                    };
                    if (NewAppHandler != null)
                        NewAppHandler(this, eventArgs);
                });
            }
            else
            {
                try
                {
                    OpenInSystemBrowser(url);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// The tab tag is the app id as text, and the full-screen and login flags are passed
        /// through.
        /// </summary>
        private void OpenAppClicked(OpenAppHander.OpenAppModel model)
        {
            if (HelpToolClass.CefSharpTool.Handlers.WorkStationRequestHandler.checkUrlWhiteList(model.Url))
            {
                Dispatcher.Invoke(() =>
                {
                    HelpToolClass.WorkStationRoutedEventArgs eventArgs = new HelpToolClass.WorkStationRoutedEventArgs()
                    {
                        Tag = model.AppID.ToString(),
                        Url = model.Url,
                        FullScreen = model.FullScreen,
                        NeedLogin = model.NeedLogin,
                    };
                    if (NewAppHandler != null)
                        NewAppHandler(this, eventArgs);
                });
            }
            else
            {
                try
                {
                    OpenInSystemBrowser(model.Url);
                }
                catch (Exception)
                {

                }
            }
        }

        private void OnBeforeDownloadFired(object sender, CefSharp.DownloadItem e)
        {
            UpdateDownloadAction("OnBeforeDownload", e);
        }

        private void OnDownloadUpdatedFired(object sender, CefSharp.DownloadItem e)
        {
            UpdateDownloadAction("OnDownloadUpdated", e);
        }

        /// <summary>
        /// InvokeAsync queues the update without making the download callback wait for the UI
        /// thread. Each callback overwrites the action name and item from the previous one.
        /// </summary>
        private void UpdateDownloadAction(string downloadAction, CefSharp.DownloadItem downloadItem)
        {
            Dispatcher.InvokeAsync(() =>
            {
                var model = (BrowserTabViewModel)DataContext;

                model.LastDownloadAction = downloadAction;
                model.DownloadItem = downloadItem;
            });
        }

        /// <summary>
        /// The click point, in browser coordinates, is tested against the region from the drag
        /// handler. Inside it the window is dragged, and the event is marked handled so the page
        /// does not also get the click.
        /// </summary>
        private void OnBrowserMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Windows.Point point = e.GetPosition(browser);
            if (region.IsVisible((float)point.X, (float)point.Y))
            {
                var window = System.Windows.Window.GetWindow(this);
                window.DragMove();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Null regions are ignored, so the last real region stays in force. The mouse hook is
        /// added only once, when the first region arrives.
        /// </summary>
        private void OnDragHandlerRegionsChanged(Region region)
        {
            if (region != null)
            {
                if (this.region == null)
                    browser.PreviewMouseLeftButtonDown += OnBrowserMouseLeftButtonDown;
                this.region = region;
            }
        }

        /// <summary>
        /// Selecting all on keyboard focus and on mouse capture means both tabbing and clicking
        /// into a text box select its whole content.
        /// </summary>
        private void OnTextBoxGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void OnTextBoxGotMouseCapture(object sender, MouseEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }
    }
}
