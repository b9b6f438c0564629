/*
 * Owns the collection of browser tabs in the workstation strip, plus the routed commands and page
 * events that open, select, reload and close them. Requests to open a tab are deduplicated by Tag
 * (and by URL for apps) before CreateNewTab adds a BrowserTabViewModel. A user close runs
 * CloseTab, JudgeCloseAlert, CloseAlterHandler, then RemoveBrowserTab, where a tab needing a save
 * is handed to a page script instead of being removed. Tab 0 is the home workstation. After each
 * add or remove, ReSzieTabWidth gives every tab one shared width clamped between TabMinWidth and
 * TabMaxWidth.
 */
namespace RalteTec.WpfForm
{
    using CefSharp;
    using RalteTec.Config;
    using RalteTec.WpfForm.CSharpControl;
    using RalteTec.WpfForm.HelpToolClass;
    using RalteTec.WpfForm.http;
    using RalteTec.WpfForm.Model;
    using RalteTec.WpfForm.UserControls;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using RalteTec.WpfForm.CSharpControl.CallBackHander;
    using RalteTecNativeHander = RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander;
    using RalteTec.WpfForm.DialogWindows;

    public partial class MainWindow : Window, ILifeSpanHandler
    {
        /// <summary>
        /// 每个窗含有的WorkStationTab对象集
        /// </summary>
        public ObservableCollection<BrowserTabViewModel> BrowserTabs { get; set; }

     
        /// <summary>
        /// 关闭标签命令处理程序
        /// </summary>
        private void CloseTabHander(object sender, ExecutedRoutedEventArgs e)
        {
            // Both casts throw if the command source is not a FrameworkElement or its DataContext
            // is not a BrowserTabViewModel.
            if (this.BrowserTabs.Count > 0)
            {
                ////快捷键处理(只可能有一个TabItem)：ctrl + w  
                FrameworkElement element = (FrameworkElement)e.OriginalSource;
                BrowserTabViewModel browserTabViewModel;
                if (element is MainWindow)
                {
                    // 快捷键存在的情况，close-tab的指令被mainwindow获取了--ctrl+w
                    browserTabViewModel = this.BrowserTabs[WorkStationBrowserTabControl.SelectedIndex];
                }
                else
                {
                    // 没有采用button点击来实现，因为该button是template里面的内容，所以通过posittion匹配来获取最近的桥梁，这个桥梁的一定是browswerTabViewModel
                    browserTabViewModel = (BrowserTabViewModel)element.DataContext;
                }

                CloseTab(browserTabViewModel);
            }
        }

        private void CloseTab(BrowserTabViewModel browserTabViewModel)
        {
           
            // The tab is not removed here: showCloseAlert lets the tab decide whether a
            // confirmation is needed, then calls back CloseAlterHandler.
            JudgeCloseAlert(browserTabViewModel);
        }

        /// <summary>
        /// 退出应用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseAppHander(object sender, ExecutedRoutedEventArgs e)
        {
            // Resolves the tab the same way as CloseTabHander, but then closes every tab of that
            // app (same Tag) after a confirmation.
            if (this.BrowserTabs.Count > 0)
            {

                FrameworkElement element = (FrameworkElement)e.OriginalSource;
                BrowserTabViewModel browserTabViewModel;
                if (element is MainWindow)
                {
                    // 快捷键存在的情况，close-tab的指令被mainwindow获取了--ctrl+w
                    browserTabViewModel = this.BrowserTabs[WorkStationBrowserTabControl.SelectedIndex];
                }
                else
                {
                    // 通过work station tab 里面的元素直接反向获取该cefbrowser的viewmodel，直接强制转换
                    // 这样确保，这个对象一定是我控制的web控件，或者是一个空的元素

                    browserTabViewModel = (BrowserTabViewModel)element.DataContext;
                }

                CloseApp(browserTabViewModel, true);
            }

        }

