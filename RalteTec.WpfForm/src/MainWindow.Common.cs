/*
 * Manages which company (group) scopes the browser workstation tabs, and refreshes language and
 * tool states around that choice. GetGroupListData fetches the user's groups. It keeps the stored
 * selection if that group is still listed, otherwise falls back to the first group, and passes it
 * to showSelectGroup, which sets the name, the manager button and the logo. Selecting a company,
 * logging in or logging out then reloads tabs through ReLoadWorkStationByCompanyChange or
 * CloseAllWortStation. These close tabs by their NeedLogin or ResetStationClose flags and keep tab
 * 0. UI updates go through Dispatcher.Invoke.
 */
namespace RalteTec.WpfForm
{
    using CefSharp;
    using RalteTec.Config;
    using RalteTec.WpfForm.CSharpControl;
    using RalteTec.WpfForm.HelpToolClass;
    using RalteTec.WpfForm.http;
    using RalteTec.WpfForm.Logic;
    using RalteTec.WpfForm.Model;
    using RalteTec.WpfForm.UserControls;
    using RalteTec.WpfForm.WorkStation;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using RalteTec.WpfForm.CSharpControl.CallBackHander;
    using RalteTec.WpfForm.DialogWindows;
    using System.Threading.Tasks;

    public partial class MainWindow : Window, ILifeSpanHandler
    {
        /// <summary>
        /// Builds a sample alert with showType 3 and contentType 1 carrying HTML content, hands it
        /// to a new MessageWebWindow owned by this window, shows the window, then calls
        /// WindowLocatonChange(true) on it.
        /// </summary>
        public void ShowMessage3(object sender, RoutedEventArgs e)
        {
            MessageWebWindow messageWebWindow = new MessageWebWindow(this);
            MqttAlertMsg message = new MqttAlertMsg();
            AlertMsgModel model = new AlertMsgModel();
            model.showType = 3;
            model.message_title = "右下角自动小时标题";
            model.message_content = "<h1>测试标题</h1><h2>测试副标题</h2><h3>测试副副标题</h3><p><em><u>private void button2_Click(object sender, EventArgs e)</u></em></p><p><em><u>{undefined</u></em></p><p><em><u>EditForm editForm = new EditForm();</u></em></p><p><em>NameInfo nameInfo=DbAccess.GetByName(this.comboBox1. Text);</em></p><p><em>byte[] bWrite = (byte[])nameInfo.Info;</em></p><p><em>//将数组转换成stream</em></p><p><em>System.IO.MemoryStream mstream = new System.IO.MemoryStream(bWrite, false);</em></p><p><em>//将stream填充到RichTextBox</em></p><p><em>editForm.richTextBox1.LoadFile(mstream, RichTextBoxStreamType.RichText);</em></p><p><em>editForm.Show();</em></p>";
            model.contentType = 1;
            message.message = model;
            messageWebWindow.SetMessageModel(message);
            messageWebWindow.Show();
            messageWebWindow.WindowLocatonChange(true);
        }

        public void CompanyItem_Click(object sender, RoutedEventArgs e)
        {
            ClickLogoRefresh();
        }

       /// <summary>
       /// Closes the account popup and refetches the group list with showCompanyList true; when the
       /// request succeeds, GetGroupListData reopens the same popup filled with the fresh list.
       /// </summary>
       private void ClickLogoRefresh()
        {
            popLoginUserInfo111.IsOpen = false;
            GetGroupListData(true);
        }
      

