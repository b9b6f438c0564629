using RalteTec.Config;
using RalteTec.Common;
using RalteTec.WpfForm.CSharpControl;
using RalteTec.DAL;
using RalteTec.DAL.Wps.Enum;
using RalteTec.WpfForm.AnimationManager;
using RalteTec.WpfForm.CSharpControl.ARChemDrawEntity;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.KDApplication;
using RalteTec.WpfForm.KDCloud;
using RalteTec.WpfForm.KDData;
using RalteTec.WpfForm.KDExtensions.Enum;
using RalteTec.WpfForm.KDModel;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Logic.ActionLog;
using RalteTec.WpfForm.Logic.QueueMessage;
using RalteTec.WpfForm.Logic.Updater;
using RalteTec.WpfForm.Logic.UserLogManager;
using RalteTec.WpfForm.Manager;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.Tools;
using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.Windows;
using RalteTec.WpfForm.Windows.Account;
using RalteTec.WpfForm.Windows.Resources;
using RalteTec.WpfForm.WinForms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;
using VerticalAlignment = System.Windows.VerticalAlignment;
using Visibility = System.Windows.Visibility;
using Microsoft.Win32;
using Size = System.Drawing.Size;
using System.Graphics.Common.Enums;
using CefSharp;
using CefSharp.Wpf;
using SdCloud.Entity;
using RalteTec.WpfForm.KDUIWind;
using RalteTec.WpfForm.Model.Cloud.Common;
using DataFormats = System.Windows.DataFormats;
using RalteTec.WpfForm.Windows.Handbook;
using TreeView = System.Windows.Controls.TreeView;
using TreeViewItem = System.Windows.Controls.TreeViewItem;
using Control = System.Windows.Controls.Control;
using RalteTec.WpfForm.Logic.PcPayment;
using Point = System.Windows.Point;
using MenuItem = System.Windows.Controls.MenuItem;
using Menu = System.Windows.Controls.Menu;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using Label = System.Windows.Controls.Label;
using ProgressBar = System.Windows.Controls.ProgressBar;
using ToolBar = System.Windows.Controls.ToolBar;
using Image = System.Windows.Controls.Image;
using SharpVectors.Converters;
using AvalonDock;
using AvalonDock.Layout;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, ILifeSpanHandler
    {
        /// <summary>
        /// Null until a template is chosen; code that reads it must allow for that.
        /// </summary>
        private KDTemplateModel CurrentTemplateModel;
        /// <summary>
        /// These visibility flags start as false; each one records whether its tool window is
        /// shown, kept apart from the window object itself.
        /// </summary>
        public bool ChemPropertyWindowVisibleStatus;

        public bool AtomWindowVisibleStatus;

        public bool ThreeDWindowVisibleStatus;

        public bool ColorWindowVisibleStatus;

        public bool AlignWindowVisibleStatus;

        /// <summary>
        /// Tracks whether a save is in progress, so a second save can tell that one is already
        /// running.
        /// </summary>
        private bool isSaveing;
        private string TemplateFormateValue;

        private bool MsgControlLoaded;
        protected List<UserGroupModel> CompanyList;
        private bool ShowManagePop;

        /// <summary>
        /// Tab widths are WPF device-independent units, and a tab's width stays within
        /// TabMinWidth..TabMaxWidth, that is 80..220.
        /// </summary>
        private const double TabMaxWidth = 220;     // 标签最大宽度
        private const double TabMinWidth = 80;      // 标签最小宽度

        private System.Threading.Thread oleThread = null;

        #region extended window
        /// <summary>
        /// Child tool windows are held here so each one can be reused or brought forward instead of
        /// opened again; any of them may be null before first use.
        /// </summary>
        UserAccountWindow loginWindow;

        UpdateWindow updateWindow;

        ChemAttrWindow chemAttrWindow;

        ColorToolWindow colorTWindow;

        AlignToolWindow alignTWindow;

        StructImageWindow StructImageWindow;

        AnimotionWindow recognizingProgressWindow;


        #region
        private string prevSelectedBaseTool;
        private bool TextCanKeyHandle = false;

        /// <summary>
        /// Static, so every MainWindow instance shares the one value.
        /// </summary>
        public static MessageQueueItem RecentMessageItem;
        /// <summary>
        /// 消息任务队列处理线程
        /// </summary>
        public KDThread queueThread;

        private RalteTec3D.RalteTec3DMainWindow ralteTec3DMainWindow;

        MessageWindow loadMsgToast;

        List<CloudAllMarksModel> allMyMarks;

        public RalteTecWebBrowser fileManageBrowser;

        public FileSearchBrowser fileSearchBrowser;

        /// <summary>
        /// False until the file manager browser has finished loading.
        /// </summary>
        public bool fileManagerLoaded = false;

        /// <summary>
        /// Set while a backup runs, so other work can check it and not start over it.
        /// </summary>
        public bool IsBackupInProgress = false;

        KDCSUPGroupTableDB CSUPGroupTableDB;

        KDSUPGroupModel EditSupModel;

        LoadingWindow loadingWindow;

        private Thread newWindowThread;//new窗口操作（从画布）

        #endregion

        #endregion

        #region

        /// <summary>
        /// With CharSet.Unicode, the class and window names are passed as UTF-16 and bind to the
        /// wide-character entry point. Win32 returns IntPtr.Zero when no window matches, so check
        /// the result before sending to it.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// This overload passes StartDataStruct by reference, so the struct is marshalled as a
        /// pointer in lParam. It shares the name SendMessage with the IntPtr overload below, and
        /// the type of the last argument decides which one a call binds to.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(
        IntPtr hWnd,        // handle to destination window 
        int Msg,            // message
        int wParam,         // first message parameter
        ref StartDataStruct lParam // second message parameter
        );

        private Point _point;
        public bool refreshMessage = false;

        #endregion

        private KDPeriodicTableDB periodicTableDb;

        /// <summary>
        /// Adds a message to the window's UIPI message filter, or removes one, so messages from
        /// other processes can reach this window. The action value follows the Win32 definition,
        /// and the last argument is the optional change-filter struct, passed here as IntPtr.
        /// </summary>
        [DllImport("user32")]
        public static extern bool ChangeWindowMessageFilterEx(IntPtr hWnd, UInt32 msg, int action, IntPtr unused);

        /// <summary>
        /// Registers a window in the Win32 clipboard viewer chain. The return value is the handle
        /// of the next viewer, which has to be kept so clipboard notifications and chain changes
        /// can be passed along to it.
        /// </summary>
        [DllImport("user32")]
        protected static extern int SetClipboardViewer(int hWndNewViewer);

        /// <summary>
        /// General-purpose SendMessage with pointer-sized wParam and lParam, for messages whose
        /// parameters are handles or pointers. CharSet.Auto picks the wide entry point on Unicode
        /// Windows.
        /// </summary>
        [DllImport("user32", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam,
        IntPtr lParam);

        /// <summary>
        /// Next window in the clipboard viewer chain, as returned by SetClipboardViewer.
        /// IntPtr.Zero means no further viewer is known, so there is nothing to forward to.
        /// </summary>
        private IntPtr nextClipboardViewer = IntPtr.Zero;
        /// <summary>
        /// The hook delegate is kept in a field because HwndSource.RemoveHook only removes a hook
        /// when given the same delegate instance that was added.
        /// </summary>
        private HwndSourceHook hwndSourceHook = null;

        /// <summary>
        /// Whether a file is currently open in the structure editor; starts as false.
        /// </summary>
        bool isFileOpened = false;
        /// <summary>
        /// Current index of tab that to be removed.
        /// </summary>
        int tabIndex = 0;
        /// <summary>
        /// Flag indicates whether the tab removing has been canceled.
        /// </summary>
        bool TabCloseCanceled = false;

        private System.Windows.Threading.DispatcherTimer _pressDispatcherTimer;//提示信息显示时间
        #region 主菜单
        /// <summary>
        /// True while the zoom scale box has keyboard focus, so key handling can treat typed input
        /// as a scale value.
        /// </summary>
        private bool scaleFocused;
        private UserControls.TemplateEditList currentListView;
        private KDTempSectionModel currentSectionModel;

        private object currentSelectedButton = null;

        //其他配置
        private readonly OtherUIConfigModel otherUIConfig;

        //最上级窗口状态记录
        WindowStatus windowStatusBeforeFullScreen;

        //记录开发者配置
        private Config.DebugBuildConfig debugConf;

        System.Windows.Controls.Primitives.Popup longPressPopup;

        #endregion

        #region  化工增强

        /// <summary>
        /// Set while a request is outstanding, so a repeated trigger can be ignored until it
        /// finishes.
        /// </summary>
        private bool isRequesting = false;

        private bool isFindChirlitying = false;

        List<KDTempSectionModel> TemplateSections;


        #endregion

        #region 模板窗口
        /// <summary>
        /// Canvas context menu separators and items are built in code rather than in XAML, so these
        /// fields are the only references used to show, hide or enable them.
        /// </summary>
        private Separator canvasContextSeparatorMain0;
        private Separator canvasContextSeparatorMain1;
        private Separator canvasContextSeparatorMain2;
        private Separator canvasContextSeparatorMainCopyAsAbove;
        private Separator canvasContextSeparatorMainStructureToIUPACNameAbove;
        private Separator canvasContextSeparatorMainRsAbove;
        private Separator canvasContextSeparatorMainFormatAbove;
        private Separator canvasContextSeparatorMainTierAbove;
        private Separator canvasContextSeparatorGroupsAlignmentAbove;
        private Separator canvasContextSeparatorMainMergeAbove;
        private Separator canvasContextSeparatorMainDrawingSettingsAbove;
        private Separator canvasContextSeparatorAlignmentSub1;
        private MenuItem CanvasContextMenuItemTextEdit;
        private MenuItem CanvasContextMenuItemCopy;
        private MenuItem CanvasContextMenuItemPaste;
        private MenuItem CanvasContextMenuItemCut;
        private MenuItem CanvasContextMenuItemSelect;
        private MenuItem CanvasContextMenuItemStructuralSearch;
        private MenuItem CanvasContextMenuItemCopyAs;
        private MenuItem CanvasContextMenuItemPasteSpecial;
        private MenuItem CanvasContextMenuItemStructureToIUPACName;
        private MenuItem CanvasContextMenuItemShowRS;
        private MenuItem CanvasContextMenuItemCloseRS;
        private MenuItem CanvasContextMenuItemFormat;
        private MenuItem CanvasContextMenuItemAutoDistribution;
        private MenuItem CanvasContextMenuItemMirrorFlip;
        private MenuItem CanvasContextMenuItemAlignment;
        private MenuItem CanvasContextMenuItemMerge;
        private MenuItem CanvasContextMenuItemDrawingSettings;
        private MenuItem CanvasContextMenuItemMolecule;
        private MenuItem ToolStripMenuItemSelectAll;
        private MenuItem ToolStripMenuItemSearchFile;
        private MenuItem ToolStripMenuItemSearchCloudsFile;
        private MenuItem ToolStripMenuItemCopySmiles;
        private MenuItem ToolStripMenuItemCopyMOLV2000;
        private MenuItem ToolStripMenuItemCopyMOLV3000;
        private MenuItem ToolStripMenuItemCopyIUPACName;
        private MenuItem ToolStripMenuItemCopyChemdraw;
        private MenuItem ToolStripMenuItemPasteSmiles;
        private MenuItem ToolStripMenuItemPasteMOLV2000;
        private MenuItem ToolStripMenuItemPasteMOLV3000;
        private MenuItem ToolStripMenuItemPasteIUPACName;
        private MenuItem ToolStripMenuItemHorizontalMirror;
        private MenuItem ToolStripMenuItemVerticalMirror;
        private MenuItem ToolStripMenuItemAlignTop;
        private MenuItem ToolStripMenuItemAlignBottom;
        private MenuItem ToolStripMenuItemAlignLeftRightCenter;
        private MenuItem ToolStripMenuItemAlignTopBottomMiddle;
        private MenuItem ToolStripMenuItemAlignLeft;
        private MenuItem ToolStripMenuItemAlignRight;
        private MenuItem ToolStripMenuItemDrawingSettingsCustom;
        private MenuItem ToolStripMenuItemDrawingSettingsSpecialStyle;
        private MenuItem aCSDocument1996ToolStripMenuItem;
        private MenuItem aralteTecdocument;
        private MenuItem CanvasContextMenuItemTier;
        private MenuItem ToolStripMenuItemZBottom;
        private MenuItem ToolStripMenuItemZTop;
        private MenuItem CanvasContextMenuItemGroupsAlignment;
        private MenuItem CanvasContextMenuItemGroupsAlignment_Auto;
        private MenuItem CanvasContextMenuItemGroupsAlignment_Horizontal;
        private MenuItem SearchSmilesToChem;
        private MenuItem CanvasContextMenuItemSupExpand;
        private MenuItem CanvasContextMenuItemSupContract;
        /// <summary>
        /// Lower bound on the width of the right-hand column, in device-independent units.
        /// </summary>
        private const double rightMinWidth = 520;
        private AccountPurchaseWindow purchaseWindow;
        #endregion

        /// <summary>
        /// Elements named in MainWindow.xaml. They are assigned when InitializeComponent connects
        /// the XAML and are null before that call.
        /// </summary>
        internal MainWindow MainUIWindow;
        internal System.Windows.Shell.WindowChrome windowStyle;
        internal DockPanel WindowHead;
        internal Grid dpLoginStatus;
        internal GNormalButton btnLogin;
        internal GNormalButton btnLogined;
        internal Image imgUserHead;
        internal TextBlock mLoginUserName;
        internal UserAccountInfoVipPopup popVipLoginUserInfo;
        internal UserAccountInfoPopup popLoginUserInfo;
        internal StackPanel MainTabContainer;
        internal MainTabItemButton btnStructureEdit;
        internal MainTabItemButton btnWorkStation;
        internal MainTabItemButton btnFileManager;
        internal MainTabItemButton btnMessages;
        internal Border MsgPaoPao;
        internal GNormalButton btnMini;
        internal SvgViewbox imgBtnMini;
        internal GNormalButton btnRestore;
        internal SvgViewbox imgBtnRestore;
        internal GNormalButton btnClose;
        internal SvgViewbox imgBtnClose;
        internal Grid gridMain;
        internal NonReloadingTabControl tabMainContent;
        internal TabItem tabMainPalette;
        internal Grid StructTabMainGrid;
        internal Grid gridPalette;
        internal Border topToolBarPanel;
        internal DockPanel toolBarButtonList;
        internal Menu mMainMenu;
        internal MenuItem mRootMenu;
        internal MenuItem mFileItem;
        internal MenuItem mNewFile;
        internal MenuItem mMenuOpenFile;
        internal MenuItem mRecentOpenFileList;
        internal MenuItem mSave;
        internal MenuItem mSaveAs;
        internal MenuItem mImport;
        internal MenuItem mExport;
        internal MenuItem mPrint;
        internal MenuItem mDrawSetting;
        internal MenuItem mDrawSettingPreset;
        internal MenuItem mDrawSettingDocKing;
        internal MenuItem mDrawSettingDoc96;
        internal MenuItem mPageSetting;
        internal MenuItem mEdit;
        internal MenuItem mEditUndo;
        internal SvgViewbox mImgEditUndo;
        internal MenuItem mEditRedo;
        internal SvgViewbox mImgEditRedo;
        internal MenuItem mEditCut;
        internal MenuItem mEditCopy;
        internal MenuItem mEditPaste;
        internal MenuItem mEditSelectAll;
        internal MenuItem mEditClearBoard;
        internal MenuItem mEditCopyAs;
        internal MenuItem mEditCopyAsSMILES;
        internal MenuItem mEditCopyAsMolV2000;
        internal MenuItem mEditCopyAsMolV3000;
        internal MenuItem mEditCopyAsIUPACName;
        internal MenuItem mEditCopyAsChemDraw;
        internal MenuItem mEditPasteAs;
        internal MenuItem mEditPasteAsSMILES;
        internal MenuItem mEditPasteAsMolV2000;
        internal MenuItem mEditPasteAsMolV3000;
        internal MenuItem mEditPasteAsIUPACName;
        internal MenuItem mEditStructureToIUPACName;
        internal MenuItem mEditExpanSup;
        internal MenuItem mEditContractSup;
        internal MenuItem mEditRSShow;
        internal MenuItem mEditRSClose;
        internal MenuItem mEditMirrorFlip;
        internal MenuItem mEditMirrorFlipHorizontal;
        internal MenuItem mEditMirrorFlipVertical;
        internal MenuItem mEditAlignment;
        internal MenuItem mEditAlignmentTop;
        internal MenuItem mEditAlignmentTopBottomCenter;
        internal MenuItem mEditAlignmentBottom;
        internal MenuItem mEditAlignmentLeft;
        internal MenuItem mEditAlignmentLeftRightCenter;
        internal MenuItem mEditAlignmentRight;
        internal MenuItem mEditAutoDistribution;
        internal MenuItem mEditTier;
        internal MenuItem mEditZIndexBottom;
        internal MenuItem mEditZIndexTop;
        internal MenuItem mEditZoomIn;
        internal MenuItem mEditZoomOut;
        internal MenuItem mEditFormat;
        internal MenuItem mEditView3D;
        internal MenuItem mView;
        internal MenuItem mViewChemicalProperty;
        internal MenuItem mViewPeriodicTable;
        internal MenuItem mViewFileManage;
        internal MenuItem mViewColorTool;
        internal MenuItem mViewAlignTool;
        internal MenuItem mViewGridline;
        internal MenuItem mViewRulerline;
        internal MenuItem mViewSmartGuides;
        internal MenuItem mOption;
        internal MenuItem mWorkFolderManage;
        internal MenuItem mOptionAccountSync;
        internal MenuItem mOptionCheckOpen;
        internal MenuItem mOptionCheckClose;
        internal MenuItem mOptionColorMode;
        internal MenuItem mOptionColorModeColor;
        internal MenuItem mOptionColorModeBlack;
        internal MenuItem mOptionCStyleMode;
        internal MenuItem mOptionCStyleHidden;
        internal MenuItem mOptionCStyleAll;
        internal MenuItem mOptionCStyleLast;
        internal MenuItem mHelp;
        internal MenuItem mHelpVersion;
        internal MenuItem mHelpInstructionss;
        internal MenuItem mHelpHelp;
        internal MenuItem mHelpAppDownload;
        internal Image mHelpAddDownloadImage;
        internal MenuItem mHelpContactUs;
        internal MenuItem mHelpFeedback;
        internal MenuItem mHelpUpdate;
        internal MenuItem mExit;
        internal GNormalButton btnNew;
        internal GNormalButton btnOpen;
        internal GNormalButton btnSave;
        internal GNormalButton btnSaveAs;
        internal GNormalButton btnUndo;
        internal SvgViewbox imgUndo;
        internal GNormalButton btnRedo;
        internal SvgViewbox imgRedo;
        internal GNormalButton btnErase;
        internal GNormalButton btnClearBoard;
        internal GNormalButton btnAlignment;
        internal GNormalButton btnFormat;
        internal GNormalButton btnCut;
        internal GNormalButton btnCopy;
        internal GNormalButton btnPaste;
        internal ToolBar mScale;
        internal ComboBox cmbScale;
        internal GNormalButton btnZoomOut;
        internal GNormalButton btnZoomIn;
        internal ToolBar richTextToolbar;
        /// <summary>
        /// Public rather than internal, so code outside this assembly can reach these rich-text
        /// controls.
        /// </summary>
        public ComboBox cmbFontFamily;
        internal ComboBox cmbFontSize;
        public GNormalButton btnBold;
        public GNormalButton btnItalic;
        public GNormalButton btnCh2;
        public GNormalButton btnSuper;
        public GNormalButton btnSub;
        internal GNormalButton btnColor;
        internal Grid btnColorBack;
        internal Border btnColorBackColor;
        internal Image JiaoBiao;
        internal SvgViewbox btnColorSvgBox;
        internal GNormalButton btnChemProperty;
        internal GNormalButton btn3d;
        internal GNormalButton btnCompoundEncyclopedia;
        internal GNormalButton btnImageIdentify;
        internal GNormalButton btnIUPACName;
        internal GNormalButton btnCSNumber;
        internal Grid mainContentGrid;
        internal ColumnDefinition mainContentGridCol1;
        internal ColumnDefinition mainContentGridCol2;
        internal WrapPanel LeftChemStructure;
        internal GElementButton btnSelectorTool;
        internal GElementButton btnLassoSelectTool;
        internal GElementButton btnDragTool;
        internal GElementButton btnPenSelectTool;
        internal GElementButton btnSingleBond;
        internal GElementButton btnCyclopentadiene;
        internal GElementButton btnDoubleBond;
        internal GElementButton btnBenzene;
        internal GElementButton btnTripleBond;
        internal GElementButton btnCyclopropane;
        internal GElementButton btnWedgeBond;
        internal GElementButton btnCyclobutane;
        internal GElementButton btnHollowWedgeBond;
        internal GElementButton btnCyclopentane;
        internal GElementButton btnHashWedgeBond;
        internal GElementButton btnCyclohexane;
        internal GElementButton btnText;
        internal GElementButton btnCycloheptane;
        internal GElementButton btnCarbonChain;
        internal GElementButton btnCyclooctane;
        internal GElementButton btnMultiBond;
        internal GElementButton btnUpBond;
        internal GElementButton btnArrow;
        internal GElementButton btnCharge;
        internal GElementButton btnBrace;
        internal GElementButton btnFlowTool;
        internal GElementButton leftChair;
        internal GElementButton rightChair;
        internal GElementButton btnSup;
        internal GElementButton btnOrbitalTool;
        internal Menu templateMenu;
        internal KDTempToolMenuSub templateTool;
        internal GElementButton btnRTool;
        internal StackPanel RightChemElems;
        internal GNormalButton btnPeriodicTable;
        internal WrapPanel collectAtomList;
        internal ProgressBar processingProgress;
        internal Button btnStructSearchEncyclopedia;
        internal HintTextTextBox txtSearch;
        internal Button btnFileSearch;
        internal DockingManager DManager;
        internal MenuItem docMenuClose;
        internal MenuItem docMenuCloseAllExpME;
        internal MenuItem docMenuCloseAll;
        /// <summary>
        /// Document pane that holds the open palette tabs; closing tabs goes through the
        /// docMenuClose items above it.
        /// </summary>
        internal LayoutDocumentPane paletteDocumentTabPanel;
        internal DockPanel structAndCloudPanel;
        internal TextBlock lblFlieSearchTitle;
        internal GNormalButton btnFileSearchClose;
        internal Grid cloudFileSearcheHost;
        internal ScrollViewer TemplateScroller;
        internal DockPanel TemplateRightEditPane;
        internal GNormalButton btnTemplateClose;
        internal GNormalButton TempAddBtn;
        internal ScrollViewer RightTemplateScrollView;
        internal StackPanel TemplateRightListPanel1;
        internal StackPanel TempEditList;
        internal DockPanel SupRightEditPane;
        internal TextBlock tbSupPpanelTitle;
        internal GNormalButton btnSupClose;
        internal GNormalButton BtnSupAdd;
        internal TextBlock tbSupEditText;
        internal ScrollViewer SupListScrollView;
        internal WrapPanel SupEditListView;
        internal Grid SubElementsPopup;
        internal PopupEx alignPanel;
        internal Button btnTopAlign;
        internal Button btnTopBottomCenterAlign;
        internal Button btnBottomAlign;
        internal Button btnLeftAlign;
        internal Button btnLeftRightMidAlign;
        internal Button btnRightAlign;
        internal Button btnAutoDistribution;
        internal Button btnZBottom;
        internal Button btnZTop;
        internal KDPopubEx KDColorPopup;
        internal StackPanel KDColorPopupStackPanel;
        internal WrapPanel KDColorPopupWrap;
        internal GNormalButton AddCustomColorBtn;
        internal PopupEx popSelectorTool;
        internal StackPanel selectorToolList;
        internal GElementButton backbtnRectSelectTool;
        internal GElementButton backbtnLassoSelectTool;
        internal PopupEx popBond;
        internal StackPanel bondToolList;
        internal GElementButton btnDoubleBondSub;
        internal GElementButton btnSubBoldDoubleBond;
        internal GElementButton btnSubDashedDoubleBond;
        internal GElementButton btnSubAnyBond;
        internal GElementButton btnSingleAromaticBond;
        internal GElementButton btnDoubleEitherBond;
        internal GElementButton btnDoubleAromaticBond;
        internal GElementButton btnSingleDoubleBond;
        internal GElementButton btnHashedBond;
        internal GElementButton btnDashedBond;
        internal GElementButton btnIonBond;
        internal GElementButton btnHydrogenBond;
        internal GElementButton btnDativeBond;
        internal GElementButton btnWavyBond;
        internal PopupEx popArrow;
        internal StackPanel arrowToolList;
        internal StackPanel arrowToolList1;
        internal GElementButton btnSoliArrowSmall;
        internal GElementButton btnSolidArrowMedium;
        internal GElementButton btnSolidArrowLarge;
        internal GElementButton btnBoldArrowSmall;
        internal GElementButton btnBoldArrowMedium;
        internal GElementButton btnBoldArrowLarge;
        internal GElementButton btnDashedArrowSmall;
        internal GElementButton btnDashedArrowMedium;
        internal GElementButton btnDashedArrowLarge;
        internal GElementButton btnOneSideArrowLeftSmall;
        internal GElementButton btnOneSideArrowLeftMedium;
        internal GElementButton btnOneSideArrowLeftLarge;
        internal GElementButton btnOneSideArrowRightSmall;
        internal GElementButton btnOneSideArrowRightMedium;
        internal GElementButton btnOneSideArrowRightLarge;
        internal GElementButton btnResonanceArrowSmall;
        internal GElementButton btnResonanceArrowMedium;
        internal GElementButton btnResonanceArrowLarge;
        internal StackPanel arrowToolList2;
        internal GElementButton btnNogoCrossArrowSmall;
        internal GElementButton btnNogoCrossArrowMedium;
        internal GElementButton btnNogoCrossArrowLarge;
        internal GElementButton btnNogoHashArrowSmall;
        internal GElementButton btnNogoHashArrowMedium;
        internal GElementButton btnNogoHashArrowLarge;
        internal GElementButton btnHollowArrowMedium;
        internal GElementButton btnHollowArrowLarge;
        internal GElementButton btnRetrosyntheticArrowSmall;
        internal GElementButton btnRetrosyntheticArrowLarge;
        internal GElementButton btnEquilibriumArrowSmall;
        internal GElementButton btnEquilibriumArrowMedium;
        internal GElementButton btnEquilibriumArrowLarge;
        internal GElementButton btnUnbalancedEquilibriumArrowSmall;
        internal GElementButton btnUnbalancedEquilibriumArrowMedium;
        internal GElementButton btnUnbalancedEquilibriumArrowLarge;
        internal GElementButton btnAcwArrow90;
        internal GElementButton btnAcwArrow120;
        internal StackPanel arrowToolList3;
        internal GElementButton btnAcwArrow180;
        internal GElementButton btnAcwArrow270;
        internal GElementButton btnAccwArrow90;
        internal GElementButton btnAccwArrow120;
        internal GElementButton btnAccwArrow180;
        internal GElementButton btnAccwArrow270;
        internal GElementButton btnAcwSingleArrow90;
        internal GElementButton btnAcwSingleArrow120;
        internal GElementButton btnAcwSingleArrow180;
        internal GElementButton btnAcwSingleArrow270;
        internal GElementButton btnAccwSingleArrow90;
        internal GElementButton btnAccwSingleArrow120;
        internal GElementButton btnAccwSingleArrow180;
        internal GElementButton btnAccwSingleArrow270;
        internal GElementButton btnTwoHeadedArrow90;
        internal GElementButton btnTwoHeadedArrow120;
        internal GElementButton btnTwoHeadedArrow180;
        internal GElementButton btnTwoHeadedArrow270;
        internal StackPanel arrowToolList4;
        internal GElementButton btnTextArrowSmall;
        internal GElementButton btnTextArrowMiddle;
        internal GElementButton btnTextArrowBig;
        internal GElementButton btnTextBoldArrowSmall;
        internal GElementButton btnTextBoldArrowMiddle;
        internal GElementButton btnTextBoldArrowBig;
        internal GElementButton btnTextDashArrowSmall;
        internal GElementButton btnTextDashArrowMiddle;
        internal GElementButton btnTextDashArrowBig;
        internal PopupEx popCharge;
        internal StackPanel chargeList;
        internal GElementButton btnChargeAdd;
        internal GElementButton btnChargeSub;
        internal GElementButton btnCircleChargeAdd;
        internal GElementButton btnCircleChargeSub;
        internal GElementButton btnRadicalPositive;
        internal GElementButton btnLonePairChargeTool;
        internal GElementButton btnRadicalNegative;
        internal GElementButton btnRadical;
        internal GElementButton btnElectronDiagramCrossDot;
        internal GElementButton btnElectronDiagramDotCross;
        internal GElementButton btnElectronDiagramCrossCross;
        internal PopupEx popBrace;
        internal StackPanel braceList;
        internal GElementButton btnBracketCurve;
        internal GElementButton btnBracketCurlybraces;
        internal GElementButton btnBracketRect;
        internal GElementButton btnBracketRectTxt;
        internal PopupEx popFlowTool;
        internal StackPanel flowToolList;
        internal StackPanel flowToolList1;
        internal GElementButton btnFlowCircle;
        internal GElementButton btnFlowEllipse;
        internal GElementButton btnFlowRoundedrect;
        internal GElementButton btnFlowRect;
        internal GElementButton btnFlowDsahcircle;
        internal GElementButton btnFlowDsahellipse;
        internal GElementButton btnFlowDsahroundedrect;
        internal GElementButton btnFlowDsahrect;
        internal GElementButton btnFlowShadowcircle;
        internal GElementButton btnFlowShadowellipse;
        internal GElementButton btnFlowShadowroundedrect;
        internal GElementButton btnFlowShadowrect;
        internal GElementButton btnFlowSolidcircle;
        internal GElementButton btnFlowSolidellipse;
        internal GElementButton btnFlowSolidroundedrect;
        internal GElementButton btnFlowSolidrect;
        internal StackPanel flowToolList2;
        internal GElementButton btnFlowLine;
        internal GElementButton btnFlowArcline;
        internal GElementButton btnFlowBlodline;
        internal GElementButton btnFlowDashline;
        internal GElementButton btnFlowArc90;
        internal GElementButton btnFlowArc120;
        internal GElementButton btnFlowArc180;
        internal GElementButton btnFlowArc270;
        internal GElementButton btnFlowDasharc90;
        internal GElementButton btnFlowDasharc120;
        internal GElementButton btnFlowDasharc180;
        internal GElementButton btnFlowDasharc270;
        internal GElementButton btnFlow3Dcircle;
        internal GElementButton Flow3Dellipse;
        internal GElementButton btnFlow3Droundedrect;
        internal GElementButton btnFlow3Drect;
        internal PopupEx popOrbitalTool;
        internal StackPanel orbitalToolList;
        internal StackPanel orbitalToolList1;
        internal GElementButton btnOrbitalCircle;
        internal GElementButton btnOrbital3Dcircle;
        internal GElementButton btnOrbitalSolidcircle;
        internal GElementButton btnOrbital3DDouble;
        internal GElementButton btnOrbitalSolidDouble;
        internal GElementButton btnOrbital3DFour;
        internal GElementButton btnOrbitalSoildFour;
        internal StackPanel orbitalToolList2;
        internal GElementButton btnOrbitalEllipse;
        internal GElementButton btnOrbital3Dellipse;
        internal GElementButton btnOrbitalSolidellipse;
        internal GElementButton btnOrbital3DSmallDouble;
        internal GElementButton btnOrbitalSolidSmallDouble;
        internal GElementButton btnOrbital3DThree;
        internal GElementButton btnOrbitalSoildThree;
        internal StackPanel orbitalToolList3;
        internal GElementButton btnOrbitalSingle;
        internal GElementButton btnOrbital3DSingle;
        internal GElementButton btnOrbitalSolidSingle;
        internal GElementButton btnOrbital3DBigDouble;
        internal GElementButton btnOrbitalSolidBigDouble;
        internal GElementButton btnOrbitalThree3D;
        internal GElementButton btnOrbitalThreeSoild;
        internal PopupEx popSup;
        internal Border SupPopBorder;
        internal GNormalButton BtnEditSup;
        internal ScrollViewer SupTemplateScrollView;
        internal WrapPanel SupListView;
        internal Grid gridStructOpenFile;
        internal StackPanel structLeftButtonPanel;
        internal GElementButton btnFileCreater;
        internal TextBlock HelpText;
        internal GElementButton btnUserHelp;
        internal Grid structLeftButtonPanelRight;
        internal StackPanel fileCreatePanel;
        internal GElementButton btnNewFile;
        internal GElementButton btnOpenFile;
        internal StackPanel RecentFilesArea;
        internal StackPanel recentFileViewSelectorList;
        internal GElementButton btnRecentFileListView;
        internal GElementButton btnRecentFilePreviewView;
        internal WrapPanel recentOpenFileItems;
        internal StackPanel recentOpenFileList;
        internal StackPanel noRecentOpenFile;
        internal Image noRecentOpenFileImage;
        internal TextBlock noRecentOpenFileText;
        internal Grid useHelpGrid;
        internal TabItem tabWorkStation;
        internal Border tabWorkSTopLine;
        internal NonReloadingTabControl WorkStationBrowserTabControl;
        internal StackPanel mainToolBar;
        internal StackPanel workCompanyToolBar;
        internal StackPanel CompanyItem;
        internal Image imgUserCompany;
        internal Label workComManage;
        internal UserComanyInfoPopup popLoginUserInfo111;
        internal UserComanyManagerPopup AccountManage;
        internal GNormalButton btnHome;
        internal GNormalButton btnBack;
        internal GNormalButton btnForward;
        internal GNormalButton btnReload;
        internal GNormalButton btnFullScreen;
        internal SvgViewbox SvgFullScreen;
        internal StackPanel TabExpandPanel;
        internal GNormalButton btnTabExpand;
        internal FileDowloadResultControl fileDownResultView;
        internal TabItem tabFileManager;
        internal GElementButton btnFileManageNative;
        internal GElementButton btnFileManageCloud;
        internal Grid cloudFileManageHost;
        internal TabItem tabMessages;
        internal CSharpControl.CSharpControl sharpMsgControl;
        internal Border loadingMask;
    }
}
