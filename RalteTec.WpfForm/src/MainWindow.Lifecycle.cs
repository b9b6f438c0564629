/*
 * Builds and tears down the main editor window. The constructor loads the UI settings into
 * otherUIConfig, binds the tab commands and subscribes to login and permission events. The Loaded
 * handler then sets up the CefSharp runtime, the palette and data libraries, the tool windows
 * (which take otherUIConfig), the UI language and the background threads. OnContentRendered runs
 * after the first render: it builds the file manager and search, restores the last table and loads
 * the tabs. Closing is always cancelled at first, and the teardown runs only if CloseAllTab clears
 * the cancel flag. allDrawPalettes, keyed by palette id, is shared by the panel-visibility
 * handlers and the element tool.
 */
using CefSharp;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.DAL;
using RalteTec.Model;
using RalteTec.Model.FileMonitor;
using RalteTec.WpfForm.Config;
using RalteTec.WpfForm.Config.FixedConfigData;
using RalteTec.WpfForm.CoreDataLibImpl;
using RalteTec.WpfForm.CSharpControl;
using RalteTec.WpfForm.DBUpdate;
using RalteTec.WpfForm.Folder;
using RalteTec.WpfForm.FileMonitor;
using RalteTec.WpfForm.FileMonitor.Impl;
using RalteTec.WpfForm.KDData;
using RalteTec.WpfForm.KDMathHelper;
using RalteTec.WpfForm.Logic;
using TalleFen;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.OLE;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.Windows;
using RalteTec.WpfForm.WPFCanvasCore;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using Application = System.Windows.Application;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;
using DialogResult = System.Windows.Forms.DialogResult;
using Image = System.Windows.Controls.Image;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using Size = System.Windows.Size;
using MessageBox = System.Windows.MessageBox;
using System.ComponentModel.Design;
using System.Windows.Threading;


namespace RalteTec.WpfForm
{
    public partial class MainWindow: Window, ILifeSpanHandler
    {
        /// <summary>
        /// Marks every listed canvas and submenu item so that clicking it leaves its menu open, and
        /// sets StaysOpen on the right-click palette menu. A new item added to these menus keeps
        /// the default close-on-click behaviour unless a line is added here.
        /// </summary>
        private void StayOpen()
        {
            this.ContextMenuStripPalleteRight.StaysOpen = true;

            this.CanvasContextMenuItemTextEdit.StaysOpenOnClick = true;
            this.CanvasContextMenuItemCopy.StaysOpenOnClick = true;
            this.CanvasContextMenuItemPaste.StaysOpenOnClick = true;
            this.CanvasContextMenuItemCut.StaysOpenOnClick = true;
            this.CanvasContextMenuItemSelect.StaysOpenOnClick = true;
            this.CanvasContextMenuItemStructuralSearch.StaysOpenOnClick = true;
            this.CanvasContextMenuItemCopyAs.StaysOpenOnClick = true;
            this.CanvasContextMenuItemPasteSpecial.StaysOpenOnClick = true;
            this.CanvasContextMenuItemStructureToIUPACName.StaysOpenOnClick = true;
            this.CanvasContextMenuItemShowRS.StaysOpenOnClick = true;
            this.CanvasContextMenuItemFormat.StaysOpenOnClick = true;
            this.CanvasContextMenuItemAutoDistribution.StaysOpenOnClick = true;
            this.CanvasContextMenuItemMirrorFlip.StaysOpenOnClick = true;
            this.CanvasContextMenuItemAlignment.StaysOpenOnClick = true;
            this.CanvasContextMenuItemMerge.StaysOpenOnClick = true;
            this.CanvasContextMenuItemDrawingSettings.StaysOpenOnClick = true;
            this.CanvasContextMenuItemMolecule.StaysOpenOnClick = true;
            

            this.ToolStripMenuItemSelectAll.StaysOpenOnClick = true;
            this.ToolStripMenuItemSearchFile.StaysOpenOnClick = true;
            this.ToolStripMenuItemSearchCloudsFile.StaysOpenOnClick = true;
            this.ToolStripMenuItemCopySmiles.StaysOpenOnClick = true;
            this.ToolStripMenuItemCopyMOLV2000.StaysOpenOnClick = true;
            this.ToolStripMenuItemCopyMOLV3000.StaysOpenOnClick = true;
            this.ToolStripMenuItemCopyIUPACName.StaysOpenOnClick = true;
            this.ToolStripMenuItemCopyChemdraw.StaysOpenOnClick = true;
            this.ToolStripMenuItemPasteSmiles.StaysOpenOnClick = true;
            this.ToolStripMenuItemPasteMOLV2000.StaysOpenOnClick = true;
            this.ToolStripMenuItemPasteMOLV3000.StaysOpenOnClick = true;
            this.ToolStripMenuItemPasteIUPACName.StaysOpenOnClick = true;

            this.ToolStripMenuItemHorizontalMirror.StaysOpenOnClick = true;
            this.ToolStripMenuItemVerticalMirror.StaysOpenOnClick = true;

            this.ToolStripMenuItemAlignTop.StaysOpenOnClick = true;
            this.ToolStripMenuItemAlignBottom.StaysOpenOnClick = true;
            this.ToolStripMenuItemAlignLeftRightCenter.StaysOpenOnClick = true;
            this.ToolStripMenuItemAlignTopBottomMiddle.StaysOpenOnClick = true;
            this.ToolStripMenuItemAlignLeft.StaysOpenOnClick = true;
            this.ToolStripMenuItemAlignRight.StaysOpenOnClick = true;

            this.ToolStripMenuItemDrawingSettingsCustom.StaysOpenOnClick = true;
            this.ToolStripMenuItemDrawingSettingsSpecialStyle.StaysOpenOnClick = true;
            this.aCSDocument1996ToolStripMenuItem.StaysOpenOnClick = true;
            this.aralteTecdocument.StaysOpenOnClick = true;

            this.CanvasContextMenuItemTier.StaysOpenOnClick = true;
            this.ToolStripMenuItemZBottom.StaysOpenOnClick = true;
            this.ToolStripMenuItemZTop.StaysOpenOnClick = true;

            this.CanvasContextMenuItemGroupsAlignment.StaysOpenOnClick = true;
            this.CanvasContextMenuItemGroupsAlignment_Auto.StaysOpenOnClick = true;
            this.CanvasContextMenuItemGroupsAlignment_Horizontal.StaysOpenOnClick = true;
            this.SearchSmilesToChem.StaysOpenOnClick = true;

            this.CanvasContextMenuItemSupExpand.StaysOpenOnClick = true;
            this.CanvasContextMenuItemSupContract.StaysOpenOnClick = true;
        }