        public void SelectBtn_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's Tag carries the group id; the unboxing cast throws if
            // OriginalSource is not a GNormalButton or its Tag is not a boxed int.
            int groupId = (int)((GNormalButton)e.OriginalSource).Tag;
            ConfirmWindow confirmDialog = new ConfirmWindow((string)FindResource("WorkStationChangeCompany")) { Owner = this };
            var result = confirmDialog.ShowDialog();
            // ShowDialog returns a nullable bool, so only an explicit true (the user confirmed)
            // continues; closing the dialog any other way changes nothing.
            if (result.HasValue && result.Value)
            {
                // 用户确认
                // 切换公司，需要重置后，再刷新页面
                UserGroupModel groupSelected = null;
                // Linear search of the cached CompanyList by groupID; the first match wins, and
                // groupSelected stays null when no group matches.
                foreach (var g in CompanyList)
                {
                    if (g.groupID == groupId)
                    {
                        groupSelected = g;
                        break;
                    }
                }

                // 存储选择的公司
                UserCompanyHelper.SaveUserGroup(groupSelected);
                //  刷新工作台-展示当前公司
                showSelectGroup(groupSelected);

                // 工作台，选择公司后，需要重载
                ReLoadWorkStationByCompanyChange();
                // 展示管理公司引导页面
                ShowManagerGuidePop();
            }
        }

        /// <summary>
        /// 登录成功了，更新工作台的公司信息
        /// 刷新工作台的公司信息
        /// 刷新当前选择page = 0
        /// </summary>
        public void CompanyBarRefresh(bool isLogin)
        {
           
            // Logged in: groups are refetched without opening the list popup, which also reselects
            // and displays a company. Logged out: the stored group is cleared and the company bar
            // and manager button are hidden. In both cases the tabs are reloaded afterwards.
            if (isLogin)
            {
                // 刷新公司信息
                GetGroupListData(false);
            }
            else
            {
                UserCompanyHelper.ClearUserGroup();
                WorkCompnoyShow(false, false);
            }
          
            // 工作台，选择公司后，需要重载
            ReLoadWorkStationByCompanyChange();
        }

       

        /// <summary>
        /// Passes false, so only tabs flagged ResetStationClose are closed, rather than every tab
        /// after the first.
        /// </summary>
        public void ResetWorkStation()
        {
            CloseAllWortStation(false);
        }
        /// <summary>
        /// 工作台-关闭所有工作台(本地实现，到处清空所有工作台)
        /// </summary>
        /// <param name="allClose"></param>
        public void CloseAllWortStation(bool allClose)
        {
            // Dispatcher.Invoke runs the whole body synchronously on the UI thread, so the tab
            // collection and its controls are only touched there.
            this.Dispatcher.Invoke(() =>
            {
                if (this.BrowserTabs != null && this.BrowserTabs.Count > 0)
                {
                    // 保留工作台1
                    List<BrowserTabViewModel> removeList = new List<BrowserTabViewModel>();
                    // With allClose true, every tab from index 1 upward is collected and tab 0 is
                    // kept; with three tabs, indexes 1 and 2 are collected.
                    if (allClose)
                    {
                        if (BrowserTabs.Count > 1)
                        {
                            for (var i = 1; i < BrowserTabs.Count; i++)
                            {
                                var browserTabViewModel = BrowserTabs[i];
                                removeList.Add(browserTabViewModel);
                            }
                        }
                    }
                    else
                    {
                        // 换公司，如果有标记换公司需要关闭，要关闭
                        foreach (var browserTabViewModel in BrowserTabs)
                        {
                            // Only tabs whose ResetStationClose flag is set are collected,
                            // wherever they sit; the default tab from CreateWorkStationTab is
                            // created with that flag false.
                            if (browserTabViewModel.ResetStationClose)
                            {
                                removeList.Add(browserTabViewModel);
                            }
                        }
                    }

                    // Tabs are removed only after collection, because removing from BrowserTabs
                    // inside the foreach above would throw; needSave false skips the page save
                    // script, so each tab is removed and its browser closed at once.
                    foreach (var removeTab in removeList)
                    {
                        this.RemoveBrowserTab(removeTab, false);
                    }
                    // 选择工作台
                    WorkStationBrowserTabControl.SelectedIndex = 0;
                    // Tab 0 is selected and reloaded afterwards.
                    this.BrowserTabs[0].Reload();
                }
                else
                {
                    // When there are no tabs at all, the default workstation tab is created
                    // instead.
                    CreateWorkStationTab();
                }

                // Language is reapplied after the tab changes, so the manager button text and the
                // manage and verify tabs match the current UI language.
                this.HandleLanguage();

                popLoginUserInfo111.HandleLanguage();
            });
        }

