/*
 * Builds the template toolbar and handles the main window's tabs and panels. It also loads
 * image-based structure recognition and handles resizing and full-screen mode. Template sections
 * come from KDTemplateTable and become root menus, and each template list is cached per section in
 * TemplateDatas. Clicking a template converts its stored bytes and passes the result to
 * ChoseElement for insertion. Tab switching unchecks every other tab button, selects one TabItem
 * and hides or reshows the floating tool windows through their visibility flags. Browser tabs are
 * reused by matching a tab's Tag against a lookup key, and a new tab is created only when none
 * matches.
 */
using CefSharp;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.Model;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.CoreDataLibImpl;
using RalteTec.WpfForm.FetchData;
using RalteTec.WpfForm.HelpToolClass;
using RalteTec.WpfForm.KDData;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.Windows.Account;
using TalleFen;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DebugBuildConfig = RalteTec.WpfForm.Config.DebugBuildConfig;
using ImageConfig = RalteTec.WpfForm.Config.ImageConfig;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, ILifeSpanHandler
    {
        #region 模板查询面板事件

        /// <summary>
        /// 设置模板查看区段列表
        /// </summary>
        public void SetMenuTemplateRootList()
        {
            // The menu is rebuilt from scratch, so the old items and the toolbar's section and row
            // selection are cleared first. Otherwise the selection could point at an entry that is
            // no longer in the menu.
            templateTool.Items.Clear();
            templateTool.SelectSection = -1;
            templateTool.SelectRow = -1;

            KDTemplateTable tempTable = new KDTemplateTable();

            // The sections are kept on the window. Everything below, including the trailing manage
            // entry, is added only when at least one section exists. With a null or empty result
            // the toolbar is left with no items at all.
            TemplateSections = tempTable.getAllSections();

            //设置主菜单
            if (TemplateSections != null && TemplateSections.Count > 0)
            {
                // Each section becomes one root menu item, and that section's templates are its
                // children.
                foreach (KDTempSectionModel temp in TemplateSections)
                {
                    KDTempToolMenu root = new KDTempToolMenu();
                    //模板显示工具条
                    root.Template = (ControlTemplate)this.FindResource("KDToolMenuItem");
                    root.Header = temp.name;
                    // The Tag holds a new copy of the section model rather than the loaded
                    // instance.
                    root.Tag = new KDTempSectionModel()
                    {
                        name = temp.name,
                        rowid = temp.rowid,
                        section = temp.section
                    };
                    root.Height = 32;
                    root.MinWidth = 170;
                    root.FontSize = 14;
                    templateTool.Items.Add(root);

                    // Passing refresh as true always rereads the section's templates from the
                    // table. It also replaces the cached list, so every rebuild of the menu also
                    // refreshes TemplateDatas.
                    var datas = GetTemplateSectionData(temp.section, true);

                    foreach (KDTemplateModel templateModel in datas)
                    {
                        // Each template is shown as an icon-only 60x60 item. Its Tag holds the
                        // KDTemplateModel that TempToolItem_Click reads back when the item is
                        // clicked.
                        KDTempToolMenuSub child = new KDTempToolMenuSub();
                        //模板显示工具条
                        child.Template = (ControlTemplate)this.FindResource("KDRootMenuItemSub");
                        System.Windows.Controls.Image logo = new System.Windows.Controls.Image()
                        {
                            Source = templateModel.Logo
                        };
                        child.Icon = logo;
                        child.Tag = templateModel;
                        child.Height = 60;
                        child.Width = 60;

                        child.Click += TempToolItem_Click;
                        root.Items.Add(child);
                    }
                }

                // The last entry uses section and rowid -1. It is wired to MenuEdit_Click instead
                // of TempToolItem_Click, so it never reaches template insertion.
                KDTempSectionModel sectionModelEdit = new KDTempSectionModel()
                {
                    name = "新增",
                    rowid = -1,
                    section = -1
                };

                KDTempToolMenuSub subEdit = new KDTempToolMenuSub();

                subEdit.Template = (ControlTemplate)this.FindResource("KDRootMenuItem2");
                System.Windows.Controls.Image logoEdit = new System.Windows.Controls.Image()
                {
                    Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("../Images/TemplateEdit.png", UriKind.Relative))
                };
                subEdit.Icon = logoEdit;
                // The Tag is another fresh copy of the section model built just above.
                subEdit.Tag = new KDTempSectionModel()
                {
                    name = sectionModelEdit.name,
                    rowid = sectionModelEdit.rowid,
                    section = sectionModelEdit.section,
                };
                subEdit.Height = 26;
                subEdit.MinWidth = 170;

                // This item opens the template edit panel instead of inserting a template.
                subEdit.Click += MenuEdit_Click;
                templateTool.Items.Add(subEdit);
            }
        }
        
        /// <summary>
        /// 点击模板menu 选项，向当前画板中，插入选中模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TempToolItem_Click(object sender, RoutedEventArgs e)
        {
            // The handler is attached only to template children built in SetMenuTemplateRootList,
            // so the sender and Tag casts match what was stored there.
            KDTempToolMenuSub item = sender as KDTempToolMenuSub;
            KDTemplateModel model = item.Tag as KDTemplateModel;
            // A template whose file bytes are empty is ignored: nothing is inserted and no
            // selection changes.
            if (model.kdxFileBytes.Length > 0)
            {
                // The stored bytes are turned into structure data before anything is marked as
                // selected.
                string structureData = Base64ToKDJson(model.kdxFileBytes);

                item.SelectSection = model.section;
                item.SelectRow = model.rowid;
                // The section and row are recorded on both the clicked child and the toolbar. This
                // way the toolbar knows which template was last inserted when it is passed to
                // ChoseElement together with the data.
                templateTool.SelectSection = model.section;
                templateTool.SelectRow = model.rowid;
                templateTool.IsChecked = true;

                ChoseElement(templateTool, structureData);
            }
        }

        /// <summary>
        /// 点击管理进入模板编辑区
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuEdit_Click(object sender, RoutedEventArgs e)
        {
            // The edit panel opens only when the permission check passes. Otherwise the click has
            // no further effect here.
            if (PermissionManager.CheckEditTemplatePermission(this))
            {
                ShowTemplateEditPanel();
            }
        }

        /// <summary>
        /// 获取区段的模板数据，首次的懒加载，后面再加载就从本地缓存拿数据
        /// </summary>
        /// <param name="section">区段</param>
        /// <param name="refresh">是否刷新缓存</param>
        /// <returns></returns>
        public List<KDTemplateModel> GetTemplateSectionData(int section, bool refresh)
        {
            // The cache is used only when the section is already stored and refresh is false. For
            // example, a second call for section 3 with refresh false returns the same list
            // instance with no table read and no new logos.
            if (TemplateDatas.ContainsKey(section) == true && refresh == false)
            {
                return TemplateDatas[section];
            }
            else
            {
                KDTemplateTable tempTable = new KDTemplateTable();

                List<KDTemplateModel> arr = tempTable.GetTemplateModelsBySection(section);

                foreach (var item in arr)
                {
                    string base64 = item.base64String;

                    // Stored logos may lack the data URI prefix, and the thumbnail converter is
                    // given the full form. For example, "AAAA" becomes
                    // "data:image/png;base64,AAAA".
                    string head = "data:image/png;base64,";
                    if (base64 != null && base64.Length > 0)
                    {
                        // The prefix holds no pattern metacharacters, so this works as a substring
                        // test. A string that already contains the prefix anywhere is left
                        // unchanged, and null or empty strings are passed on as they are.
                        if (Regex.IsMatch(base64 ?? "", head) == false)
                        {
                            base64 = head + base64;
                        }
                    }

                    item.Logo = Base64ConvertorTool.Base64StringToThumbnailImage(base64);
                }

                // Adding or replacing keeps exactly one list per section. Later calls with refresh
                // false then return this list.
                if (TemplateDatas.ContainsKey(section))
                {
                    TemplateDatas[section] = arr;
                }
                else
                {
                    TemplateDatas.Add(section, arr);
                }

                return arr;
            }
            
        }
        #endregion

        /// <summary>
        /// 关闭在文件管理面板的搜索框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnFileSearchClose_Click(object sender, RoutedEventArgs e)
        {
            // Closing the search box is delegated to SetFileManageWindowStatus.
            SetFileManageWindowStatus();
        }

        /// <summary>
        /// 顶部主菜单的点击事件，点击左侧菜单文件管理时，不要打开文件管理的右键弹窗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TopMenu_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // PreviewMouseDown fires before the menu's click handling, so the file search context
            // menu is already hidden when a top menu item reacts.
            HideFileSearchContextMenu();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any mouse press on the window gives it keyboard focus and brings it to the
            // foreground.
            this.Focus();
            this.Activate();
        }

        private void PopLoginUserInfo_Opened(object sender, EventArgs e)
        {
            int openTabX = SystemParameters.MenuDropAlignment ? 0 : 1;
        }

        #region 导入功能

        private string getOSArchitecture()
        {
            // This reports the operating system's bitness, not the process's.
            // UploadReconationImageAsync compares the result against "x64" to choose between the
            // local recognizer and the online service.
            return Environment.Is64BitOperatingSystem ? "x64" : "x86";
        }
        private string PathEncode(string path)
        {
            // Each path is sent as Base64 of its UTF-8 bytes. Base64 has no spaces, so a path such
            // as one containing "My Files" still arrives as a single command-line token, and
            // non-ASCII characters survive intact.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(path); // 将字符串转换为字节数组

            return Convert.ToBase64String(bytes); // 将字节数组编码为 Base64 字符串
        }
        /// <summary>
        /// Returns a message and the structure JSON. The message is empty on success and holds a
        /// resource text on failure. The JSON can be non-empty even when the message reports an
        /// error, because pasting happens after conversion.
        /// </summary>
        private async Task<(string, string)> UploadReconationImageAsync(string filePath)
        {
            // On a 64-bit OS recognition runs in a local process. On any other OS the image is
            // sent to a remote service.
            if (getOSArchitecture() == "x64")
            {
                // The message starts as the error text and is cleared only after the paste
                // succeeds. Any earlier failure therefore returns the error.
                string msg = (string)this.FindResource("recognizingResultProcessError");
                var kdjson = "";

                var inputPath =  filePath;
                // The recognizer writes its result to this temp path, which is read back only when
                // the process reports success.
                var outputPath = @PathConfig.KDTFTemp;
                var modelPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"IndependentPart\KDAR\Formular_Detect_22-2-24_e.pb");
                var modelPath2 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"IndependentPart\KDAR\OCR_e.pb");
                var exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"IndependentPart\KDAR\KDTF.exe");
                // The recognizer receives four encoded tokens in this order: input image, output
                // file, first model, second model.
                var arguments = PathEncode(inputPath) + " " + PathEncode(outputPath) + " " +  PathEncode(modelPath) + " " +  PathEncode(modelPath2);
                int result = 0;
                try
                {
                    Process cmdProcess = Process.Start(new ProcessStartInfo
                    {
                        FileName = exePath,
                        Arguments = arguments,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardInput = true,
                        RedirectStandardError = true,
                        CreateNoWindow = true
                    });
                    // The redirected output and error streams are drained while waiting, so the
                    // recognizer cannot block on full pipes before it exits.
                    var stdOutTask = cmdProcess.StandardOutput.ReadToEndAsync();
                    var stdErrTask = cmdProcess.StandardError.ReadToEndAsync();
                    // WaitForExit blocks the calling thread. This branch has no await, so the
                    // whole local path runs synchronously on the caller's thread until the
                    // recognizer exits.
                    cmdProcess.WaitForExit();
                    Task.WaitAll(stdOutTask, stdErrTask);
                    // Only exit code 1 counts as success. Any other code, or an exception while
                    // starting or waiting, which forces result to 0, skips parsing.
                    result = cmdProcess.ExitCode;
                }
                catch(Exception e)
                {
                    KDLogger.RalteTecLogger.Error(e, (string)this.FindResource("recognizingResultProcessError"));
                    result = 0;
                }


                if (result == 1)
                {
                    // The converter returns a pointer that is turned into a string below. The file
                    // at outputPath must hold the recognizer's output for this to work.
                    var kdjsonPtr = KDDataLibUtil.TFJson2KDJson(TextFileHelper.ReadFile(outputPath));

                    kdjson = StringConvertTool.IntPtrToStringUniString(kdjsonPtr);

                    // Invoke runs the paste synchronously on the UI thread. The cleared msg is
                    // therefore visible before the method returns.
                    this.Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            KDPaletteUtil.PasteStruct(kdjson, true, false, "");
                            msg = "";
                        }
                        catch (Exception error)
                        {
                            KDLogger.RalteTecLogger.Error(error, (string)this.FindResource("recognizingResultProcessError"));
                            msg = (string)this.FindResource("recognizingResultProcessError");
                        }
                    });
                }
                

                return (msg, kdjson);
            }
            else
            {
                string msg = string.Empty;
                // Without an internet connection the method returns the connectivity message and
                // empty JSON, and no request is sent.
                if (!InternetCheckHelper.CanConnectInternet()) {
                    msg = (string)this.FindResource("recognizingInternetConnectStatus");
                    return (msg, "");
                }

                var kdjson = "";
                var response = await KDSRHelper.GetTFData(filePath);
                // A null response or any status other than OK yields the server connection error.
                // Only an OK response is parsed.
                if (response?.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var responseContent = await response.Content.ReadAsStringAsync();
                    // Parsing and pasting run on the UI thread. In this branch msg starts empty,
                    // so a successful paste returns an empty message.
                    this.Dispatcher.Invoke(() =>
                    {
                        var resp = KDSRHelper.GetTFModel(responseContent);
                        //异步存储图片和智核识别结果的对应关系
                        Task.Factory.StartNew(() =>
                        {
                            HelpTool.UploadRecognitionData(filePath, resp.Data);
                        });
                        try
                        {
                            var kdjsonPtr = KDDataLibUtil.TFJson2KDJson(resp.Data);

                            kdjson = StringConvertTool.IntPtrToStringUniString(kdjsonPtr);
                            KDPaletteUtil.PasteStruct(kdjson, true, false, "");
                        }
                        catch (Exception error)
                        {
                            KDLogger.RalteTecLogger.Error(error, (string)this.FindResource("recognizingResultProcessError"));
                            msg = (string)this.FindResource("recognizingResultProcessError");
                        }
                    });
                }
                else
                {
                    msg = (string)this.FindResource("recognizingServerConnectError");
                }

                return (msg, kdjson);
            }
        }
        #endregion

        /// <summary>
        /// Created on the first click of the version button and reused afterwards.
        /// </summary>
        internal DebugBuildConfig debugConf;

        private void BtnTestVersion_Click(object sender, RoutedEventArgs e)
        {
            if (debugConf == null)
            {
                debugConf = new DebugBuildConfig();
            }
            debugConf.ShowVersionInfomation();
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The canvas size is read once. Every open palette then receives the same bounds, with
            // origin 0,0 and the current width and height.
            float appWidth = GetCanvasWidth();
            float appHeight = GetCanvasHeight();
            foreach (var item in allDrawPalettes)
            {
                var canvasBounds = new KDRectangle(0f, 0f, appWidth, appHeight);
                KDPaletteUtil.SetCanvasRealBounds(canvasBounds, item.Key);
            }
            // 仅对当前画板绘制标尺线
            if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid))
            {
                allDrawPalettes[RalteTecPalette.Instance.Pid].AuxiliaryLinesDrawingImpl.SetCanvasSize(appWidth, appHeight);
                allDrawPalettes[RalteTecPalette.Instance.Pid].AuxiliaryLinesDrawingImpl.DrawPaletteAuxiliaryLines();
                allDrawPalettes[RalteTecPalette.Instance.Pid].PageDrawingImpl.SetCanvasSize(appWidth, appHeight);
                allDrawPalettes[RalteTecPalette.Instance.Pid].PageDrawingImpl.DrawGridlines();
            }
            OnWindowSizeChangeForWorkStation();
            // 调整富文本编辑器的菜单位置
            if (GetTextRichEditer() != null && GetTextRichEditer().Visibility == Visibility.Visible)
            {
                FixRichMenuPosition();
            }
        }

        /// <summary>
        /// 设置画板标尺辅助线
        /// </summary>
        private void SetAllPaletteGridline()
        {
            // Unlike the resize handler, this redraws ruler lines and gridlines on every open
            // palette.
            float appWidth = GetCanvasWidth();
            float appHeight = GetCanvasHeight();
            foreach (var item in allDrawPalettes)
            {
                item.Value.AuxiliaryLinesDrawingImpl.SetCanvasSize(appWidth, appHeight);
                item.Value.AuxiliaryLinesDrawingImpl.DrawPaletteAuxiliaryLines();
                item.Value.PageDrawingImpl.SetCanvasSize(appWidth, appHeight);
                item.Value.PageDrawingImpl.DrawGridlines();
            }
        }
        /// <summary>
        /// 绘制光标位置参考线
        /// </summary>
        /// <param name="mousePosition"></param>
        private void SetCurrentPaletteRulerMousePositionLine(System.Windows.Point mousePosition)
        {
            // The current palette's Pid must be a key in allDrawPalettes, or the dictionary
            // indexer throws.
            allDrawPalettes[RalteTecPalette.Instance.Pid].AuxiliaryLinesDrawingImpl.DrawMousePositionMark(mousePosition);
        }

        #region 程序主页面操作逻辑

        /// <summary>
        /// 工具栏上的功能按钮「结构编辑」「文件管理」展示tab的功能主方法
        /// </summary>
        /// <param name="name"></param>
        private void ShowTable(string name)
        {
            // Null or empty names are ignored. Names that match none of the four buttons also do
            // nothing.
            if (name == null || name.Length <= 0)
            {
                return;
            }
            if (name == btnStructureEdit.Name)
            {
                // The structure edit page handles its own button state and reshows any tool
                // windows whose visibility flags are set.
                ShowStructureEditPage(btnStructureEdit);
                HideManagerGuidePop();
            }
            else if (name == btnWorkStation.Name)
            {
                SelectClickedButton(btnWorkStation, btnWorkStation);
                ShowSelectedTabItem(tabWorkStation);
                {
                    // Hide keeps the tool windows and their visibility flags, so returning to
                    // structure edit can show them again.
                    HideToolsWindow();
                    ShowManagerGuidePop();
                }
            }
            else if (name == btnFileManager.Name)
            {
                SelectClickedButton(btnFileManager, btnFileManager);
                ShowSelectedTabItem(tabFileManager);
                cloudFileManageHost.Visibility = Visibility.Visible;
                HideFileManagerContextMenu();
                HideToolsWindow();
                HideManagerGuidePop();
            }
            else if (name == btnMessages.Name)
            {
                SelectClickedButton(btnMessages, btnMessages);
                ShowSelectedTabItem(tabMessages);
                HideToolsWindow();
                HideManagerGuidePop();
            }
        }
        /// <summary>
        /// 左侧菜单的操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainFuncButton_Click(object sender, RoutedEventArgs e)
        {
            // The tab is chosen from the Name of the button that raised the click, and the same
            // Name is saved as the last opened tab.
            MainTabItemButton control = (MainTabItemButton)e.OriginalSource;

            ShowTable(control.Name);
            otherUIConfig.lastTableName = control.Name;
        }
        /// <summary>
        /// 显示工作站
        /// </summary>
        public void ShowWorkStation()
        {
            // Behaves like a click on the workstation button, including saving it as the last
            // opened tab.
            string name = btnWorkStation.Name;
            ShowTable(name);
            otherUIConfig.lastTableName = name;
        }
        /// <summary>
        /// Only hides windows and leaves the *VisibleStatus flags unchanged. That is what allows
        /// ShowStructureEditPage to bring the same windows back.
        /// </summary>
        private void HideToolsWindow()
        {
            if (chemAttrWindow?.Visibility == Visibility.Visible)
            {
                chemAttrWindow?.Hide();
            }
            if (colorTWindow?.Visibility == Visibility.Visible)
            {
                colorTWindow?.Hide();
            }
            if (alignTWindow?.Visibility == Visibility.Visible)
            {
                alignTWindow?.Hide();
            }
            if (atomWindow?.Visibility == Visibility.Visible)
            {
                atomWindow?.Hide();
            }
            if (ralteTec3DMainWindow?.Visibility == Visibility.Visible)
            {
                ralteTec3DMainWindow?.Hide();
            }
            if(StructImageWindow != null && StructImageWindow.Visibility == Visibility.Visible)
            {
                StructImageWindow.Hide();
            }
        }
        /// <summary>
        /// 关闭工具窗体
        /// </summary>
        private void CloseToolsWindow()
        {
            // Unlike HideToolsWindow, each visible window's flag is cleared before it closes, so
            // ShowStructureEditPage will not try to show it again. StructImageWindow is not
            // handled here.
            if (chemAttrWindow?.Visibility == Visibility.Visible)
            {
                ChemPropertyWindowVisibleStatus = false;
                chemAttrWindow?.Close();
            }
            if (colorTWindow?.Visibility == Visibility.Visible)
            {
                ColorWindowVisibleStatus = false;
                colorTWindow?.Close();
            }
            if (alignTWindow?.Visibility == Visibility.Visible)
            {
                AlignWindowVisibleStatus = false;
                alignTWindow?.Close();
            }
            if (atomWindow?.Visibility == Visibility.Visible)
            {
                AtomWindowVisibleStatus = false;
                atomWindow?.Close();
            }
            if (ralteTec3DMainWindow?.Visibility == Visibility.Visible)
            {
                ThreeDWindowVisibleStatus = false;
                ralteTec3DMainWindow?.Close();
            }
        }
        // 一个tab类型为弹窗，绕过tabControl的显示功能
        public AccountPurchaseWindow purchaseWindow;

        public void CreatePremiumWebTab(string url)
        {
            // Other windows are matched by title against three localized resource strings, so the
            // match follows the current UI language. Matching windows are closed before the
            // purchase window opens.
            foreach (var win in Application.Current.Windows)
            {
                Console.WriteLine(((Window)win).Title);
                if (((Window)win).Title == (string)this.FindResource("saveAsWindowTitle")
                    || ((Window)win).Title == (string)this.FindResource("saveAsWindowDownloadHead")
                    || ((Window)win).Title == (string)this.FindResource("tmOption_WorkFolderManagement")
                   )
                {
                    ((Window)win).Close();
                }
            }
            purchaseWindow = new AccountPurchaseWindow();
            var screen = HelpTool.GetScreenFrom(this);
            // The screen's working area is divided by the DPI scale factors. For example, a width
            // of 2880 with a factor of 1.5 gives a window width of 1920.
            var dpi = HelpTool.GetDpiScale(this);
            var dpiX = dpi.Item1;
            var dpiY = dpi.Item2;
            purchaseWindow.Top = screen.WorkingArea.Top / dpiY;
            purchaseWindow.Left = screen.WorkingArea.Left / dpiX;
            purchaseWindow.Width = screen.WorkingArea.Width / dpiX;
            purchaseWindow.Height = screen.WorkingArea.Height / dpiY;
            // Making the main window the owner keeps the purchase window above it and minimizes it
            // together with the main window.
            purchaseWindow.Owner = this;
            purchaseWindow.Show();
        }
        // 主要页面的方法
        public void CreateTempWebTab(string url)
        {
            SelectClickedButton(btnWorkStation, btnWorkStation);
            ShowSelectedTabItem(tabWorkStation);
            {
                HideToolsWindow();

                var loader = url;

                // Existing tabs are found by comparing each tab's Tag to the URL. The first match
                // is reused: its Address is replaced and it is selected.
                bool hasFind = false;
                int howFind = 0;
                BrowserTabViewModel curModel = null;
                for (int i = 0; i < BrowserTabs.Count; i++)
                {
                    var x = BrowserTabs[i];
                    if (x.Tag == loader)
                    {
                        hasFind = true;
                        howFind = i;
                        curModel = x;
                        break;
                    }
                }
                // A new tab is appended, so selecting the last item in the tab control selects it.
                // Selecting a found tab by index assumes BrowserTabs and the tab control's items
                // are in the same order.
                if (hasFind == false)
                {
                    CreateNewTab(true, "", url, url, "", loader);
                    WorkStationBrowserTabControl.SelectedIndex = WorkStationBrowserTabControl.Items.Count - 1;
                }
                else
                {
                    curModel.Address = url;
                    WorkStationBrowserTabControl.SelectedIndex = howFind;
                }
            }
        }
        // 核心
        public void CreatePediaTab(string smiles, string st = "1")
        {
            SelectClickedButton(btnWorkStation, btnWorkStation);
            ShowSelectedTabItem(tabWorkStation);
            {
                HideToolsWindow();

                StringBuilder builder = new StringBuilder();
                StringBuilder searchUrlBuilder = new StringBuilder();
                {
                    // A UI language of "1", which is also the value used when none is set, picks
                    // the Chinese base URL. Any other number picks the English one.
                    if (int.Parse(LanguageConfigHelper.GetUILanguage() ?? "1") == 1)
                    {
                        builder.Append(UrlConfig.RalteTecPediaWebUrl_Zh);
                        searchUrlBuilder.Append(UrlConfig.RalteTecPediaWebUrl_Zh);
                    }
                    else
                    {
                        builder.Append(UrlConfig.RalteTecPediaWebUrl_En);
                        searchUrlBuilder.Append(UrlConfig.RalteTecPediaWebUrl_En);
                    }
                }

                builder.Append(UrlConfig.PediaUrl);
                searchUrlBuilder.Append(UrlConfig.PediaUrlList);


                // Two URLs are built. The home URL carries only lang. The search URL carries st,
                // the escaped keyword, minSamePer=0.8 and lang. For example, smiles "C=O" is sent
                // as kw=C%3DO.
                builder.Append("?");
                var param = http.HttpManager.GetWebDeviceData();
                builder.Append("lang=" + param["lang"]);


                searchUrlBuilder.Append("?");
                searchUrlBuilder.Append("st=" + st + "&kw=" + Uri.EscapeDataString(smiles ?? "") + "&minSamePer=0.8");
                searchUrlBuilder.Append("&lang=" + param["lang"]);

                var url = "";
                // An empty or null smiles opens the home page. Otherwise the search page opens.
                if (string.IsNullOrEmpty(smiles))
                {
                    url = builder.ToString();
                }
                else
                {
                    url = searchUrlBuilder.ToString();
                }


                {
                    // The lookup key is always the English base URL, whatever the language. This
                    // means a single pedia tab is reused for every search, with its Address
                    // replaced each time.
                    var loader = UrlConfig.RalteTecPediaWebUrl_En;

                    bool hasFind = false;
                    int howFind = 0;
                    BrowserTabViewModel curModel = null;
                    for (int i = 0; i < BrowserTabs.Count; i++)
                    {
                        var x = BrowserTabs[i];
                        if (x.Tag == loader)
                        {
                            hasFind = true;
                            howFind = i;
                            curModel = x;
                            break;
                        }
                    }
                    if (hasFind == false)
                    {
                        // The new tab receives both the address to open and the home URL.
                        CreateNewTab(true, "", url, builder.ToString(), "", loader);
                        WorkStationBrowserTabControl.SelectedIndex = WorkStationBrowserTabControl.Items.Count - 1;
                    }
                    else
                    {
                        curModel.Address = url;
                        WorkStationBrowserTabControl.SelectedIndex = howFind;
                    }
                }
            }
        }
        // 核心
        public void CreateManageWebTab()
        {
            SelectClickedButton(btnWorkStation, btnWorkStation);
            ShowSelectedTabItem(tabWorkStation);
            {
                HideToolsWindow();
                // The browser page itself is opened by JumpManageUrl once the tool windows are
                // hidden.
                JumpManageUrl();
            }
        }

        /// <summary>
        /// others
        /// </summary>
        /// <param name="url"></param>
        /// <param name="title"></param>
        public void CreateOtherWebTab(string url, string title)
        {
            SelectClickedButton(btnWorkStation, btnWorkStation);
            ShowSelectedTabItem(tabWorkStation);
            {
                HideToolsWindow();
                // OpenWeb opens the given URL and title after the tool windows are hidden.
                OpenWeb(url, title);
            }
        }
        /// <summary>
        /// 展现结构编辑页面
        /// </summary>
        /// <param name="btn"></param>
        private void ShowStructureEditPage(MainTabItemButton btn)
        {
            // After the tab is switched, each tool window whose visibility flag is still set is
            // shown again. The window field must be non-null whenever its flag is true.
            SelectClickedButton(btn, btnStructureEdit);
            ShowSelectedTabItem(tabMainPalette);
            HideFileSearchContextMenu();

            if (ChemPropertyWindowVisibleStatus)
            {
                chemAttrWindow.Show();
            }
            if (ColorWindowVisibleStatus)
            {
                colorTWindow.Show();
            }
            if (AlignWindowVisibleStatus)
            {
                alignTWindow.Show();
            }
            if (AtomWindowVisibleStatus)
            {
                atomWindow.Show();
            }
            if (ThreeDWindowVisibleStatus)
            {
                ralteTec3DMainWindow.Show();
            }

            // The structure image window comes back only if it was hidden and belongs to the
            // palette that is current now.
            if (StructImageWindow != null && StructImageWindow.Visibility == Visibility.Hidden
                && StructImageWindow.IsRelatePalette(RalteTecPalette.Instance.Pid))
            {
                StructImageWindow.Show();
            }
        }

        /// <summary>
        /// 设置工作区tab标签状态
        /// </summary>
        /// <param name="clickedButton">点击按钮</param>
        /// <param name="tabItemButton">标识标签</param>
        private void SelectClickedButton(MainTabItemButton clickedButton, MainTabItemButton tabItemButton)
        {
            // Only direct children and buttons one level inside a Grid are visited, so deeper
            // buttons are not unchecked. The button named like tabItemButton keeps its state, then
            // clickedButton is checked, and the two may differ.
            foreach (UIElement element in MainTabContainer.Children)
            {
                if (element is MainTabItemButton button)
                {
                    if (button.Name != tabItemButton.Name)
                    {
                        button.IsChecked = false;
                    }
                }
                else if (element is Grid grid)
                {
                    foreach (var item in grid.Children)
                    {
                        if (item is MainTabItemButton button1)
                        {
                            if (button1.Name != tabItemButton.Name)
                            {
                                button1.IsChecked = false;
                            }
                        }
                    }
                }
            }
            clickedButton.IsChecked = true;
        }
        /// <summary>
        /// 显示选择的tab页
        /// </summary>
        /// <param name="currentTabItem">当前tab页</param>
        private void ShowSelectedTabItem(TabItem currentTabItem)
        {
            // Does nothing when the tab is already selected. Otherwise every other tab is
            // deselected by Name first, then the target tab is selected.
            if (!currentTabItem.IsSelected)
            {
                foreach (TabItem item in tabMainContent.Items)
                {
                    if (item.Name != currentTabItem.Name)
                    {
                        item.IsSelected = false;
                    }
                }
                currentTabItem.IsSelected = true;
            }
        }
        #endregion

        #region 文件操作逻辑

        private void ImgPaletteReturn_Click(object sender, RoutedEventArgs e)
        {
            // Only when CloseAllTab reports that every tab closed does the view switch back from
            // the palette to the open-file grid.
            if (CloseAllTab(new CancelEventArgs(false)))
            {
                gridStructOpenFile.Visibility = Visibility.Visible;
                gridPalette.Visibility = Visibility.Collapsed;
            }
        }
        private void btnFileCreater_Click(object sender, RoutedEventArgs e)
        {
            // The create panel and the help panel are exclusive: showing one collapses the other
            // and moves the checked state to its button.
            fileCreatePanel.Visibility = Visibility.Visible;
            useHelpGrid.Visibility = Visibility.Collapsed;
            btnFileCreater.IsChecked = true;
            btnUserHelp.IsChecked = false;
        }

        private void btnUserHelp_Click(object sender, RoutedEventArgs e)
        {
            fileCreatePanel.Visibility = Visibility.Collapsed;
            useHelpGrid.Visibility = Visibility.Visible;
            btnFileCreater.IsChecked = false;
            btnUserHelp.IsChecked = true;
        }
        private void btnNewFile_Click(object sender, RoutedEventArgs e)
        {
            CreateTabWidthUI();
        }
        private void btnOpenFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileUI();
        }
        private void btnFileManageNative_Click(object sender, RoutedEventArgs e)
        {
            btnFileManageCloud.IsChecked = false;
            // The context menu script runs before the refresh, and the cloud toggle is unchecked
            // so only one source appears selected.
            FileManageExecuteScript("window.hideContextMenu");
            {
                FileManageExecuteScript("window.refreshManageLocalData");
            }
        }
        private void btnFileManageCloud_Click(object sender, RoutedEventArgs e)
        {
            btnFileManageNative.IsChecked = false;
            // Same order as the local toggle, but the cloud data is refreshed and the local toggle
            // is unchecked.
            FileManageExecuteScript("window.hideContextMenu");
            {
                FileManageExecuteScript("window.refreshManageCloudData");
            }
        }
        private void btnWorkSpaceFullScreen_Click(object sender, RoutedEventArgs e)
        {
            WorkStationPageSwitchFullScreen();
        }
        private void WorkStationPageSwitchFullScreen()
        {
            // Acts only while the workstation tab is active. A collapsed WindowHead means full
            // screen is on, so this call leaves it, and otherwise it enters it. The top border is
            // removed only while full screen.
            if (btnWorkStation.IsChecked)
            {
                if (WindowHead.Visibility == Visibility.Collapsed)
                {
                    tabMainContent.BorderThickness = new Thickness(0, 1, 0, 0);
                    WorkStationExitFullScreen();
                }
                else
                {
                    tabMainContent.BorderThickness = new Thickness(0, 0, 0, 0);
                    WorkStationEnterFullScreen();
                }
            }
        }
        /// <summary>
        /// 进入全屏操作
        /// </summary>
        private void WorkStationEnterFullScreen()
        {
            // The state and bounds are saved before anything changes so that leaving full screen
            // can restore them. The window is set to Normal so the explicit screen bounds below
            // take effect. The full screen bounds cover the whole screen, not just its working
            // area.
            if (WindowHead.Visibility == Visibility.Visible)
            {
                WindowHead.Visibility = Visibility.Collapsed;
                SvgFullScreen.Source = ImageConfig.WorkStationFullScreen;
                windowStatusBeforeFullScreen = new WindowStatus
                {
                    WindowState = (CusWindowState)WindowState,
                    Top = Top,
                    Left = Left,
                    Width = Width,
                    Height = Height
                };
                windowStatusNormalStatus.WindowState = CusWindowState.FullScreen;
                WindowState = WindowState.Normal;

                var screen = HelpTool.GetScreenFrom(this);
                Top = screen.Bounds.Top;
                Left = screen.Bounds.Left;
                Width = screen.Bounds.Width;
                Height = screen.Bounds.Height;
                ResizeMode = ResizeMode.NoResize;
            }
        }
        /// <summary>
        /// 退出全屏操作
        /// </summary>
        private void WorkStationExitFullScreen()
        {
            // Does nothing if full screen was never entered. A window that was maximized before is
            // maximized again, and otherwise its saved position and size are restored.
            if (windowStatusBeforeFullScreen != null)
            {
                WindowHead.Visibility = Visibility.Visible;
                SvgFullScreen.Source = ImageConfig.WorkStationNoFullScreen;
                ResizeMode = ResizeMode.CanResize;
                if (windowStatusBeforeFullScreen.WindowState == CusWindowState.Maximized)
                {
                    WindowState = WindowState.Maximized;
                }
                else
                {
                    Top = windowStatusBeforeFullScreen.Top;
                    Left = windowStatusBeforeFullScreen.Left;
                    Width = windowStatusBeforeFullScreen.Width;
                    Height = windowStatusBeforeFullScreen.Height;
                }
            }
        }
        /// <summary>
        /// 最近打开列表的视图切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void recentFileViewSelectorList_Click(object sender, RoutedEventArgs e)
        {
            // The preview and list buttons uncheck each other here. Their own click handlers
            // switch which list is visible.
            if (e.OriginalSource == btnRecentFilePreviewView)
            {
                btnRecentFileListView.IsChecked = false;
            }
            else if (e.OriginalSource == btnRecentFileListView)
            {
                btnRecentFilePreviewView.IsChecked = false;
            }
        }

        private void btnRecentFilePreviewView_Click(object sender, RoutedEventArgs e)
        {
            recentOpenFileItems.Visibility = Visibility.Visible;
            recentOpenFileList.Visibility = Visibility.Collapsed;
        }

        private void btnRecentFileListView_Click(object sender, RoutedEventArgs e)
        {
            recentOpenFileList.Visibility = Visibility.Visible;
            recentOpenFileItems.Visibility = Visibility.Collapsed;
        }

        private void btnFullScreen_Click(object sender, RoutedEventArgs e)
        {
            WorkStationPageSwitchFullScreen();
        }

        private void btnReload_Click(object sender, RoutedEventArgs e)
        {
            ShortCutKeyReloadWeb();
        }
        #endregion

        private void loadingMask_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press as handled keeps clicks from reaching the controls under the
            // loading mask while it is shown.
            e.Handled = true;
        }

        private void tabMainContent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void btnMessages_Click(object sender, RoutedEventArgs e)
        {

        }
        private void btnTemplateClose_Click(object sender, RoutedEventArgs e)
        {
            HideTemplateEditPanel();
        }

        private void MainUIWindow_StateChanged(object sender, EventArgs e)
        {
            // Every change of window state is written to the console and then passed to
            // ShowSaveAlertMsgs.
            Console.Write(WindowState);
            ShowSaveAlertMsgs();
        }

        /// <summary>
        /// 主窗口最小化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMini_Click(object sender, RoutedEventArgs e)
        {
            // Uses the system minimize command on the main window.
            SystemCommands.MinimizeWindow(this);
        }

        /// <summary>
        /// 主窗口还原
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnRestore_Click(object sender, RoutedEventArgs e)
        {
            // Restoring is delegated to ChangeWindowState.
            ChangeWindowState();
        }
    }
}