        public event EventHandler LanguageChangeHandler;
        /// <summary>
        /// This is a plain CLR wrapper over RightMinWidthProperty. Bindings, styles and animations
        /// write the dependency property directly and skip this setter, so logic that must react to
        /// changes belongs in the property's metadata callback.
        /// </summary>
        public double RightMinWidth
        {
            get { return (double)GetValue(RightMinWidthProperty); }
            set { SetValue(RightMinWidthProperty, value); }
        }

        #region Canvas相关初始化

        private List<TemplateContentModel> saveStack = new List<TemplateContentModel>();
        private KDTemplateTable templateTable = new KDTemplateTable();
        #endregion

        #region 网页打开的KDX文件地址


        /// <summary>
        /// Read once from UrlConfig when the window object is built, before the constructor body
        /// runs.
        /// </summary>
        private readonly string DefaultUrlForNewAddedTabs = UrlConfig.WorkStationUrl;
        private Dictionary<string, string> pKdxoPathDict = new Dictionary<string, string>();
        private Queue<OleQueueModel> oleQueues = new Queue<OleQueueModel>();
        /// <summary>
        /// Created unsignalled, so a WaitOne on it blocks until some code calls Set.
        /// </summary>
        private ManualResetEvent ma = new ManualResetEvent(false);

        #endregion

        #region 常用工具直线等工具快捷键和相应事件绑定

        private string prevSelectedBaseToolParam = "";
        private readonly HashSet<Key> shortCutKeysSet = new HashSet<Key>();


        /// <summary>
        /// Space is the only key in the long-press set at start.
        /// </summary>
        private readonly HashSet<Key> longPressKeySet = new HashSet<Key>()
        {
            Key.Space
        };