        /// <summary>
        /// When tabs exist, tabs needing login are closed and tab 0 is reloaded through
        /// EnumTabsWebAndClose; when none exist, the default workstation tab is created.
        /// </summary>
        private void ReLoadWorkStationByCompanyChange()
        {
            if (this.BrowserTabs != null && this.BrowserTabs.Count > 0)
            {
                this.EnumTabsWebAndClose();
            }
            else
            {
                this.CreateWorkStationTab();
            }
        }

        public string WorkCompanyName
        {
            // Backed by WorkCompanyNameProperty so bindings see changes; showSelectGroup sets it
            // from the selected group's companyName.
            get { return (string)GetValue(WorkCompanyNameProperty); }
            set { SetValue(WorkCompanyNameProperty, value); }
        }

         /// <summary>
        /// 根据是否登录，展示企业的工作台工具栏图标
        /// </summary>
        /// <param name="showBar"></param>
        public void WorkCompnoyShow(bool showBar, bool showManager)
        {
            // Lets the async group fetch and other callers change visibility on the UI thread.
            this.Dispatcher.Invoke(() =>
            {
                if (showBar)
                {
                    workCompanyToolBar.Visibility = Visibility.Visible;
                    // showManager matters only when the bar is shown; the button label is reloaded
                    // from resources each time, so it follows the current language.
                    if (showManager)
                    {
                        this.workComManage.Visibility = Visibility.Visible;
                        workComManage.Content = (string)FindResource("wkdirDirectoryManager");
                    }
                    else
                    {
                        // Hidden rather than Collapsed keeps the button's layout space; the guide
                        // popup is hidden along with it.
                        this.workComManage.Visibility = Visibility.Hidden;
                        // 隐藏管理引导页面
                        HideManagerGuidePop();
                    }
                }
                else
                {
                    workCompanyToolBar.Visibility = Visibility.Hidden;
                    this.workComManage.Visibility = Visibility.Hidden;
                    // 隐藏管理引导页面
                    HideManagerGuidePop();
                }
            });
        }

   
        private void HandleLanguage()
        {
            // The language value is only logged; the texts below come from FindResource, which
            // resolves against the resources currently loaded.
            string lg = LanguageConfigHelper.GetUILanguage();
            Console.WriteLine("当前语言：" + lg);
            // 管理公司中英文
            if (this.workComManage.Visibility == Visibility.Visible)
            {
                workComManage.Content = (string)FindResource("wkdirDirectoryManager");
            }

            // 改变-管理的语言
            SwitchLangManageTab();

            // 改变--认证的语言
            SwitchLangVerfiyTab();
        }