        /// <summary>
        /// Removes every tab whose Tag equals the given tab's Tag, the given tab included, counting
        /// down from the end so removals do not shift indexes still to be visited. With alter true
        /// the user confirms first. Each removal honours that tab's NeedSave, so tabs that need
        /// saving go to their page script instead. A null tab is ignored.
        /// </summary>
        private void CloseApp(BrowserTabViewModel tab, bool alter = false)
        {
            if (tab == null)
            {
                return;
            }

            // 要关闭同一个AppId
            int tabCount = BrowserTabs.Count;

            if (alter)
            {
                ConfirmWindow confirmDialog = new ConfirmWindow((string)FindResource("WorkStationTabCloseAlterMsg")) { Owner = this};
                var result = confirmDialog.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    for (int i = tabCount - 1; i >= 0; i--)
                    {
                        BrowserTabViewModel Tab = BrowserTabs[i];
                        if (Tab.Tag.Equals(tab.Tag))
                        {
                            RemoveBrowserTab(Tab, Tab.NeedSave);
                        }
                    }
                }
            }
            else
            {
                for (int i = tabCount - 1; i >= 0; i--)
                {
                    BrowserTabViewModel Tab = BrowserTabs[i];
                    if (Tab.Tag.Equals(tab.Tag))
                    {
                        RemoveBrowserTab(Tab, Tab.NeedSave);
                    }
                }
            }
        }
        /// <summary>
        /// 关闭已选工作站
        /// </summary>
        public void CloseSelectedTab()
        {
            // Index 0 is the home workstation and is never closed from here.
            int selectedIndex = WorkStationBrowserTabControl.SelectedIndex;
            // 0是保留工作栏无法关闭
            if (selectedIndex != 0)
            {
                BrowserTabViewModel tabItem = this.BrowserTabs[selectedIndex];
                CloseTab(tabItem);
            }
            // Focus returns to the tab control whether or not a tab was closed.
            this.WorkStationBrowserTabControl.Focus();
        }

        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="browserTabViewModel"></param>
        public void RemoveBrowserTab(BrowserTabViewModel browserViewModel, bool needSave)
        {
            // 如果需要保存，则触发js，进行提示，如果不需要提示，前台直接发命令给后台，进行网页的删除处理
            if (needSave && browserViewModel.WebBrowser != null)
            {
                // 提交后，直接关闭保存，否则保存失败，就关闭不了
                browserViewModel.WebBrowser.EvaluateScriptAsync("kd.isSaveGoBack()");
            }
            else
            {
                // In the save branch above, the tab stays in place and only kd.isSaveGoBack() is
                // evaluated in the page. Here the tab is removed from the collection first, then
                // its browser and the browser in its offline page are closed with forceClose true,
                // which skips the pages' unload handlers, and widths are recomputed.
                this.BrowserTabs.Remove(browserViewModel);

                if (browserViewModel.WebBrowser != null)
                {
                    browserViewModel.WebBrowser.GetBrowser().CloseBrowser(true);
                }
                if (browserViewModel.NoWifiControl != null)
                {
                    browserViewModel.NoWifiControl.cefsharp.WebBrowser.GetBrowser().CloseBrowser(true);
                }
                ReSzieTabWidth();
            }

        }

