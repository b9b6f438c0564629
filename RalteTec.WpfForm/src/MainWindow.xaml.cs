/*
 * Holds the state of the application's main WPF window: visibility flags for its tool windows,
 * references to secondary windows, embedded browsers and database helpers, the canvas context-menu
 * items and separators, and native Win32 entry points. The class implements CefSharp's
 * ILifeSpanHandler, so an instance can be handed to a CefSharp browser to take part in popup
 * creation and browser closing. The fields are instance state shared by the window's handlers,
 * except RecentMessageItem, which is static. No field is given more than a default value or a
 * constant here, so reference fields begin as null and flags begin as false.
 */
using RalteTec.Config;
using RalteTec.Common;
using RalteTec.WpfForm.CSharpControl;
using RalteTec.DAL;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.KDData;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Logic.QueueMessage;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.Windows;
using RalteTec.WpfForm.Windows.Account;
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
using CefSharp;
using DataFormats = System.Windows.DataFormats;
using TreeView = System.Windows.Controls.TreeView;
using TreeViewItem = System.Windows.Controls.TreeViewItem;
using Control = System.Windows.Controls.Control;
using Point = System.Windows.Point;
using MenuItem = System.Windows.Controls.MenuItem;
using Menu = System.Windows.Controls.Menu;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using Label = System.Windows.Controls.Label;
using ProgressBar = System.Windows.Controls.ProgressBar;
using ToolBar = System.Windows.Controls.ToolBar;
using Image = System.Windows.Controls.Image;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, ILifeSpanHandler
    {
        private KDTemplateModel CurrentTemplateModel;
        /// <summary>
        /// All five visibility flags are public and start false, so any code holding the window can
        /// read or flip them, and each tool window counts as hidden until a flag is set.
        /// </summary>
        public bool ChemPropertyWindowVisibleStatus;

        public bool AtomWindowVisibleStatus;

        public bool ThreeDWindowVisibleStatus;

        public bool ColorWindowVisibleStatus;

        public bool AlignWindowVisibleStatus;

        private bool isSaveing;
        private string TemplateFormateValue;

        private bool MsgControlLoaded;
        /// <summary>
        /// Protected, so classes derived from MainWindow can read and replace the list; it stays
        /// null until it is assigned.
        /// </summary>
        protected List<UserGroupModel> CompanyList;
        private bool ShowManagePop;

        /// <summary>
        /// Both widths are compile-time constants, so a tab's width is meant to lie between 80 and
        /// 220 device-independent units.
        /// </summary>
        private const double TabMaxWidth = 220;     // 标签最大宽度
        private const double TabMinWidth = 80;      // 标签最小宽度

        private System.Threading.Thread oleThread = null;

        #region extended window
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
        /// Static, so a single value is shared by every MainWindow instance and is reachable
        /// without one.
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

        public bool fileManagerLoaded = false;

        /// <summary>
        /// Public, so code outside the window can check or set whether a backup is running; it is
        /// explicitly false when the window is constructed.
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
        /// FindWindow returns the handle of the top-level window that matches the class name and
        /// title, or IntPtr.Zero when none matches; CharSet.Unicode binds to the wide-character
        /// entry point, so both strings are passed as UTF-16.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Unicode)]
        internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// lParam is passed by reference, so the marshaller hands the receiving window procedure a
        /// pointer to the StartDataStruct rather than a copy of its fields; the int return is the
        /// message-specific result.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        internal static extern int SendMessage(
        IntPtr hWnd,        // handle to destination window 
        int Msg,            // message
        int wParam,         // first message parameter
        ref StartDataStruct lParam // second message parameter
        );

        /// <summary>
        /// Starts at (0,0), the default value of a Point.
        /// </summary>
        private Point _point;
        public bool refreshMessage = false;

        #endregion

        private KDPeriodicTableDB periodicTableDb;

        /// <summary>
        /// ChangeWindowMessageFilterEx adjusts the User Interface Privilege Isolation filter for a
        /// single window. It decides whether a given message may reach that window from a
        /// lower-integrity process, with action selecting allow, disallow or reset.
        /// </summary>
        [DllImport("user32")]
        public static extern bool ChangeWindowMessageFilterEx(IntPtr hWnd, UInt32 msg, int action, IntPtr unused);

        /// <summary>
        /// SetClipboardViewer adds the window to the clipboard viewer chain and returns the handle
        /// of the next viewer, which the chain protocol expects the window to keep and pass
        /// clipboard messages on to.
        /// </summary>
        [DllImport("user32")]
        protected static extern int SetClipboardViewer(int hWndNewViewer);

        /// <summary>
        /// A second SendMessage overload with pointer-sized wParam and lParam; C# chooses between
        /// the two by argument types, so a call with a ref StartDataStruct binds to the first one
        /// and a call with IntPtr values binds to this one.
        /// </summary>
        [DllImport("user32", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam,
        IntPtr lParam);

        /// <summary>
        /// Next window in the clipboard viewer chain; IntPtr.Zero means no window is recorded.
        /// </summary>
        private IntPtr nextClipboardViewer = IntPtr.Zero;
        /// <summary>
        /// HwndSource.RemoveHook needs the same delegate instance that was added, so keeping it in
        /// a field allows the hook to be removed later.
        /// </summary>
        private HwndSourceHook hwndSourceHook = null;

        bool isFileOpened = false;
        /// <summary>
        /// Current index of tab that to be removed.
        /// </summary>
        int tabIndex = 0;
        /// <summary>
        /// Flag indicates whether the tab removing has been canceled.
        /// </summary>
        bool TabCloseCanceled = false;

        /// <summary>
        /// DispatcherTimer raises Tick on the dispatcher thread, so its handler can touch WPF
        /// controls directly.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _pressDispatcherTimer;//提示信息显示时间
        #region 主菜单
        private bool scaleFocused;
        private UserControls.TemplateEditList currentListView;
        private KDTempSectionModel currentSectionModel;

        private object currentSelectedButton = null;

        //其他配置
        private readonly OtherUIConfigModel otherUIConfig;

        //最上级窗口状态记录
        WindowStatus windowStatusBeforeFullScreen;

        //记录开发者配置

        System.Windows.Controls.Primitives.Popup longPressPopup;

        #endregion

        #region  化工增强

        private bool isRequesting = false;

        private bool isFindChirlitying = false;

        List<KDTempSectionModel> TemplateSections;


        #endregion

        #region 模板窗口
        /// <summary>
        /// These separators and menu items are declared in code rather than named in XAML, and none
        /// has an initializer, so each one is null until it is assigned.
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
        /// Being const, the 520 minimum is fixed at compile time and is implicitly static, so it is
        /// shared by all instances.
        /// </summary>
        private const double rightMinWidth = 520;
        #endregion

    }
}