        /// <summary>
        /// Created unsignalled; each Set releases one waiter and the event resets itself.
        /// </summary>
        private readonly AutoResetEvent getCloudAllMarksModelAutoEvent = new AutoResetEvent(false);
        private readonly AllMarksDBImpl localMarkDbImpl = new AllMarksDBImpl();
        private readonly LocalWorkFolderDBImpl workFolderDbImpl = new LocalWorkFolderDBImpl();
        private readonly UiInfoImpl folderFileModel = new UiInfoImpl();
        private readonly LocalFileDBImpl localFileDbImpl = new LocalFileDBImpl();
        private readonly BackgroundWorker openChemFileWorker = new BackgroundWorker();
        /// <summary>
        /// Cancelled in the finally block of MainWindow_Closing, together with cancelTokenSource.
        /// </summary>
        private readonly CancellationTokenSource openFileCancellationTokenSource = new CancellationTokenSource();
        private readonly object openChemFileSyncLockObj = new object();
        private List<MqttAlertMsg> alertMsgs = new List<MqttAlertMsg>();
        #endregion

        #region Palette
        private readonly List<int> paletteSelectOrder = new List<int>();
        #endregion

        #region 窗口Tab激活和关闭处理

        /// <summary>
        /// Starts at -1, which is not a valid tab index.
        /// </summary>
        private int closingTabIndex = -1;

        private bool CmbScaleTextEnabled = true;

        #endregion
        #region 初始化窗口对象
        private readonly AtomWindow atomWindow = AtomWindow.GetInstance();
        #endregion
        #region 窗口状态初始化
        private List<KDTempSectionModel> CustomSections = new List<KDTempSectionModel>();
        private Dictionary<int, List<KDTemplateModel>> CustomTemplateDatas = new Dictionary<int, List<KDTemplateModel>>();
        private readonly Dictionary<String, PaletteWrapper> allDrawPalettes = new Dictionary<string, PaletteWrapper>(); 
        private readonly System.Threading.CancellationTokenSource cancelTokenSource = new System.Threading.CancellationTokenSource();
        /// <summary>
        /// Holds the window bounds taken when the window is maximized. The Normal branch of
        /// OnPropertyChanged writes them back.
        /// </summary>
        private WindowStatus windowStatusNormalStatus = new WindowStatus();

        private Dictionary<int, List<KDTemplateModel>> TemplateDatas = new Dictionary<int, List<KDTemplateModel>>(); //不同行的TP数据存储字典。
        private readonly LocalFileMangeImpl impl = new LocalFileMangeImpl();

        #endregion


        #region 打开窗口之后直接调用窗口的显示高亮
        private DateTime WindowEventExpireTime =  DateTime.Now;
        private Point paletteContextMenuPopupPoint = RulerDataConfig.EmptyPoint;

