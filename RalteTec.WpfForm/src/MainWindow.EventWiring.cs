/*
 * Subscribes the main window's handlers: window mouse, resize, state and drag-drop events, the
 * menu items, the toolbar, the zoom combo box, the side panels and the drawing tool palettes.
 * Button groups are wired by adding a handler for the routed ButtonBase.ClickEvent on their
 * container, so a single handler receives clicks bubbling up from any button inside it. Each
 * subscription adds a handler, so calling ConnectLayoutEvents more than once would run every
 * handler once per call.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;

using CefSharp;
using System.Windows.Media.Animation;
using RalteTec.WpfForm.UserControls;
using System.Windows.Shell;
using System.Runtime.CompilerServices;
using System.Net.Http.Headers;
using System.Net.Http;
using RalteTec.WpfForm.CSharpControl;
using System.Media;
using System.Linq.Expressions;
using Async_Await = System.Threading.Tasks.Task;
using Newtonsoft.Json;
using RalteTec.WpfForm.Windows;
using System.Windows.Automation.Peers;
using System.Web.UI;
using System.Windows.Media.Effects;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, ILifeSpanHandler
    {
        private void ConnectLayoutEvents()
        {
            // MainUIWindow must be set before the subscriptions below, because the window-level
            // events are attached through it.
            MainUIWindow = this;
            MainUIWindow.MouseDown += Window_MouseDown;
            MainUIWindow.SizeChanged += Window_SizeChanged;
            MainUIWindow.StateChanged += MainUIWindow_StateChanged;
            // Drop and DragEnter are attached routed events, so these handlers also receive drag
            // events that bubble up from child elements of the window.
            MainUIWindow.AddHandler(DragDrop.DropEvent, new DragEventHandler(Window_Drop));
            MainUIWindow.AddHandler(DragDrop.DragEnterEvent, new DragEventHandler(Window_DragEnter));

            // Every button click inside MainTabContainer arrives here, and the handler can tell
            // the buttons apart by the event's source.
            MainTabContainer.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(MainFuncButton_Click));

            mFileItem.Click += MFileItem_Click;
            mRecentOpenFileList.Click += MRecentOpenFileList_Click;
            mEdit.SubmenuOpened += MEdit_SubmenuOpened;
            mEdit.Click += MEdit_Click;
            mView.Click += MView_Click;
            mOption.Click += MOption_Click;
            mHelp.Click += MHelp_Click;
            // The exit item uses the same handler as the file menu item, so MFileItem_Click
            // receives clicks from both.
            mExit.Click += MFileItem_Click;

            mainToolBarTray.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ToolBarButtonList_Click));

            cmbScale.LostKeyboardFocus += CmbScale_LostKeyboardFocus;
            cmbScale.GotKeyboardFocus += CmbScale_GotKeyboardFocus;
            cmbScale.SelectionChanged += CmbScale_SelectionChanged;
            cmbScale.KeyDown += CmbScale_KeyDown;
            // ComboBox has no TextChanged event of its own. The text box inside an editable combo
            // raises TextBoxBase.TextChangedEvent, which bubbles up and is caught here, so typed
            // zoom text is seen as well as list selections.
            cmbScale.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(CmbScale_TextChanged));

            LeftChemStructure.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(LeftChemStructure_Click));
            collectAtomList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(AtomList_Click));

            // IsVisibleChanged also fires when a parent element is shown or hidden, not only when
            // the panel's own Visibility changes.
            structAndCloudPanel.IsVisibleChanged += StructAndCloudPanel_IsVisibleChanged;
            TemplateRightEditPane.IsVisibleChanged += TemplateRightEditPane_IsVisibleChanged;
            SupRightEditPane.IsVisibleChanged += SupRightEditPane_IsVisibleChanged;

            alignButtonList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(BtnAlignmentItem_Click));

            // Preview events tunnel down from the panel, so these handlers run before any child
            // element handles the same mouse press or release.
            KDColorPopupStackPanel.PreviewMouseLeftButtonDown += KDColorPopupStackPanel_PreviewMouseLeftButtonDown;
            KDColorPopupStackPanel.PreviewMouseLeftButtonUp += KDColorPopupStackPanel_PreviewMouseLeftButtonUp;

            selectorToolList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(SelectorToolList_Click));
            // Each tool list pairs a Click handler with a tunnelling left-button-up handler. With
            // the default release click mode, a button raises Click during mouse-up, so the Up
            // handler runs before the Click handler for the same release.
            selectorToolList.PreviewMouseLeftButtonUp += SelectorToolList_LeftUp;

            bondToolList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(BondToolList_Click));
            bondToolList.PreviewMouseLeftButtonUp += BondToolList_Up;

            // All four arrow lists share one Click handler and one Up handler, so those handlers
            // must work whichever list raised the event.
            arrowToolList1.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ArrowToolList_Click));
            arrowToolList1.PreviewMouseLeftButtonUp += ArrowToolList_Up;
            arrowToolList2.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ArrowToolList_Click));
            arrowToolList2.PreviewMouseLeftButtonUp += ArrowToolList_Up;
            arrowToolList3.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ArrowToolList_Click));
            arrowToolList3.PreviewMouseLeftButtonUp += ArrowToolList_Up;
            arrowToolList4.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ArrowToolList_Click));
            arrowToolList4.PreviewMouseLeftButtonUp += ArrowToolList_Up;

            chargeList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ChargeList_Click));
            chargeList.PreviewMouseLeftButtonUp += ChargeList_Up;

            braceList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(BraceList_Click));
            braceList.PreviewMouseLeftButtonUp += BraceList_Up;

            flowToolList1.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(FlowToolList_Click));
            flowToolList1.PreviewMouseLeftButtonUp += FlowToolList_Up;
            flowToolList2.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(FlowToolList_Click));
            flowToolList2.PreviewMouseLeftButtonUp += FlowToolList_Up;

            orbitalToolList1.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OrbitalToolList_Click));
            orbitalToolList1.PreviewMouseLeftButtonUp += OrbitalToolList_Up;
            orbitalToolList2.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OrbitalToolList_Click));
            orbitalToolList2.PreviewMouseLeftButtonUp += OrbitalToolList_Up;
            orbitalToolList3.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OrbitalToolList_Click));
            orbitalToolList3.PreviewMouseLeftButtonUp += OrbitalToolList_Up;

            recentFileViewSelectorList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(recentFileViewSelectorList_Click));

            // A tunnelling mouse-down handler on the mask sees presses on the mask and on anything
            // inside it before those elements do.
            loadingMask.AddHandler(Mouse.PreviewMouseDownEvent, new MouseButtonEventHandler(loadingMask_PreviewMouseDown));
        }
    }
}
