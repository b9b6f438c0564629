using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using KDGlobal = RalteTec.WpfForm.KDGlobals;

using CefSharp;
using CefSharp.Wpf;
using CefSharp.WinForms;
using CefSharp.Example;
using System.Windows.Media.Animation;
using RalteTec.WpfForm.UserControls;
using Xceed.Wpf.Toolkit;
using System.Windows.Shell;
using System.Runtime.CompilerServices;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Net.Http.Formatting;
using RalteTec.WpfForm.Entities;
using RalteTec.WpfForm.Windows.Setting;
using RalteTec.WpfForm.CSharpControl;
using System.Media;
using HtmlAgilityPack;
using System.Linq.Expressions;
using Async_Await = System.Threading.Tasks.Task;
using StructEditCtrl = RalteTec.WpfForm.CSharpControl.StructEditorControl;
using Newtonsoft.Json;
using RalteTec.WpfForm.common;
using AvalonDock;
using AvalonDock.Layout;
using RalteTec.WpfForm.Windows;
using RalteTec.WpfForm.Windows.RecentFiles;
using System.Windows.Automation.Peers;
using System.Web.UI;
using NSoup.Helper;
using System.Windows.Media.Effects;
using HtmlAgilityPack;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, ILifeSpanHandler
    {
        internal MainWindow MainUIWindow;
        internal WindowChrome windowStyle;
        internal DockPanel WindowHead;
        internal Grid dpLoginStatus;
        internal GNormalButton btnLogin;
        internal GNormalButton btnLogined;
        internal System.Windows.Controls.Image imgUserHead;
        internal TextBlock mLoginUserName;
        internal RalteTec.WpfForm.Windows.Account.UserAccountInfoVipPopup popVipLoginUserInfo;
        internal RalteTec.WpfForm.Windows.Account.UserAccountInfoPopup popLoginUserInfo;
        internal StackPanel MainTabContainer;
        internal MainTabItemButton btnStructureEdit;
        internal MainTabItemButton btnWorkStation;
        internal MainTabItemButton btnFileManager;
        internal MainTabItemButton btnMessages;
        internal Border MsgPaoPao;
        internal GNormalButton btnMini;
        internal SharpVectors.Converters.SvgViewbox imgBtnMini;
        internal GNormalButton btnRestore;
        internal SharpVectors.Converters.SvgViewbox imgBtnRestore;
        internal GNormalButton btnClose;
        internal SharpVectors.Converters.SvgViewbox imgBtnClose;
        internal Grid gridMain;
        internal NonReloadingTabControl tabMainContent;
        internal TabItem tabMainPalette;
        internal Grid StructTabMainGrid;
        internal Grid gridPalette;
        internal Border topToolBarPanel;
        internal DockPanel toolBarButtonList;
        internal System.Windows.Controls.Menu mMainMenu;
        internal System.Windows.Controls.MenuItem mRootMenu;
        internal System.Windows.Controls.MenuItem mFileItem;
        internal System.Windows.Controls.MenuItem mNewFile;
        internal System.Windows.Controls.MenuItem mMenuOpenFile;
        internal System.Windows.Controls.MenuItem mRecentOpenFileList;
        internal System.Windows.Controls.MenuItem mSave;
        internal System.Windows.Controls.MenuItem mSaveAs;
        internal System.Windows.Controls.MenuItem mImport;
        internal System.Windows.Controls.MenuItem mExport;
        internal System.Windows.Controls.MenuItem mPrint;
        internal System.Windows.Controls.MenuItem mDrawSetting;
        internal System.Windows.Controls.MenuItem mDrawSettingPreset;
        internal System.Windows.Controls.MenuItem mDrawSettingDocKing;
        internal System.Windows.Controls.MenuItem mDrawSettingDoc96;
        internal System.Windows.Controls.MenuItem mPageSetting;
        internal System.Windows.Controls.MenuItem mEdit;
        internal System.Windows.Controls.MenuItem mEditUndo;
        internal SharpVectors.Converters.SvgViewbox mImgEditUndo;
        internal System.Windows.Controls.MenuItem mEditRedo;
        internal SharpVectors.Converters.SvgViewbox mImgEditRedo;
        internal System.Windows.Controls.MenuItem mEditCut;
        internal System.Windows.Controls.MenuItem mEditCopy;
        internal System.Windows.Controls.MenuItem mEditPaste;
        internal System.Windows.Controls.MenuItem mEditSelectAll;
        internal System.Windows.Controls.MenuItem mEditClearBoard;
        internal System.Windows.Controls.MenuItem mEditCopyAs;
        internal System.Windows.Controls.MenuItem mEditCopyAsSMILES;
        internal System.Windows.Controls.MenuItem mEditCopyAsMolV2000;
        internal System.Windows.Controls.MenuItem mEditCopyAsMolV3000;
        internal System.Windows.Controls.MenuItem mEditCopyAsIUPACName;
        internal System.Windows.Controls.MenuItem mEditCopyAsChemDraw;
        internal System.Windows.Controls.MenuItem mEditPasteAs;
        internal System.Windows.Controls.MenuItem mEditPasteAsSMILES;
        internal System.Windows.Controls.MenuItem mEditPasteAsMolV2000;
        internal System.Windows.Controls.MenuItem mEditPasteAsMolV3000;
        internal System.Windows.Controls.MenuItem mEditPasteAsIUPACName;
        internal System.Windows.Controls.MenuItem mEditStructureToIUPACName;
        internal System.Windows.Controls.MenuItem mEditExpanSup;
        internal System.Windows.Controls.MenuItem mEditContractSup;
        internal System.Windows.Controls.MenuItem mEditRSShow;
        internal System.Windows.Controls.MenuItem mEditRSClose;
        internal System.Windows.Controls.MenuItem mEditMirrorFlip;
        internal System.Windows.Controls.MenuItem mEditMirrorFlipHorizontal;
        internal System.Windows.Controls.MenuItem mEditMirrorFlipVertical;
        internal System.Windows.Controls.MenuItem mEditAlignment;
        internal System.Windows.Controls.MenuItem mEditAlignmentTop;
        internal System.Windows.Controls.MenuItem mEditAlignmentTopBottomCenter;
        internal System.Windows.Controls.MenuItem mEditAlignmentBottom;
        internal System.Windows.Controls.MenuItem mEditAlignmentLeft;
        internal System.Windows.Controls.MenuItem mEditAlignmentLeftRightCenter;
        internal System.Windows.Controls.MenuItem mEditAlignmentRight;
        internal System.Windows.Controls.MenuItem mEditAutoDistribution;
        internal System.Windows.Controls.MenuItem mEditTier;
        internal System.Windows.Controls.MenuItem mEditZIndexBottom;
        internal System.Windows.Controls.MenuItem mEditZIndexTop;
        internal System.Windows.Controls.MenuItem mEditZoomIn;
        internal System.Windows.Controls.MenuItem mEditZoomOut;
        internal System.Windows.Controls.MenuItem mEditFormat;
        internal System.Windows.Controls.MenuItem mEditView3D;
        internal System.Windows.Controls.MenuItem mView;
        internal System.Windows.Controls.MenuItem mViewChemicalProperty;
        internal System.Windows.Controls.MenuItem mViewPeriodicTable;
        internal System.Windows.Controls.MenuItem mViewFileManage;
        internal System.Windows.Controls.MenuItem mViewColorTool;
        internal System.Windows.Controls.MenuItem mViewAlignTool;
        internal System.Windows.Controls.MenuItem mViewGridline;
        internal System.Windows.Controls.MenuItem mViewRulerline;
        internal System.Windows.Controls.MenuItem mViewSmartGuides;
        internal System.Windows.Controls.MenuItem mOption;
        internal System.Windows.Controls.MenuItem mWorkFolderManage;
        internal System.Windows.Controls.MenuItem mOptionAccountSync;
        internal System.Windows.Controls.MenuItem mOptionCheckOpen;
        internal System.Windows.Controls.MenuItem mOptionCheckClose;
        internal System.Windows.Controls.MenuItem mOptionColorMode;
        internal System.Windows.Controls.MenuItem mOptionColorModeColor;
        internal System.Windows.Controls.MenuItem mOptionColorModeBlack;
        internal System.Windows.Controls.MenuItem mOptionCStyleMode;
        internal System.Windows.Controls.MenuItem mOptionCStyleHidden;
        internal System.Windows.Controls.MenuItem mOptionCStyleAll;
        internal System.Windows.Controls.MenuItem mOptionCStyleLast;
        internal System.Windows.Controls.MenuItem mHelp;
        internal System.Windows.Controls.MenuItem mHelpVersion;
        internal System.Windows.Controls.MenuItem mHelpInstructionss;
        internal System.Windows.Controls.MenuItem mHelpHelp;
        internal System.Windows.Controls.MenuItem mHelpAppDownload;
        internal System.Windows.Controls.Image mHelpAddDownloadImage;
        internal System.Windows.Controls.MenuItem mHelpContactUs;
        internal System.Windows.Controls.MenuItem mHelpFeedback;
        internal System.Windows.Controls.MenuItem mHelpUpdate;
        internal System.Windows.Controls.MenuItem mExit;
        internal ToolBarTray mainToolBarTray;
        internal GNormalButton btnNew;
        internal GNormalButton btnOpen;
        internal GNormalButton btnSave;
        internal GNormalButton btnSaveAs;
        internal GNormalButton btnUndo;
        internal SharpVectors.Converters.SvgViewbox imgUndo;
        internal GNormalButton btnRedo;
        internal SharpVectors.Converters.SvgViewbox imgRedo;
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
        internal ComboBox cmbFontFamily;
        internal ComboBox cmbFontSize;
        internal GNormalButton btnBold;
        internal GNormalButton btnItalic;
        internal GNormalButton btnCh2;
        internal GNormalButton btnSuper;
        internal GNormalButton btnSub;
        internal GNormalButton btnColor;
        internal Grid btnColorBack;
        internal Border btnColorBackColor;
        internal System.Windows.Controls.Image JiaoBiao;
        internal SharpVectors.Converters.SvgViewbox btnColorSvgBox;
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
        internal System.Windows.Controls.Menu templateMenu;
        internal KDTempToolMenuSub templateTool;
        internal GElementButton btnRTool;
        internal StackPanel RightChemElems;
        internal GNormalButton btnPeriodicTable;
        internal WrapPanel collectAtomList;
        internal ProgressBar processingProgress;
        internal System.Windows.Controls.Button btnStructSearchEncyclopedia;
        internal HintTextTextBox txtSearch;
        internal System.Windows.Controls.Button btnFileSearch;
        internal DockingManager DManager;
        internal System.Windows.Controls.MenuItem docMenuClose;
        internal System.Windows.Controls.MenuItem docMenuCloseAllExpME;
        internal System.Windows.Controls.MenuItem docMenuCloseAll;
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
        internal StackPanel alignButtonList;
        internal System.Windows.Controls.Button btnTopAlign;
        internal System.Windows.Controls.Button btnTopBottomCenterAlign;
        internal System.Windows.Controls.Button btnBottomAlign;
        internal System.Windows.Controls.Button btnLeftAlign;
        internal System.Windows.Controls.Button btnLeftRightMidAlign;
        internal System.Windows.Controls.Button btnRightAlign;
        internal System.Windows.Controls.Button btnAutoDistribution;
        internal System.Windows.Controls.Button btnZBottom;
        internal System.Windows.Controls.Button btnZTop;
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
        internal System.Windows.Controls.Image noRecentOpenFileImage;
        internal TextBlock noRecentOpenFileText;
        internal Grid useHelpGrid;
        internal TabItem tabWorkStation;
        internal Border tabWorkSTopLine;
        internal NonReloadingTabControl WorkStationBrowserTabControl;
        internal StackPanel mainToolBar;
        internal StackPanel workCompanyToolBar;
        internal StackPanel CompanyItem;
        internal System.Windows.Controls.Image imgUserCompany;
        internal System.Windows.Controls.Label workComManage;
        internal RalteTec.WpfForm.Windows.Account.UserComanyInfoPopup popLoginUserInfo111;
        internal RalteTec.WpfForm.Windows.Account.UserComanyManagerPopup AccountManage;
        internal GNormalButton btnHome;
        internal GNormalButton btnBack;
        internal GNormalButton btnForward;
        internal GNormalButton btnReload;
        internal GNormalButton btnFullScreen;
        internal SharpVectors.Converters.SvgViewbox SvgFullScreen;
        internal StackPanel TabExpandPanel;
        internal GNormalButton btnTabExpand;
        internal FileDowloadResultControl fileDownResultView;
        internal TabItem tabFileManager;
        internal GElementButton btnFileManageNative;
        internal GElementButton btnFileManageCloud;
        internal Grid cloudFileManageHost;
        internal TabItem tabMessages;
        internal RalteTec.WpfForm.CSharpControl.CSharpControl sharpMsgControl;
        internal Border loadingMask;

        /// <summary>
        /// Attaches every handler the window needs. It dereferences the named elements, so it must
        /// run only after they have been assigned; calling it earlier throws a
        /// NullReferenceException on the first unset one. Calling it twice attaches every handler
        /// twice, so each event would run its handler twice.
        /// </summary>
        private void ConnectLayoutEvents()
        {
            // Must be set first: every window-level subscription below goes through this field.
            MainUIWindow = this;
            // MouseDown is a bubbling event, so this handler does not run for presses that a child
            // control has already marked as handled.
            MainUIWindow.MouseDown += Window_MouseDown;
            MainUIWindow.SizeChanged += Window_SizeChanged;
            MainUIWindow.StateChanged += MainUIWindow_StateChanged;
            // Drag-and-drop events are attached with AddHandler. Without handledEventsToo, a child
            // that marks the drop as handled stops it from reaching Window_Drop.
            MainUIWindow.AddHandler(DragDrop.DropEvent, new DragEventHandler(Window_Drop));
            MainUIWindow.AddHandler(DragDrop.DragEnterEvent, new DragEventHandler(Window_DragEnter));

            // One class handler for every button in the main tab strip. Click bubbles up from each
            // MainTabItemButton, so MainFuncButton_Click must tell the tabs apart by the event
            // source. A tab button added to this container is routed here with no extra wiring.
            MainTabContainer.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(MainFuncButton_Click));

            // The File menu item and the Exit item share one handler, so MFileItem_Click has to
            // check which item raised the event.
            mFileItem.Click += MFileItem_Click;
            mRecentOpenFileList.Click += MRecentOpenFileList_Click;
            // SubmenuOpened runs each time the Edit menu drops down. This lets item states be
            // refreshed just before they are shown, apart from the Click handler below.
            mEdit.SubmenuOpened += MEdit_SubmenuOpened;
            mEdit.Click += MEdit_Click;
            mView.Click += MView_Click;
            mOption.Click += MOption_Click;
            mHelp.Click += MHelp_Click;
            // Same handler as the File item; see above.
            mExit.Click += MFileItem_Click;

            // Every toolbar button inside the tray reports through this single bubbling Click
            // handler. Buttons placed in any ToolBar of the tray reach ToolBarButtonList_Click
            // without their own subscription.
            mainToolBarTray.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ToolBarButtonList_Click));

            // Focus handlers on the scale box are paired, so state set when focus arrives can be
            // undone when it leaves.
            cmbScale.LostKeyboardFocus += CmbScale_LostKeyboardFocus;
            cmbScale.GotKeyboardFocus += CmbScale_GotKeyboardFocus;
            cmbScale.SelectionChanged += CmbScale_SelectionChanged;
            cmbScale.KeyDown += CmbScale_KeyDown;
            // ComboBox exposes no TextChanged event of its own. The editable box's inner TextBox
            // raises TextBoxBase.TextChangedEvent, which bubbles to the ComboBox and is caught
            // here. This fires on every keystroke and also when a SelectionChanged updates the
            // text, so both handlers can run for one change.
            cmbScale.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(CmbScale_TextChanged));

            // The left drawing palette routes all its tool buttons through one Click handler,
            // which must use the source element to choose the tool.
            LeftChemStructure.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(LeftChemStructure_Click));
            // Buttons in the collected atom list share one handler; items added to this panel
            // later are covered automatically because the handler sits on the panel.
            collectAtomList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(AtomList_Click));

            // Visibility handlers on the side panels run both when a panel is shown and when it is
            // hidden, so each must read the new value from the event arguments.
            structAndCloudPanel.IsVisibleChanged += StructAndCloudPanel_IsVisibleChanged;
            TemplateRightEditPane.IsVisibleChanged += TemplateRightEditPane_IsVisibleChanged;
            SupRightEditPane.IsVisibleChanged += SupRightEditPane_IsVisibleChanged;

            // All alignment and z-order buttons in the align pop-up share this handler.
            alignButtonList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(BtnAlignmentItem_Click));

            // Preview events tunnel from the window down, so these run before any control inside
            // the colour pop-up sees the press or release. Marking them handled here stops the
            // inner controls from getting them.
            KDColorPopupStackPanel.PreviewMouseLeftButtonDown += KDColorPopupStackPanel_PreviewMouseLeftButtonDown;
            KDColorPopupStackPanel.PreviewMouseLeftButtonUp += KDColorPopupStackPanel_PreviewMouseLeftButtonUp;

            // Each pop-up tool list gets two handlers. The tunnelling PreviewMouseLeftButtonUp
            // runs before the button's Click, which a Button raises on release. Code in the Up
            // handler therefore always runs ahead of the Click handler for the same press.
            selectorToolList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(SelectorToolList_Click));
            selectorToolList.PreviewMouseLeftButtonUp += SelectorToolList_LeftUp;

            // Same Click/Up pairing as the selector list, for the bond pop-up.
            bondToolList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(BondToolList_Click));
            bondToolList.PreviewMouseLeftButtonUp += BondToolList_Up;

            // The arrow pop-up is split into four inner lists. Each gets the same pair of
            // handlers, and the outer arrowToolList gets none, so a new arrow list needs both
            // lines added here.
            arrowToolList1.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ArrowToolList_Click));
            arrowToolList1.PreviewMouseLeftButtonUp += ArrowToolList_Up;
            arrowToolList2.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ArrowToolList_Click));
            arrowToolList2.PreviewMouseLeftButtonUp += ArrowToolList_Up;
            arrowToolList3.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ArrowToolList_Click));
            arrowToolList3.PreviewMouseLeftButtonUp += ArrowToolList_Up;
            arrowToolList4.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ArrowToolList_Click));
            arrowToolList4.PreviewMouseLeftButtonUp += ArrowToolList_Up;

            // Same Click/Up pairing, for the charge pop-up.
            chargeList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ChargeList_Click));
            chargeList.PreviewMouseLeftButtonUp += ChargeList_Up;

            // Same Click/Up pairing, for the bracket pop-up.
            braceList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(BraceList_Click));
            braceList.PreviewMouseLeftButtonUp += BraceList_Up;

            // The flow pop-up has two inner lists wired identically; the outer flowToolList has no
            // handlers of its own.
            flowToolList1.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(FlowToolList_Click));
            flowToolList1.PreviewMouseLeftButtonUp += FlowToolList_Up;
            flowToolList2.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(FlowToolList_Click));
            flowToolList2.PreviewMouseLeftButtonUp += FlowToolList_Up;

            // The orbital pop-up has three inner lists wired identically; the outer
            // orbitalToolList has no handlers of its own.
            orbitalToolList1.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OrbitalToolList_Click));
            orbitalToolList1.PreviewMouseLeftButtonUp += OrbitalToolList_Up;
            orbitalToolList2.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OrbitalToolList_Click));
            orbitalToolList2.PreviewMouseLeftButtonUp += OrbitalToolList_Up;
            orbitalToolList3.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OrbitalToolList_Click));
            orbitalToolList3.PreviewMouseLeftButtonUp += OrbitalToolList_Up;

            // The list-view and preview-view buttons for recent files share one handler, which
            // must tell them apart by the source.
            recentFileViewSelectorList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(recentFileViewSelectorList_Click));

            // PreviewMouseDown tunnels, so the mask sees every press on itself and its children
            // before they do. Marking the event handled here keeps clicks from reaching anything
            // inside the mask while it is shown.
            loadingMask.AddHandler(Mouse.PreviewMouseDownEvent, new MouseButtonEventHandler(loadingMask_PreviewMouseDown));
        }
    }
}