        private string currentToolName = "";
        private string currentToolParam = "";
        private Dictionary<string, string> struct2NameCache = new Dictionary<string, string>();
        private Dictionary<string, string> FindChirlityCache = new Dictionary<string, string>();
        public MainWindow()
        {
            // InitializeComponent must come first, because every named element used below
            // (btnCSNumber, popLoginUserInfo and others) is created by it.
            InitializeComponent();
            ConnectLayoutEvents();
            this.btnCSNumber.Visibility = Visibility.Hidden;
            // BrowserTabs is assigned before DataContext is set to the window, so XAML bindings
            // resolve against the window's own properties, including this collection.
            BrowserTabs = new ObservableCollection<BrowserTabViewModel>();
            this.DataContext = this;
            InitTagTitleConfigDictionary();
            // These are routed commands, so executing New or Close from any element inside the
            // window reaches these handlers, unless an inner binding handles them first.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.New, OpenNewTabHander));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, CloseTabHander));
            this.CommandBindings.Add(
                new CommandBinding(WorkStationTab.CloseAppCommand, CloseAppHander)); //点击关闭app菜单后，关闭app
            // otherUIConfig has to be loaded here. The Loaded handler passes it to the colour and
            // align tool windows and to InitOtherUIConfig, and the closing path writes it back.
            otherUIConfig = OtherUIConfigHelper.GetOtherUIConfigFromConfigFile();
            this.Loaded += MainWindow_Loaded;
            Closing += MainWindow_Closing;
            Activated += MainWindow_Activated;
            UserAccountMemoryHelper.LoingStatusChangeListener += LoingStatusChange;
            UserAccountMemoryHelper.UserDataChangeListener += UserDataChange;

            // LoingStatusChange is subscribed to both UserAccountMemoryHelper and
            // PermissionManager, so it can run from either source.
            PermissionManager.LoingStatusChangeListener += LoingStatusChange;
            // This is an assignment, not +=, so it replaces any handler PermissionManager held
            // before.
            PermissionManager.CreateTempWebTabHandler = CreatePremiumWebTab;
            
            popLoginUserInfo.LoginOutClick += Logout_Click;
            popVipLoginUserInfo.LoginOutClick += Logout_Click;
        }
        #endregion
    #region 初始化
    private void MainWindow_Loaded(object sender, RoutedEventArgs e)
    {
        // PreviewKeyDown tunnels from the window down to the focused element, so the global
        // shortcuts below see keys before any child control does.
        this.PreviewKeyDown += MainWindow_PreviewKeyDown;

        // CefSharp can be initialised only once per process, so the app's setup runs only when the
        // runtime is not already up.
        if (!Cef.IsInitialized)
        {
            RalteTec.WpfForm.App.InitCefSharpSetting();
        }

        InitScaleData();

        VarConfig.IsDebugMode = false;
        KDPaletteUtil.SetDebug(VarConfig.IsDebugMode);

        // The core matrix helper, the atom and group databases, the cache directory, the zoom
        // limits and the version are all given to the palette library before KDDataLibUtil is
        // configured and initialised.
        TalleFen.KDCoreUtil.InitCore(new KDMatrixUtil());
        KDPaletteUtil.SetAtomDBPath(PathConfig.AppDataAtomDBPath45, "GAtom");
        KDPaletteUtil.AddSupDBPath(PathConfig.AppDataRalteTecSUPDBPath, "GSGroupModel");
        KDPaletteUtil.SetCacheDirPath(PathConfig.GetTempMediaPath());
        KDPaletteUtil.SetScaleConfigure(PaletteScaleDataConfig.MaxScaleValue, PaletteScaleDataConfig.MinScaleValue, PaletteScaleDataConfig.ScaleStep);

        // The same version string goes to the palette library and to the data library's cache
        // under TempDataPath/PaletteCache.
        var version = VersionHelper.GetPublishVerionString();
        KDPaletteUtil.SetAppVersion(version);
        //Setting Path
        KDDataLibUtil.InitConfig(Path.Combine(PathConfig.TempDataPath, "PaletteCache"),
            version);

        KDDataLibUtil.InitializeData();

        InitPaletteImageGenericWorker();
        InitRaltetecBaseTools();
        LoadPeriodicTable();

        // Each tool window gets this window as a constructor argument. The visibility handlers
        // mirror each window's shown or hidden state into the main window's menu and status
        // fields.
        updateWindow = new UpdateWindow(this);

        chemAttrWindow = new ChemAttrWindow(this);
        chemAttrWindow.IsVisibleChanged += ChemAttrWindow_IsVisibleChanged;

        colorTWindow = new ColorToolWindow(this, otherUIConfig);
        colorTWindow.IsVisibleChanged += ColorTWindow_IsVisibleChanged;

        alignTWindow = new AlignToolWindow(this, otherUIConfig);
        alignTWindow.IsVisibleChanged += AlignTWindow_IsVisibleChanged;

        // The menu headers set in code (tab, canvas and abbreviation menus) take the saved UI
        // language; it runs after the tool windows exist, as ChangeLanguage updates them too.
        InitUILanguage(LanguageConfigHelper.GetUILanguage());

        StartShowQueueMessageThread();

        FolderAndFileLogic.SetInvalidItems();
        SetOpenRecentFileList();

        InitSupToolData();
        FileSystem.StartQueueThread_List();

        StartWatchFolder();
        OLEUtil.CreateTempRalteTecPath();

        GetPrevOneKeyBackupDatetime();

        InitAtomEventBindSync();

        InitCollectAtomSync();

        SetMainWindowParameters();
        // Code that reads Application.Current.MainWindow from here on gets this window.
        System.Windows.Application.Current.MainWindow = this;

        // When the app was started to open a file, the empty-state open-file grid is skipped and
        // the palette grid is shown directly.
        if (RalteTec.WpfForm.App.StartDataModel.DataType == (int)StartDataType.OpenFile)
        {
            gridStructOpenFile.Visibility = Visibility.Collapsed;
            gridPalette.Visibility = Visibility.Visible;
        }

        // Lets WM_COPYDATA from lower-integrity processes pass the Windows message filter for this
        // window. The handle from WindowInteropHelper is available here because the window is
        // already loaded.
        ChangeWindowMessageFilterEx(new WindowInteropHelper(this).Handle, WM_COPYDATA, (int)ChangeFilterAction.MSGFLT_ALLOW, IntPtr.Zero);


        InitDrawSetting();
        InitOtherUIConfig(otherUIConfig);


        CheckVersionIsNotAvailable();

        VarConfig.IsShowDebugButton = false;

        VersionConfig.VersionType = VersionCode.Full;
        LanguageConfigHelper.GetLanguageShortCodeByLanguageEnumValue(LanguageConfigHelper.GetInstallLanguage());

        Icon = new BitmapImage(
            new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images/RaltetecImages/AppLogo.png"),
                UriKind.Absolute));