        /// <summary>
        /// 关闭警告判定
        /// </summary>
        /// <param name="browserViewModel"></param>
        private void JudgeCloseAlert(BrowserTabViewModel browserViewModel)
        {
            // 检查类型，会有弹窗，这是用户的行为，检查web页面是否有关闭事件，如果没有，直接关闭，不会弹窗，防止脚本无限等待回到
            browserViewModel.showCloseAlert(this.CloseAlterHandler);
        }
        /// <summary>
        /// 处理关闭动作
        /// </summary>
        /// <param name="browserViewModel"></param>
        /// <param name="show"></param>
        private void CloseAlterHandler(BrowserTabViewModel browserViewModel, bool show)
        {
            // show is decided by the tab; when true, the user is asked with the tab's title in the
            // message and only a confirmed dialog proceeds. Both paths remove through
            // RemoveBrowserTab with the tab's own NeedSave.
            if (show)
            {
               
                ConfirmWindow confirmDialog = new ConfirmWindow(string.Format((string)FindResource("WorkStationCloseTab"), browserViewModel.Title)) { Owner = this };
                var result = confirmDialog.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    // 提交后，直接关闭保存，否则保存失败，就关闭不了
                    RemoveBrowserTab(browserViewModel, browserViewModel.NeedSave);
                }
            }
            else
            {
                RemoveBrowserTab(browserViewModel, browserViewModel.NeedSave);
            }
        }

        /// <summary>
        /// 创建标签命令处理程序
        /// </summary>
        private void OpenNewTabHander(object sender, ExecutedRoutedEventArgs e)
        {
            CreateWorkStationTab();
        }

        /// <summary>
        /// 创建默认工作台并选中
        /// </summary>
        private void CreateWorkStationTab()
        {
            // 获取语言对应的资源
            string kdstationResource = (string)FindResource("mainWindowMainTabWorkStation");
            // Adds a tab for DefaultUrlForNewAddedTabs with the localized title, then selects the
            // last item, which is the new tab.
            CreateWorkStationTab(DefaultUrlForNewAddedTabs, kdstationResource);

            //默认选择新添加的tab
            WorkStationBrowserTabControl.SelectedIndex = (WorkStationBrowserTabControl.Items.Count - 1);
        }

        /// <summary>
        /// 添加新页面
        /// </summary>
        /// <param name="url"></param>
        /// <param name="title"></param>
        /// <param name="showSideBar"></param>
        /// <param name="legacyBindingEnabled"></param>
        private void CreateNewTab(bool ResetStationClose, string appid, string Url, string DefaultUrl, string Title, string Tag, bool isFull = true, bool needLogin = false, bool needSave = false, bool showSideBar = false, bool legacyBindingEnabled = false)
        {
            // Overload with every setting passed explicitly: CanClose is true and the header is
            // visible, unlike the home tab built by CreateWorkStationTab.
            BrowserTabViewModel tab = new BrowserTabViewModel(Url, Title, this) { ShowSidebar = showSideBar, CanClose = true, Visibile = Visibility.Visible, DefaultUrl = DefaultUrl, Tag = Tag, FullScreen = isFull, ResetStationClose = ResetStationClose ,NeedLogin = needLogin, NeedSave = needSave, AppId= appid};
            this.BrowserTabs.Add(tab);

            //默认选择新添加的tab
            int selTabIndex = (WorkStationBrowserTabControl.Items.Count - 1);

            // 在添加到当前工作台的时候，必须确保该工作台是当前的语言
            // 因为是异步刷新，必须再里面做一次转换，并且是添加的时候做转换
            WebSwitchLang(selTabIndex);
            ReSzieTabWidth();
        }

        /// <summary>
        /// 添加新页面
        /// </summary>
        /// <param name="url"></param>
        /// <param name="title"></param>
        /// <param name="showSideBar"></param>
        /// <param name="legacyBindingEnabled"></param>
        private void CreateNewTab(bool ResetStationClose,string appid, string Tag ,WorkStationRoutedEventArgs args)
        {
            // Overload driven by event args: URL, title, full-screen, login, save and title-lock
            // settings come from the page's args, and DefaultUrl is the opening URL. Callers
            // supply Tag, AppId and the ResetStationClose flag, which decides whether a company
            // change closes the tab.
            BrowserTabViewModel tab = new BrowserTabViewModel(args.Url, args.Title, this) 
            { ShowSidebar = false, CanClose = true, Visibile = Visibility.Visible, DefaultUrl = args.Url,
                Tag = Tag, FullScreen = args.FullScreen, ResetStationClose = ResetStationClose, NeedLogin = args.NeedLogin, NeedSave = args.NeedSave,
                TitleLock = args.TitleLock, AppId = appid };

            this.BrowserTabs.Add(tab);

            //默认选择新添加的tab
            int selTabIndex = (WorkStationBrowserTabControl.Items.Count - 1);

            // 在添加到当前工作台的时候，必须确保该工作台是当前的语言
            // 因为是异步刷新，必须再里面做一次转换，并且是添加的时候做转换
            WebSwitchLang(selTabIndex);
            ReSzieTabWidth();
        }
        /// <summary>
        /// 窗口大小改版的触发事件
        /// </summary>
        private void OnWindowSizeChangeForWorkStation()
        {
            // 重算每个工作台的宽度
            ReSzieTabWidth();
        }
        /// <summary>
        /// 获取工作台标签区宽度
        /// </summary>
        /// <returns></returns>
        private double getTabHeaderContentWidth()
        {
            // 工作台标签区宽度设定为：窗口宽度 - 主页按钮宽度 - 右侧其他小功能按钮：公司|刷新 暂定35
            return WorkStationBrowserTabControl.ActualWidth - this.mainToolBar.ActualWidth - 35;
        }
        /// <summary>
        /// 根据标签项总个数，计算出可容纳的最大宽度
        /// </summary>
        /// <param name="items"></param>
        /// <param name="fullWidth"></param>
        /// <returns></returns>
        private double getTabItemWidth()
        {
            // 如果超过最大值MAX，则设置成最大值MAX--，当前标签项的总个数为items.Count
            int itemsCount = BrowserTabs.Count;
            
            // Splits the header space evenly and clamps the result. Example: a 1235 px control
            // with a 200 px toolbar leaves 1000 px; four tabs get 250 px, cut to TabMaxWidth if
            // larger, and 40 tabs get 25 px, raised to TabMinWidth if smaller. With no tabs, the
            // double division gives infinity, which clamps to TabMaxWidth.
            double width = (this.getTabHeaderContentWidth() / itemsCount);
            if (width > TabMaxWidth)
            {
                width = TabMaxWidth;
            }
            // 防止过小影响用户体验，最小宽度设置为MIN
            if (width < TabMinWidth)
            {
                width = TabMinWidth;
            }
            return width;
        }

        /// <summary>
        /// 工作台：resize
        /// </summary>
        private void ReSzieTabWidth()
        {
            // 如果WorkStationBrowserTabControl未加载完成
            double newItemWidth = TabMaxWidth;
            // Before layout ActualWidth is 0, so TabMaxWidth is used instead of dividing a zero
            // width.
            if (WorkStationBrowserTabControl.ActualWidth != 0)
            {
                newItemWidth = this.getTabItemWidth();
            }
            
            int itemCount = BrowserTabs.Count;
            // 重设宽度
            foreach (BrowserTabViewModel item in BrowserTabs)
            {
                // The width goes to each view model's HeaderWidth and, in the loop below, to each
                // generated TabItem and the WorkStationTab inside it.
                item.HeaderWidth = newItemWidth;
            }

            // 设置单个子目录宽度
            for (int i = 0; i < itemCount; i++)
            {
                // 会出现异步返回为null的情况，因为异步后还有资源处理，找不到该工作台
                TabItem element = WorkStationBrowserTabControl.ItemContainerGenerator.ContainerFromIndex(i) as TabItem;

                // Containers are generated asynchronously; the first index that has no container
                // yet ends the whole pass, so that tab and all later ones keep their old width
                // until the next call.
                if (element == null)
                {
                    return;
                }

                element.Width = newItemWidth;

                //直接查找WorkStationTab然后宽度，这是直接设置，！并界面是添加到tabcontrol上面
                // 标题栏和内容区头部，形成一个全部的效果，在设定长度的时候，要统一设定整个项目，tabitem和workstationtab，否则只设定
                // tabiem：会出现内容长度没变，这样才有问题，边框效果出不来
                WorkStationTab WorkStationTabFinded = FindWorkStationTab(element);

                if (WorkStationTabFinded != null)
                {
                    WorkStationTabFinded.Width = newItemWidth;
                }
            }
        }

        /// <summary>
        /// 工作台tabitem的container，获取workstationtab的控件，通过遍历
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public WorkStationTab FindWorkStationTab(DependencyObject obj)
        {
            try
            {
                // Returns while handling the first child at each level, so the search follows the
                // chain of first children and yields the first WorkStationTab met on it, or null
                // at a leaf. Exceptions during the walk are swallowed and also give null.
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject element = VisualTreeHelper.GetChild(obj, i);
                    if (element is WorkStationTab)
                    {
                        // 这里才会有button和webbrowser
                        return (WorkStationTab)element;
                    }
                    else
                    {
                        return FindWorkStationTab(element);
                    }
                }
            }
            catch (Exception)
            {

            }

            return null;
        }
        /// <summary>
        /// 创建页面
        /// </summary>
        /// <param name="url"></param>
        /// <param name="title"></param>
        /// <param name="showSideBar"></param>
        /// <param name="legacyBindingEnabled"></param>
        private void CreateWorkStationTab(string url, string title, bool showSideBar = false, bool legacyBindingEnabled = false)
        {
            // The home tab cannot be closed, has a hidden header, has Home disabled, uses its URL
            // as Tag and has ResetStationClose false, so CloseAllWortStation(false) keeps it. The
            // last item index of the control is then used as the new tab's index for the language
            // switch.
            BrowserTabs.Add(new BrowserTabViewModel(url, title, this) { ShowSidebar = showSideBar, CanClose = false, Visibile = Visibility.Hidden, DefaultUrl = url, Tag = url, HomeEnable = false, ResetStationClose = false });

            //默认选择新添加的tab
            int selTabIndex = (WorkStationBrowserTabControl.Items.Count - 1);

            // 在添加到当前工作台的时候，必须确保该工作台是当前的语言
            // 因为是异步刷新，必须再里面做一次转换，并且是添加的时候做转换
            WebSwitchLang(selTabIndex);
            ReSzieTabWidth();
        }

        /// <summary>
        /// 退出处理方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Exit(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 模拟CefSharp拖动显示内容区域时注册表异常导致内部异常
        /// </summary>
        private void ReproduceWasResizedCrashAsync()
        {
            //创建标签-随机选择tab-每拖动一次窗口，都做一次随机选择不同的tab
            this.CreateWorkStationTab();
            this.WindowState = WindowState.Normal;
            // Stress routine that runs 20 rounds of 150 steps on a background task. Each step is
            // marshalled to the UI thread with Dispatcher.Invoke and followed by a sleep of 1 to
            // 10 ms.
            Task.Run(() =>
            {
                try
                {
                    System.Random random = new System.Random();
                    for (int i = 0; i < 20; i++)
                    {
                        for (int j = 0; j < 150; j++)
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                // Even rounds shrink width and height by 5 and odd rounds grow
                                // them by 5; a result outside 500 to 1500 snaps to 1000. Example:
                                // in round 0 a width of 1000 becomes 995, then keeps dropping
                                // until 495 would result, which resets it to 1000.
                                double x = this.Width + ((i % 2 == 0) ? -5 : 5);
                                double y = this.Height + ((i % 2 == 0) ? -5 : 5);
                                if (x < 500 || x > 1500)
                                {
                                    x = 1000;
                                }
                                if (y < 500 || y > 1500)
                                {
                                    y = 1000;
                                }
                                this.Width = x;
                                this.Height = y;

                                // Picks a random tab other than the selected one. About one step
                                // in five (Next(0, 5) == 0) also runs the close path on the
                                // selected tab, using at least index 1 so the home tab is spared,
                                // and opens a new default tab.
                                List<int> indexarray = new List<int>();
                                for (int index = 0; index < WorkStationBrowserTabControl.Items.Count; index++)
                                {
                                    if (WorkStationBrowserTabControl.SelectedIndex != index)
                                    {
                                        indexarray.Add(index);
                                    }
                                }
                                WorkStationBrowserTabControl.SelectedIndex = indexarray[random.Next(0, indexarray.Count)];
                                if (random.Next(0, 5) == 0)
                                {
                                    //随机关闭
                                    this.JudgeCloseAlert(this.BrowserTabs[Math.Max(1, WorkStationBrowserTabControl.SelectedIndex)]);
                                    //随机创建
                                    this.CreateWorkStationTab();
                                }
                            });
                            System.Threading.Thread.Sleep(random.Next(1, 11));
                        }
                    }
                }
                catch (TaskCanceledException)
                {
                }
            });
        }

        /// <summary>
        /// 当被选中的工作台改变
        /// 1.需要把工具栏切换成当前选择的工作台viewmodel进行绑定：数据完全联动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WorkStationBrowserTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // -1 means nothing is selected and is ignored. The toolbar is rebound to the selected
            // view model, and the string flag IsSelected is cleared on every other tab and set to
            // "true" on this one.
            if (WorkStationBrowserTabControl.SelectedIndex > -1)
            {
                // 因为判定工作台工具栏的标准就是VIEWMODEL，所有通过绑定或者dataContext实现切换
                this.mainToolBar.DataContext = this.BrowserTabs[WorkStationBrowserTabControl.SelectedIndex];

                for (int i = 0; i < this.BrowserTabs.Count; i++)
                {
                    if (string.Equals(this.BrowserTabs[i].IsSelected, "true"))
                    {
                        this.BrowserTabs[i].IsSelected = "false";
                    }
                }

                this.BrowserTabs[WorkStationBrowserTabControl.SelectedIndex].IsSelected = "true";
            }
        }

       

        /// <summary>
        /// 添加新页面处理程序--本地title和url存储
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowserTabView_NewTabHandler(object sender, WorkStationRoutedEventArgs e)
        {
            //创建工作站后必须查看是否存在
            bool existedTab = false;//为true说明已经打开了标签页，为false说明没有打开标签页
            int i = 0;//+打开新标签页的个数

            // Deduplication key: both pedia language URLs map to the English URL so one tab serves
            // either, the manage and verify pages use their full URL, and anything else uses
            // e.Tag.
            string url = e.Tag;
            string appid = e.Tag;
            // needSave is passed to CreateNewTab as its ResetStationClose argument, so manage and
            // verify tabs (false) survive a company change, while all others (true) are closed by
            // CloseAllWortStation(false).
            bool needSave = true;
            // 这个是针对工作台列表唯一性的判定在的，因为关闭所有工作台的时候，要保留工作台1
            // 但是工作台1是KD百科，验证公司，管理公司
            // 不算入内，其余的web都有可能成生车两个第一工作台，但是必须要求这个工作台1是唯一的，否则关闭所有工作台的时候，会导致工作台1重载，但是是先创建，后删除
            // 会导致工作台1的状态重置，这里并检查这个工作台列表里面是没有这个列表的，很可能是关闭所有工作台的时候，这些公有的工作台1没有重置，才能通过
            if (e.Url.StartsWith(UrlConfig.RalteTecPediaWebUrl_En) ||
                e.Url.StartsWith(UrlConfig.RalteTecPediaWebUrl_Zh))
            {
                url = UrlConfig.RalteTecPediaWebUrl_En;
            }
            else if (e.Url.StartsWith(UrlConfig.ManageCompany_WorkStationUrl)
                || e.Url.StartsWith(UrlConfig.VerifyCompany_WorkStationUrl))
            {
                url = e.Url;
                needSave = false;

            }
            // The first tab whose Tag equals the key is reused and selected; otherwise a new tab
            // is created with the key as its Tag and e.Tag as its AppId, then selected as the last
            // item.
            for (int index = 0; index < this.BrowserTabs.Count; index++)
            {
                // e中适用-title和url作为标识
                if ((this.BrowserTabs[index].Tag == url))
                {
                    existedTab = true;
                    i = index;
                    break;
                }
            }

            if (existedTab == false)
            {
                this.CreateNewTab(needSave, appid, url, e);
                WorkStationBrowserTabControl.SelectedIndex = (WorkStationBrowserTabControl.Items.Count - 1);
            }
            else
            {
                //如果该标签已打开，则切换到该标签
                WorkStationBrowserTabControl.SelectedIndex = i;
            }
        }

        /// <summary>
        /// 工作台应用添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowserTabView_NewAppTabHandler(object sender, WorkStationRoutedEventArgs e)
        {
            // AppId and Tag both end up as e.Tag, since the Title local is passed in the appid
            // position. A tab is reused only when both its Tag and its DefaultUrl match, so one
            // app can hold several tabs for different URLs; new app tabs get ResetStationClose
            // true.
            string appid = e.Tag;
            bool needSave = true;
            string Title = e.Tag;
            bool existedTab = false;
            int idx = 0;
            for (int index = 0; index < this.BrowserTabs.Count; index++)
            {
                // 只要是一个AppId就展示
                if ((this.BrowserTabs[index].Tag.Equals(appid) && this.BrowserTabs[index].DefaultUrl.Equals(e.Url)))
                {
                    existedTab = true;
                    idx = index;
                    break;
                }
            }

            if (!existedTab)
            {
                this.CreateNewTab(needSave, Title, appid, e);

                WorkStationBrowserTabControl.SelectedIndex = (WorkStationBrowserTabControl.Items.Count - 1);
            }
            else
            {
                //如果该标签已打开，则切换到该标签
                WorkStationBrowserTabControl.SelectedIndex = idx;
            }
        }

        /// <summary>
        /// 刷新页面处理程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowserTabView_RefreshTabHandler(object sender, WorkStationRoutedEventArgs e)
        {
            // Reloads every tab whose Tag and current Address both match the event, not just the
            // first one.
            for (int index = 0; index < this.BrowserTabs.Count; index++)
            {
                BrowserTabViewModel bTvM = this.BrowserTabs[index];
                if (string.Equals(bTvM.Tag, e.Tag) && string.Equals(bTvM.Address, e.Url))
                {
                    bTvM.Reload();
                }
            }
        }

        /// <summary>
        /// 关闭页面处理程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowserTabView_CloseTabHandler(object sender, BrowserTabViewModel e)//新添加的e是绑定传递过来的注意
        {
            // A close requested by the page removes the tab at once, with no prompt and no save
            // script.
            if (e != null)
            {
                this.RemoveBrowserTab(e ,false);
            }
        }


        /// <summary>
        /// 关闭app webs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowserTabView_CloseAppHandler(object sender, BrowserTabViewModel e, String AppID, RalteTecNativeHander.CloseWhoEnum whoEnum)//新添加的e是绑定传递过来的注意
        {
            // ME removes only the sender's tab. OTHER removes every other tab that shares its Tag
            // and keeps the sender. Any other value goes to CloseApp without confirmation, which
            // removes all tabs with that Tag and honours each tab's NeedSave. Matching is by Tag.
            if (e == null)
            {
                return;
            }

            // 回调的都整个App的，是通过AppID实现的
            // 本地的实现，也需要，AppID去指定 关闭那些站点，而不是仅仅关闭一个
            if (whoEnum == RalteTecNativeHander.CloseWhoEnum.ME)
            {
                this.RemoveBrowserTab(e , false);
            }
            else if (whoEnum == RalteTecNativeHander.CloseWhoEnum.OTHER)
            {
                for (int i = BrowserTabs.Count - 1; i >= 0; i--)
                {
                    BrowserTabViewModel Tab = BrowserTabs[i];
                    if (Tab != e && Tab.Tag.Equals(e.Tag))
                    {
                        RemoveBrowserTab(Tab, false);
                    }
                }
            }
            else
            {
                this.CloseApp(e);
            }
        }

        /// <summary>
        /// 文件下载进度
        /// </summary>
        public int FileDownProgress
        {
            // Dependency property behind the download progress display: a download start resets it
            // to 0, progress events set it, and the end forces 100.
            get { return (int)GetValue(FileDownProgressProperty); }
            set { SetValue(FileDownProgressProperty, value); }
        }

        public void BrowserTabView_DownLoadProgress(int progress)
        {
            FileDownProgress = progress;
        }
        public void BrowserTabView_DownLoadStart()
        {
            FileDownProgress = 0;
        }

        /// <summary>
        /// The result view is shown and progress set to 100 whether or not the download succeeded;
        /// SetDownLoadStatus receives the outcome and the file path.
        /// </summary>
        public void BrowserTabView_DownLoadEnd(bool isScucess, string path)
        {
            // 显示下载结果
            this.fileDownResultView.Visibility = Visibility.Visible;

            // 文件下载进度100%
            FileDownProgress = 100;

            this.fileDownResultView.SetDownLoadStatus(isScucess, path);

        }

      

      
    }
}