        /// <summary>
        /// 获取我的工作台团体列表
        /// 1.根据缓存判定公司是不是要展示
        /// 2.刷新工作台
        /// </summary>
        public async Task<(bool LoadSuccess, bool HasCompanyList)> GetGroupListData(bool showCompanyList, bool refreshWorkStation = false)
        {
            RefreshManangeClickEvent(showCompanyList);
            // Awaits the request, which returns the transport status and the parsed body. Result
            // contract: (true, true) only when a non-empty list arrived and a group was selected;
            // a failure, a non-ok body, or a null or empty list gives (false, false).
            var (httpResponse, myGroupListRes) = await WorkComponyLogic.GetUserGroupList();
             
            

            // A transport failure returns without touching the company bar, unlike the non-ok,
            // null and empty cases, which hide it.
            if (httpResponse.IsSuccess)
            {
                if (myGroupListRes.IsOk())
                {
                    // 获取用户公司列表成功后，
                    var userGroupModels = myGroupListRes.Data;
                    // A null data list means the account has no group, so the bar is hidden and
                    // nothing is stored.
                    if (userGroupModels == null)
                    {
                        // 登录后，该客户端没有绑定公司
                        this.Dispatcher.Invoke(() =>
                        {
                            this.WorkCompnoyShow(false, false);
                        });

                        return (false, false);
                    }
                    else
                    {
                        // 获取公司列表成功
                        CompanyList = userGroupModels;

                        // The popup opens only when it was requested, and its CompanyList is
                        // assigned before IsOpen so it shows the new groups.
                        if (showCompanyList)
                        {
                            // 展示公司列表
                            this.Dispatcher.Invoke(() =>
                            {
                                popLoginUserInfo111.CompanyList = this.CompanyList;
                                popLoginUserInfo111.IsOpen = true;
                            });

                        }

                        // 再次读取当前工作台的团体，如果还在，就一致，如果工作台选择的团体被开除后，就要强制切换一个团体
                        // 如果团体列表大于0,则需要，选择一个团体
                        UserGroupModel userGroupModel = UserCompanyHelper.ReadUserGroup();
                        // The stored group is kept when its groupID is still in the new list, and
                        // the server's copy is re-saved; otherwise the first group is chosen.
                        // Example: stored id 7 with list [3, 7] keeps 7; stored id 9 with [3, 7]
                        // switches to 3 and saves it. A stored groupID of 0 or less counts as no
                        // selection.
                        if (userGroupModels != null && userGroupModels.Count > 0)
                        {
                            // 获取本地选择的公司信息
                            UserGroupModel selectedUserModel = null;
                            bool existCurrent = false;
                            if (userGroupModel != null && userGroupModel.groupID > 0)
                            {
                                foreach (var userGroup in userGroupModels)
                                {
                                    if (userGroup.groupID == userGroupModel.groupID)
                                    {
                                        selectedUserModel = userGroup;
                                        existCurrent = true;
                                        UserCompanyHelper.SaveUserGroup(selectedUserModel);
                                        break;
                                    }
                                }
                            }

                         
                            if (selectedUserModel == null || !existCurrent)
                            {
                                selectedUserModel = userGroupModels[0];
                                UserCompanyHelper.SaveUserGroup(selectedUserModel);
                            }

                            // 更新工作台的公司信息
                            this.Dispatcher.Invoke(() =>
                            {
                                // 刷新工作台,已登录默认的工作台不用刷新
                                if (refreshWorkStation && this.BrowserTabs != null && this.BrowserTabs.Count > 0)
                                {
                                    // Tab 0 is reloaded only when refreshWorkStation is true and a
                                    // tab exists; refreshWorkStation defaults to false.
                                    this.BrowserTabs[0].Reload();
                                }

                                // 如果刷新工作台，已经已经默认刷新，下面只刷新就不刷新，否则需要刷新
                                this.showSelectGroup(selectedUserModel, showCompanyList);
                            });

                            return (true, true);

                        }
                        else
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                this.WorkCompnoyShow(false, false);
                            });

                            return (false, false);
                        }
                    }
                  

                }
                else
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        this.WorkCompnoyShow(false, false);
                    });

                    return (false, false);
                }

            }
            else
            {
                return (false, false);
            }
        }

        /// <summary>
        /// Applies a group to the UI: Authority 2 shows the bar without the manager button (which
        /// also hides the guide), and any other value shows both. It then sets the logo and, when
        /// the list popup was not requested, shows the manager guide.
        /// </summary>
        public void showSelectGroup(UserGroupModel model, bool showCompanyList = false)
        {
            WorkCompanyName = model.companyName;

            // 这里要区分大企业的状况
           
            if (model.Authority != 2)
            {
                // showBar： 没有成功的公司和 是成功公司才展示
                this.WorkCompnoyShow(true, true);
              
            }
            else
            {
                this.WorkCompnoyShow(true, false);
            }

            // 工作台，显示企业的logo
            string logoPath = model.Logo?.Trim();

            // A logo counts when it is non-null, non-empty and not a single space, and logoPath
            // holds its trimmed form. Values starting with neither http nor the program root path
            // are turned into a URL by ImageLoader.GetOSSIDUrl; otherwise the bundled default logo
            // is used.
            if (model.Logo != null && model.Logo.Length > 0 && model.Logo != " ")
            {
                if(!logoPath.StartsWith("http") && !logoPath.StartsWith(PathConfig.ProgramExecuteRootPath))
                {
                    // 转换为临时外网授权路径
                    logoPath = ImageLoader.GetOSSIDUrl(logoPath);
                }
                 
            }
            else
            {
                logoPath = Path.Combine(PathConfig.ProgramExecuteRootPath, "Images/WorkStationBrowser/logo.png");
            }
            ImageLoader.load(imgUserCompany, logoPath);

            /// 这样切换不会触发引导开关，因为这个切换是程序做的，不是用户手动切换的,仅仅 在登录的时候切换才触发引导更新
            if (!showCompanyList)
            {
                /// 展示管理企业的引导页面
                ShowManagerGuidePop();
            }
        }

       

        /// <summary>
        /// 这个是专门处理切换团体的时候，重新逐个查看是否要关闭
        /// </summary>
        public void EnumTabsWebAndClose()
        {
            //遍历tabs的web color
            for (int i = BrowserTabs.Count - 1; i >= 0; i--)
            {
                // The loop walks backwards so that RemoveAt(i) only shifts tabs already visited.
                // Each NeedLogin tab is removed and force-closed together with the browser in its
                // offline page, with no save prompt.
                BrowserTabViewModel btvm = BrowserTabs[i];
                if (btvm.NeedLogin)
                {
                    BrowserTabs.RemoveAt(i);
                    if (btvm.WebBrowser != null)
                    {
                        btvm.WebBrowser.GetBrowser().CloseBrowser(true);
                    }
                    if (btvm.NoWifiControl != null)
                    {
                        btvm.NoWifiControl.cefsharp.WebBrowser.GetBrowser().CloseBrowser(true);
                    }
                    // 提交 list成功后，会自动触发该事件
                    WorkStationBrowserTabControl.SelectedIndex = WorkStationBrowserTabControl.Items.Count - 1;
                }
            }
           
            // Tab 0 is reloaded afterwards, and tab widths are recomputed for the smaller count.
            this.BrowserTabs[0].Reload();
            ReSzieTabWidth();
        }

       

        public void SwitchLangVerfiyTab()
        {
            string url = UrlConfig.VerifyCompany_WorkStationUrl;
            // 通过地址查找tab
            SeekWebSwitchLang(url);
        }

        public void SwitchLangManageTab()
        {
            string url = UrlConfig.ManageCompany_WorkStationUrl;
            // 通过地址查找tab
            SeekWebSwitchLang(url);
        }
        /// <summary>
        /// Finds the first tab whose Tag equals url; selTabIndex stays -1 when no tab matches, and
        /// WebSwitchLang then returns at once.
        /// </summary>
        public void SeekWebSwitchLang(string url)
        {
            int selTabIndex = -1;

            string activeUrl = url;

            for (var i = 0; i < BrowserTabs.Count; i++)
            {
                if (BrowserTabs[i].Tag == activeUrl)
                {
                    selTabIndex = i;
                    break;
                }
            }

            // 站点整体切换，包括嵌入的js 和 css
            WebSwitchLang(selTabIndex);
        }

        public void WebSwitchLang(int selTabIndex)
        {
            if (selTabIndex < 0)
            {
                return;
            }

            // Only tabs that have a WebBrowser are switched.
            BrowserTabViewModel model = BrowserTabs[selTabIndex];
            if (model.WebBrowser != null)
            {
                // 公司认证的是web的页面反馈
                // 该回调成功，并不是最终某个web切换的效果如何
                model.SwitchLang();
            }
        }
    
        public void TabExpand_Click(object sender, RoutedEventArgs e)
        {
            // A new popup is built on every click and placed by placePopup relative to
            // btnTabExpand; StaysOpen false makes it close when the user clicks outside it.
            WorkStationTabsPopu testPopu = new WorkStationTabsPopu();
            testPopu.Placement = System.Windows.Controls.Primitives.PlacementMode.Custom;
            testPopu.StaysOpen = false;
            testPopu.AllowsTransparency = true;
            testPopu.PlacementTarget = this.btnTabExpand;
            testPopu.VerticalOffset = 20;
            testPopu.HorizontalOffset = -200;
            // 设置Y轴最大
            testPopu.MaxContentHeight = this.ActualHeight - 100;

            // Closing from the popup goes through CloseTab, with its close prompt; choosing a tab
            // goes through ChangeSelectedTabs, which may move that tab into the visible strip.
            testPopu.CloseTabHandler += CloseTab;
            testPopu.ShowTabHandler += ChangeSelectedTabs;
            testPopu.CustomPopupPlacementCallback = placePopup;

            testPopu.show(BrowserTabs, BrowserTabs[WorkStationBrowserTabControl.SelectedIndex]);
        }

        /// <summary>
        /// 控制工具栏弹窗的位置
        /// </summary>
        /// <param name="popupSize"></param>
        /// <param name="targetSize"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public CustomPopupPlacement[] placePopup(Size popupSize, Size targetSize, Point offset)
        {
            // WPF tries these placements in order: first the popup's top-left at the target's
            // origin, then shifted right by the popup's own width if the first does not fit on
            // screen. The popup's offsets of -200 and 20 apply on top of either.
            CustomPopupPlacement placement1 = new CustomPopupPlacement(new Point(
                 0,
                 0
                 ), System.Windows.Controls.Primitives.PopupPrimaryAxis.Vertical);

            CustomPopupPlacement placement2 = new CustomPopupPlacement(new Point(
                popupSize.Width,
                0
                ), System.Windows.Controls.Primitives.PopupPrimaryAxis.Horizontal);

            return new CustomPopupPlacement[] { placement1, placement2 };
        }

        private void ChangeSelectedTabs(BrowserTabViewModel model)
        {
            // 计算最大的tabpage是多少
            double contentWidth = this.getTabHeaderContentWidth();// 35:39
            // maxCount is the last index that fits in the strip. With 1000 px of header space and
            // 100 px tabs, 10 tabs fit and maxCount is 9. A tab chosen at index 12 is moved to
            // index 9 and selected there; a tab at index 4 is simply selected.
            double width = this.getTabItemWidth();
            // 因为前面有一个main的工作台页面
            int maxCount = ((int)(contentWidth / width)) - 1;

            // 获取工作台当前的序号
            int selectIndex = BrowserTabs.IndexOf(model);

            // 选择更多里面的tab是最后的那个tab
            if (selectIndex > maxCount)
            {
                BrowserTabs.Move(selectIndex, maxCount);
                WorkStationBrowserTabControl.SelectedIndex = maxCount;
            }
            else
            {
                WorkStationBrowserTabControl.SelectedIndex = selectIndex;
            }


        }
        /// <summary>
        /// Each Set*FunctionStatus helper stores the availability flag and applies it to every
        /// control exposing that command, so toolbar buttons, edit menu items and canvas context
        /// menu items stay consistent.
        /// </summary>
        private void SetClearFunctionStatus(bool available)
        {
            IsClearAvailable = available;
            this.btnClearBoard.IsEnabled = available;
            this.mEditClearBoard.IsEnabled = available;
        }

        private void SetSelectAllFunctionStatus(bool available)
        {
            IsSelectAllAvailable = available;
            this.ToolStripMenuItemSelectAll.IsEnabled = available;//编辑菜单
            this.mEditSelectAll.IsEnabled = available;
        }

        private void SetEraserFunctionStatus(bool available)
        {
            IsEraserAvailable = available;
            this.btnErase.IsEnabled = available;
        }
        private void SetCutFunctionStatus(bool available)
        {
            IsCutAvailable = available;
            this.btnCut.IsEnabled = available;
            this.mEditCut.IsEnabled = available;
            this.CanvasContextMenuItemCut.IsEnabled = available;
        }
        private void SetCopyFunctionStatus(bool available)
        {
            IsCopyAvailable = available;
            this.btnCopy.IsEnabled = available;
            this.mEditCopy.IsEnabled = available;
            this.CanvasContextMenuItemCopy.IsEnabled = available;
        }
        private void SetCopySpecialFunctionStatus(bool available)
        {
            IsCopySpecialAvailable = available;
            this.mEditCopyAs.IsEnabled = available;
        }
    }
}