        HelpTool.UploadErrorLog();
        InitClipBoardViewer();
        if (Config.VarConfig.IsShowDebugButton)
        {
            debugConf = new DebugBuildConfig();
            debugConf.ReadFromFile();
        }

        GlobalRoamingTableUpdate.TranslateDataFromSourceToDestination();
        initMessageTab();
        InitRalteTecPaletteRightMenu();
        // Forces a collection once the many start-up allocations above are done.
        GC.Collect();
    }


    /// <summary>
    /// The thumbnail pass runs on its own STA thread, since WPF objects created on a thread need
    /// STA. IsBackground means the thread does not keep the process alive at shutdown.
    /// </summary>
    private void InitPaletteImageGenericWorker()
    {
        newWindowThread = new Thread(RecentOpenFileListThumbnailWorker_DoWork);
        newWindowThread.SetApartmentState(ApartmentState.STA);
        newWindowThread.IsBackground = true;
        newWindowThread.Start();
    }

    private void RecentOpenFileListThumbnailWorker_DoWork()
    {
        // Asks for at most RecentOpenFileListMaxFileCount_Thumbnail recent entries. A null result
        // skips both the thumbnail loop and the grid refresh.
        List<OpenRecentFileModel> models =
            RecentOpenedFileHelper.GetAllOpenRecent(FileManageLimitDataConfig.RecentOpenFileListMaxFileCount_Thumbnail);
        if (models != null)
        {
            foreach (OpenRecentFileModel data in models)
            {
                UpdateRecentFileListDataThumbnail(data.FilePath);
                // Waits for pending finalizers after each file before moving on to the next one.
                GC.WaitForPendingFinalizers();
            }

            // This runs off the UI thread, so the grid refresh is marshalled through the
            // Dispatcher. Invoke blocks this thread until the refresh finishes.
            this.Dispatcher.Invoke(() => { SetRecentFileGridList(); });
        }
    }

    private void RecentOpenFileListThumbnailWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // The list is refreshed only when the work was neither cancelled nor failed.
        if (!e.Cancelled && e.Error == null)
        {
            SetRecentFileGridList();
        }
            
    }

    #endregion

    #region 窗口上面的比例工具栏事件

    private void InitScaleData()
    {
        foreach (int num in PaletteScaleDataConfig.PaletteScaleSource)
        {
            // Each source value becomes an item with a percent sign, for example 100 becomes
            // "100%".
            cmbScale.Items.Add(new ComboBoxItem() {Content = num + "%"});
        }

        // Selects the fifth entry of PaletteScaleSource as the starting zoom, whatever value that
        // entry holds.
        cmbScale.SelectedIndex = 4;
    }

    private void MainWindow_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs key)
    {
        // When OnMainWindowGlobalKeyDown returns true, the key is marked handled and does not
        // reach the focused control.
        key.Handled = OnMainWindowGlobalKeyDown();
    }

    #endregion
    #region 初始化-其他UI的显示

    private void InitOtherUIConfig(OtherUIConfigModel otherUIConfig)
    {
        ChangeOtherUIStatus(otherUIConfig);
    }

    #endregion

    #region 初始化周期表

    private void LoadPeriodicTable()
    {
        // The new database is published as the shared KDPeriodicTable.Instance, so other code
        // reads it through that static property.
        periodicTableDb = new KDPeriodicTableDB();
        KDPeriodicTable.Instance = periodicTableDb;
    }

    #endregion
        #region 语言对UI的影响
        private void InitUILanguage(string language)
        {
            // The setting holds the enum's number as text, for example "1" gives (LanguageCode)1.
            // Text that is not a number makes int.Parse throw. A number with no matching name is
            // still cast, because enum casts do not check the value.
            if (!string.IsNullOrEmpty(language)) //如果配置文件的该设置不为空。
            {
                var languageInt = int.Parse(language);
                ChangeLanguage((LanguageCode)languageInt);
            }
            else
            {
                // An empty or missing setting falls back to CN.
                ChangeLanguage(LanguageCode.CN);
            }
        }
        #endregion
        #region 工具栏自动收缩弹出显示
        private void StructAndCloudPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Showing or hiding this panel changes the space left for the canvas, so every
            // palette's real bounds are reset to (0, 0, canvas width, canvas height) under its id,
            // and the gridlines are redrawn.
            foreach (var item in allDrawPalettes)
            {
                KDPaletteUtil.SetCanvasRealBounds(new KDRectangle(0, 0, GetCanvasWidth(), GetCanvasHeight()), item.Key);
            }
            SetAllPaletteGridline();
            if ((bool) e.NewValue == false)
            {
                // When the panel hides, the window is invalidated so the freed area is repainted
                // at once.
                InvalidateVisual();
            }
        }

        /// <summary>
        /// Does the same as StructAndCloudPanel_IsVisibleChanged for the template edit pane.
        /// </summary>
        private void TemplateRightEditPane_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            foreach (var item in allDrawPalettes)
            {
                KDPaletteUtil.SetCanvasRealBounds(new KDRectangle(0, 0, GetCanvasWidth(), GetCanvasHeight()), item.Key);
            }
            SetAllPaletteGridline();
            if ((bool) e.NewValue == false)
            {
                InvalidateVisual();
            }
        }

        /// <summary>
        /// Does the same bounds and gridline refresh for the group edit pane.
        /// </summary>
        private void SupRightEditPane_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            foreach (var item in allDrawPalettes)
            {
                KDPaletteUtil.SetCanvasRealBounds(new KDRectangle(0, 0, GetCanvasWidth(), GetCanvasHeight()), item.Key);
            }
            SetAllPaletteGridline();
            if ((bool) e.NewValue == false)
            {
                InvalidateVisual();
            }
        }

        private void AlignTWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The button state always follows the window. The remembered AlignWindowVisibleStatus
            // changes only while btnStructureEdit is checked, so it records the state from
            // structure-edit mode only.
            if ((bool) e.NewValue)
            {
                SetAlignWindowStatus(true);
                if (btnStructureEdit.IsChecked == true)
                {
                    this.AlignWindowVisibleStatus = true;
                }
            }
            else
            {
                SetAlignWindowStatus(false);
                if (btnStructureEdit.IsChecked == true)
                {
                    this.AlignWindowVisibleStatus = false;
                }
            }
        }

        private void ColorTWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Follows the same pattern as the align window: SetColorWindowStatus always runs, and
            // ColorWindowVisibleStatus is updated only in structure-edit mode.
            if ((bool) e.NewValue)
            {
                SetColorWindowStatus(true);
                if (btnStructureEdit.IsChecked == true)
                {
                    this.ColorWindowVisibleStatus = true;
                }
            }
            else
            {
                SetColorWindowStatus(false);
                if (btnStructureEdit.IsChecked == true)
                {
                    this.ColorWindowVisibleStatus = false;
                }
            }
        }

        private void ChemAttrWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The chemical-property menu check mirrors the window. ChemPropertyWindowVisibleStatus
            // is kept only while structure edit is on.
            if ((bool) e.NewValue)
            {
                this.mViewChemicalProperty.IsChecked = true;
                if (btnStructureEdit.IsChecked == true)
                {
                    this.ChemPropertyWindowVisibleStatus = true;
                }
            }
            else
            {
                this.mViewChemicalProperty.IsChecked = false;
                if (btnStructureEdit.IsChecked == true)
                {
                    this.ChemPropertyWindowVisibleStatus = false;
                }
            }
        }

        #endregion
        #region 窗口基本属性设置

        private void SetMainWindowParameters()
        {
            // WorkingArea is in device pixels. Dividing by the scale from GetDpiScale gives WPF
            // device-independent units.
            Screen screen = HelpTool.GetScreenFrom(this);
            var area = screen.WorkingArea;
            var wWidth = area.Width;
            var wHeight = area.Height;
            var (dpiX, dpiY) = HelpTool.GetDpiScale(this);
            var widthscale = 0.85;
            var width = wWidth / dpiX;
            var height = wHeight / dpiY;
            var x1 = area.X / dpiX;
            var y1 = area.Y/ dpiY;
            // The window takes 85% of the working area and is centred in it. With a 1920x1040 area
            // at (0,0) and a scale of 1.25, the area is 1536x832, the window is 1305.6x707.2, Left
            // is 115.2 and Top is 62.4.
            Width = width * widthscale;
            Height = height * widthscale;
            this.Top = (height - Height) / 2 + y1;
            this.Left = (width - Width) / 2 + x1;
        }

        #endregion
        #region 自动登录
        private void MainWindow_Activated(object sender, EventArgs e)
        {
            // This check runs on every activation while online and logged out, and each time it
            // starts a new permission-config request thread.
            if (HelpTool.IsConnected && UserAccountMemoryHelper.IsLogin() == false)
            {
                var thread = new KDThread(PermissionManager.RequestPermissionConfig, "RequestPermissionConfig");
                thread.Start();
            }

            // Visible modal owned windows are brought back to the front, so activating the main
            // window does not hide an open dialog behind it.
            foreach (Window childWindow in OwnedWindows)
            {
                if (childWindow.IsVisible && childWindow.IsModal())
                {
                    childWindow.Activate();
                    childWindow.BringIntoView();
                }
            }
        }

        #endregion

        #region 消除关闭窗口的无响应

        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true; //Cancel it for having to close all the tabs gracefully.
            // CloseAllTab receives the same event args and is the only place that can clear
            // Cancel. If Cancel stays true, the window stays open and nothing below runs.
            CloseAllTab(e);

            //如果所有的tab都已经被关闭了，说明没有未保存的文件, 可以直接调用Application.Current.Shutdown(0);来关闭，否则不需要
            if (!e.Cancel)
            {
                try
                {
                    RemoveHook();
                    OLEUtil.CloseAll();
                }
                catch (Exception ex)
                {
                    KDLogger.Error("MainWindow", "Close", ex);
                }
                finally
                {
                    cancelTokenSource.Cancel();
                    openFileCancellationTokenSource.Cancel();
                    OtherUIConfigHelper.WriteOtherUIConfigFromConfigFile(otherUIConfig);
                    Application.Current.Shutdown();
                }
            }
        }
        #endregion
        #region Folder
        private void StartWatchFolder()
        {
            // The Folder instance exists only inside this thread's lambda. StartFolder runs on
            // that thread, not on the UI thread.
            KDThread kdThread = new KDThread(() =>
            {
                var FM = new Folder.Folder();
                FM.StartFolder();
            });
            kdThread.Start();
        }
        #endregion
        #region 窗口状态监听变化
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Only WindowState changes are handled. When the window is minimized, neither branch
            // runs, but the two context menus are still hidden.
            if (e.Property.Name == "WindowState")
            {
                if (this.WindowState == WindowState.Maximized)
                {
                    // The maximized caption is fixed at 50. The Normal branch reads MenuHeight
                    // from the resources instead.
                    this.windowStyle.CaptionHeight = 50;
                    // A snapshot marked FullScreen is not overwritten, so maximizing after full
                    // screen keeps the bounds saved earlier.
                    if (this.windowStatusNormalStatus.WindowState != CusWindowState.FullScreen)
                    {
                        this.windowStatusNormalStatus = new WindowStatus
                        {
                            WindowState = CusWindowState.Normal,
                            Top = this.Top,
                            Left = this.Left,
                            Width = this.Width,
                            Height = this.Height
                        };
                    }

                    // The second argument starts with '/', so Path.Combine returns it unchanged
                    // and the Uri is the relative path /Images/TopToolBar/restore.svg.
                    this.imgBtnRestore.Source = new Uri(
                        Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                            "/Images/TopToolBar/restore.svg"),
                        UriKind.Relative);
                }
                else if (this.WindowState == WindowState.Normal)
                {
                    this.windowStyle.CaptionHeight = Convert.ToDouble(this.Resources["MenuHeight"]);
                    // A zero width or height means no usable snapshot was saved, so the current
                    // bounds are kept.
                    if (this.windowStatusNormalStatus.Width != 0 && this.windowStatusNormalStatus.Height != 0)
                    {
                        this.Top = this.windowStatusNormalStatus.Top;
                        this.Left = this.windowStatusNormalStatus.Left;
                        this.Width = this.windowStatusNormalStatus.Width;
                        this.Height = this.windowStatusNormalStatus.Height;
                    }

                    this.imgBtnRestore.Source = new Uri(
                        Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                            "/Images/TopToolBar/max.svg"),
                        UriKind.Relative);
                }

                HideFileManagerContextMenu();
                HideFileSearchContextMenu();
            }
        }
        #endregion

        #region 窗口初始化完成动作
        protected override void OnContentRendered(EventArgs e)
        {
            // This runs after the Loaded handler, once the first frame is drawn. The file manager,
            // search, the last table and the tabs are set up only after the window is visible.
            base.OnContentRendered(e);
            InitCloudFileManage();
            InitFileSearch();
            this.gridMain.Margin = new Thickness(0, 0, 0, 0);
            this.windowStyle.CaptionHeight = Convert.ToDouble(this.Resources["MenuHeight"]);

            CheckInValidWorkFolderAndAlert();

            this.DManager.Visibility = Visibility.Visible;

            ShowAlignPanelPopupAtSpecPosition();
            UserAccountMemoryHelper.CheckLoginStatus();
            SetMenuTemplateRootList();

            // Reopens the table named in the saved UI settings.
            ShowTable(otherUIConfig.lastTableName);

            // Runs last, after the table and the template menu are ready.
            LoadOrCreateTab();
        }

        #region 对齐按钮窗口显示
        private void ShowAlignPanelPopupAtSpecPosition()
        {
            // MenuDropAlignment is true when the system aligns menus to the right. The popup then
            // shifts right by half its width minus 17, otherwise left by the same amount: a
            // 200-wide panel gets 83 or -83.
            if (SystemParameters.MenuDropAlignment)
            {
                alignPanel.HorizontalOffset = alignPanel.Width / 2 - 17;
            }
            else
            {
                alignPanel.HorizontalOffset = 0 - alignPanel.Width / 2 + 17;
            }

            alignPanel.VerticalOffset = 4;
        }
        #endregion
        #region 检查文件夹的状态

        /// <summary>
        /// 每次启动检查文件夹是否有效，无效提示用户重置到有效位置
        /// </summary>
        private async void CheckInValidWorkFolderAndAlert()
        {
            // The work-folder records are read on a thread-pool thread. At the first folder with
            // IsValid equal to 0, the manager window is opened on the UI thread and the loop
            // stops, so several invalid folders raise only one prompt.
            await Task.Run(() =>
            {
                LocalWorkFolderDBImpl locFoldImpl = new LocalWorkFolderDBImpl();
                foreach (var folderModel in locFoldImpl.GetAllWorkSpace())
                {
                    if (folderModel.IsValid == 0)
                    {
                        this.Dispatcher.Invoke(() => { ShowWorkFolderManageWindow(); });
                        break;
                    }
                }
            });

            return;
        }
        #endregion

        #region 搜索机制

        private void TxtSearch_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            txtSearch.Text = DateTime.Now.ToString();
        }

        private void BtnNewLocalWorkFolder_Click(object sender, RoutedEventArgs e)
        {
            // Both work-folder buttons open the same manager window.
            ShowWorkFolderManageWindow();
        }

        private void TxtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtSearch.Text = DateTime.Now.ToString();
        }

        private void BtnAddNewWorkFolder_Click(object sender, RoutedEventArgs e)
        {
            ShowWorkFolderManageWindow();
        }
        #endregion
        #endregion

        #region 左侧左键长按菜单
        /// <summary>
        /// The element tool's parameter is "1" or "0", depending on whether the current palette
        /// lets elements be selected while the rectangle tool is active. This requires that
        /// RalteTecPalette.Instance.Pid is a key in allDrawPalettes, or the lookup throws.
        /// </summary>
        private void LeftChemStructure_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The cast throws if the handler is attached to anything other than a GElementButton.
            var btn = (GElementButton)sender;
            btn.IsChecked = true;
            ChoseElement(btn, allDrawPalettes[RalteTecPalette.Instance.Pid].ElementCanBeSelectedWhenCheckRectTool ? "1" : "0");
            // Buttons without a RelatedPop only select the element. For the others, the popup is
            // kept in longPressPopup and opened.
            if (btn.RelatedPop != null)
            {
                longPressPopup = btn.RelatedPop;
                longPressPopup.IsOpen = true;
            }

        }

        private void LeftChemStructure_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var btn = (GElementButton) sender;
            // Releasing the right mouse button reopens the button's popup. Releasing the left
            // button leaves it as MouseDown set it.
            if (btn.RelatedPop != null && e.ChangedButton == MouseButton.Right)
            {
                btn.RelatedPop.IsOpen = true;
            }
        }
        #endregion
    }
}
