/*
 * Routes keyboard shortcuts for the main window and places several floating tool windows next to
 * its right-hand panels. OnMainWindowGlobalKeyDown handles window-wide combinations, and
 * OnPaletteKeyDown and OnPaletteKeyUp handle drawing-palette keys for tools, atoms, groups, the
 * clipboard, undo, redo, saving and zoom. Key-down adds each pressed key to shortCutKeysSet and
 * key-up removes it, so the set follows the keys that are held. A Space press saves the current
 * tool in prevSelectedBaseTool and prevSelectedBaseToolParam, and releasing Space restores it. The
 * positioning helpers share one layout rule: place the window left of the right panels and below
 * the top toolbar, using screen bounds when maximized and window coordinates otherwise.
 */
using CefSharp;
using ICSharpCode.SharpZipLib.Zip;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.Windows;
using RalteTec.WpfForm.WinForms;
using RalteTec.WpfForm.WPFCanvasCore;
using TalleFen;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Sockets;
using System.Printing;
using System.Reflection;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Threading;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using System.Windows.Forms;

using System.Windows.Interop;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, ILifeSpanHandler
    {
        /// <summary>
        /// Pointer position used as the paste point by Ctrl+V and Ctrl+Alt+V in OnPaletteKeyDown;
        /// nothing in this file assigns it.
        /// </summary>
        public float MouseHoverX { get; set; }
        public float MouseHoverY { get; set; }

        /// <summary>
        /// 打开更新窗口
        /// </summary>
        private void OpenUpdateWindow()
        {
            // The update folder is created first so that the version file path built inside it
            // always has an existing parent.
            string UpdatePath = PathConfig.UpdatePath;
            if (!Directory.Exists(UpdatePath))
            {
                Directory.CreateDirectory(UpdatePath);
            }
            // Only this file decides whether an update is offered. A missing file, an empty file,
            // or a version that is not newer all show the same up-to-date message and return.
            string downloadVersion = Path.Combine(UpdatePath, "downloadVersion.dat");
            if (!File.Exists(downloadVersion))
            {
                //弹出提示是最新版本
                string I18nMessage = this.FindResource("updateIsNewestVersion").ToString();
                ViewLogic.ShowMessage(this, I18nMessage);
                return;
            }
            string lastVersion = File.ReadAllText(downloadVersion);
            if (String.IsNullOrEmpty(lastVersion))
            {
                //弹出提示是最新版本
                string I18nMessage = this.FindResource("updateIsNewestVersion").ToString();
                ViewLogic.ShowMessage(this, I18nMessage);
                return;
            }
            Version downloaded = new Version(lastVersion);
            Version appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            // Equal counts as up to date, so the window opens only for a strictly newer download.
            // Undefined components compare as -1, so a file holding "2.1" is older than an app
            // version of 2.1.0.
            if (downloaded <= appVersion)
            {
                //弹出提示是最新版本
                string I18nMessage = this.FindResource("updateIsNewestVersion").ToString();
                ViewLogic.ShowMessage(this, I18nMessage);
                return;
            }
            // updateWindow is reused and not created here. Show is skipped when the window is
            // already visible, so a repeated request has no effect.
            if (!updateWindow.IsVisible)
            {
                updateWindow.Show();
            }
        }
        /// <summary>
        /// 展示或者刷新右上角的结构属性数据
        /// </summary>
        private void ShowOrReloadChemAttrData()
        {
            // Nothing happens while the attribute panel is hidden. IsLoad chooses between
            // GenChemAttr for a panel that has loaded and ShowChemAttr otherwise.
            if (chemAttrWindow.Visibility == Visibility.Visible)
            {
                if (chemAttrWindow.IsLoad)
                {
                    //结构属性，元素切换了，且属性栏可见
                    chemAttrWindow.GenChemAttr();
                }
                else
                {
                    chemAttrWindow.ShowChemAttr();
                }
            }
        }

        /// <summary>
        /// 展示图片的属性窗口
        /// </summary>
        private void ShowOrReloadImage(string path)
        {
            // The image window is tied to one palette Pid. It is created on first use, and it is
            // closed and rebuilt when the current Pid is not the one it relates to. Each new
            // instance gets the close handler and this window as owner.
            if (StructImageWindow == null)
            {
                StructImageWindow = new StructImageWindow(RalteTecPalette.Instance.Pid);
                StructImageWindow.CloseHandler += StructImageWindowCloseHandler;
                StructImageWindow.Owner = this;
            }
            else if (!StructImageWindow.IsRelatePalette(RalteTecPalette.Instance.Pid))
            {
                // The old window is closed before the field is overwritten, so this path leaves at
                // most one such window open.
                StructImageWindow.CloseWindow(false);
                StructImageWindow = new StructImageWindow(RalteTecPalette.Instance.Pid);
                StructImageWindow.CloseHandler += StructImageWindowCloseHandler;
                StructImageWindow.Owner = this;
            }
            // A visible window only reloads its image; a hidden one is shown together with the
            // image.
            if (StructImageWindow.Visibility == Visibility.Visible)       //图像属性栏可见
            {
                StructImageWindow.LoadImage(path);
            }
            else
            {
                StructImageWindow.ShowWithImage(path);
            }

            // Positioning runs after the window is shown because it subtracts
            // StructImageWindow.ActualWidth, which stays 0 for a window that has never been
            // displayed.
            SetStructImageWindowPosition();
        }

        /// <summary>
        /// 添加一些图元功能的属性窗体
        /// </summary>
        private void ShowChemcalPropertyWindow(ChemAttrWindow chemAttrWindow)
        {
            chemAttrWindow.ShowChemAttr();
            // Example: maximized on a 1920-wide screen at X 0, with a first GetDpiScale value of
            // 1.25 (1536 units), right panels 300 wide and an attribute window 250 wide, left =
            // 1536 - 300 + 0 - 250 = 986. Not maximized, with ActualWidth 1200 and Left 100, left
            // = 1200 - 300 + 100 - 250 = 750.
            Screen screen = this.GetScreenFrom();
            var temp = this.RightChemElems.ActualWidth + this.structAndCloudPanel.ActualWidth;
            var left = this.WindowState == WindowState.Maximized ? (screen.Bounds.Width / (this.GetDpiScale(chemAttrWindow).Item1) - temp + screen.Bounds.X) - chemAttrWindow.ActualWidth : this.ActualWidth - temp + this.Left - chemAttrWindow.ActualWidth;
            var top = topToolBarPanel.ActualHeight;
            // Top is the work-area top when maximized and the window top otherwise, plus the
            // toolbar height; 28 more is added when assigned.
            var temp_top = (this.WindowState == WindowState.Maximized ? screen.WorkingArea.Y : this.Top) + top;
            
            chemAttrWindow.Left = left;
            chemAttrWindow.Top = temp_top + 28;
            // Height follows the main window, e.g. 480 for an 800-high window.
            chemAttrWindow.Height = this.ActualHeight * 0.6;
        }

        /// <summary>
        /// Uses the same layout as ShowChemcalPropertyWindow but subtracts a fixed 300 in place of
        /// the tool window's width. A non-empty otherUIConfig.colorPoint overrides the computed
        /// position.
        /// </summary>
        private void ShowColorToolWindow(ColorToolWindow colorToolWindow)
        {
            colorToolWindow.ShowChemAttr();
            double left = 0;
            double top = 0; 
            if (otherUIConfig.colorPoint.IsEmpty)
            {   
                Screen screen = this.GetScreenFrom();
                var temp = this.RightChemElems.ActualWidth + this.structAndCloudPanel.ActualWidth;
                left = this.WindowState == WindowState.Maximized ? (screen.Bounds.Width / (this.GetDpiScale(colorToolWindow).Item1) - temp + screen.Bounds.X) - 300 : this.ActualWidth - temp + this.Left - 300;
                var top_ = topToolBarPanel.ActualHeight;
                top = (this.WindowState == WindowState.Maximized ? screen.WorkingArea.Y : this.Top) + top_;
            }
            else
            {
                left = otherUIConfig.colorPoint.X;
                top = otherUIConfig.colorPoint.Y;
            }
            colorToolWindow.Left = left;
            // The 28 offset applies to both the computed top and the saved Y, so a stored point
            // with Y 100 puts the window at 128.
            colorToolWindow.Top = top + 28;
        }

        /// <summary>
        /// Same rule as ShowColorToolWindow, with otherUIConfig.alignPoint as the saved override.
        /// </summary>
        private void ShowAlignToolWindow(AlignToolWindow alignToolWindow)
        {
            alignToolWindow.ShowChemAttr();
            
            double left = 0;
            double top = 0;
            if (otherUIConfig.alignPoint.IsEmpty)
            {
                Screen screen = this.GetScreenFrom();
                var temp = this.RightChemElems.ActualWidth + this.structAndCloudPanel.ActualWidth;
                left = this.WindowState == WindowState.Maximized ? (screen.Bounds.Width / (this.GetDpiScale(alignToolWindow).Item1) - temp + screen.Bounds.X) - 300 : this.ActualWidth - temp + this.Left - 300;
                var top_ = topToolBarPanel.ActualHeight;
                top = (this.WindowState == WindowState.Maximized ? screen.WorkingArea.Y : this.Top) + top_;
            }
            else
            {
                left = otherUIConfig.alignPoint.X;
                top = otherUIConfig.alignPoint.Y;
            }
            alignToolWindow.Left = left;
            alignToolWindow.Top = top + 28;
        }

        /// <summary>
        /// Attached as CloseHandler to every StructImageWindow built in ShowOrReloadImage. Clearing
        /// the field makes the next call build a new window.
        /// </summary>
        public void StructImageWindowCloseHandler()
        {
            StructImageWindow = null;
        }
        /// <summary>
        /// Reads StructImageWindow directly, so it relies on ShowOrReloadImage having set that
        /// field. The extra 50 shifts the window further left, e.g. 986 becomes 936.
        /// </summary>
        private void SetStructImageWindowPosition()
        {
            Screen screen = this.GetScreenFrom();
            var temp = this.RightChemElems.ActualWidth + this.structAndCloudPanel.ActualWidth;
            var left = this.WindowState == WindowState.Maximized ? (screen.Bounds.Width / (this.GetDpiScale(StructImageWindow).Item1) - temp + screen.Bounds.X) - StructImageWindow.ActualWidth : this.ActualWidth - temp + this.Left - StructImageWindow.ActualWidth;
            var top = topToolBarPanel.ActualHeight;
            var temp_top = (this.WindowState == WindowState.Maximized ? screen.WorkingArea.Y : this.Top) + top;
            StructImageWindow.Left = left - 50;
            StructImageWindow.Top = temp_top + 28;
        }

        /// <summary>
        /// A new export window is built on each call and shown non-modally, centred on this window.
        /// </summary>
        private void ShowCSNumberExport()
        {
            CSNumberExportWindow exportWindow = new CSNumberExportWindow
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = this
            };
            exportWindow.Show();
        }

        /// <summary>
        /// 全局快捷键
        /// </summary>
        /// <returns>是否拦截快捷键</returns>
        public bool OnMainWindowGlobalKeyDown()
        {
            // Returns true whenever a listed combination matches, even if its action is skipped,
            // e.g. Ctrl+N with structure editing off is still consumed. Branches are tested in
            // order and the first match wins.
            bool ret = false;
            // Modifier tests are exact, so Ctrl+Shift+N matches no branch and returns false.
            if (ContainKey(Key.N) && Ctrl && !Alt && !Shift)
            {
                if (btnStructureEdit.IsChecked)
                {
                    CreateTabWidthUI(true);
                }
                ret = true;
            }
            else if (ContainKey(Key.O) && Ctrl && !Alt && !Shift)
            {
                if (btnStructureEdit.IsChecked)
                {
                    OpenFileUI();
                }
                ret = true;
            }
            else if (ContainKey(Key.F11) && !Ctrl && !Alt && !Shift)
            {
                WorkStationPageSwitchFullScreen();
                ret = true;
            }
            else if (ContainKey(Key.Escape) && GetTextRichEditer() != null && GetTextRichEditer().Visibility == System.Windows.Visibility.Visible)
            {
                // This Escape branch is tested before the full-screen one, so with the rich-text
                // editor visible Escape closes the editor and does not leave full screen. Setting
                // TextCanKeyHandle lets OnPaletteKeyDown handle shortcuts again while the text
                // tool is active.
                RichtTextCallBack();
                TextCanKeyHandle = true;
                ret = true;
            }
            else if (ContainKey(Key.Escape) && !Ctrl && !Alt && !Shift && tabWorkStation.Visibility == System.Windows.Visibility.Visible)
            {
                // Escape leaves full screen only while the workstation tab is visible; otherwise
                // it matches nothing and returns false.
                WorkStationExitFullScreen();
                ret = true;
            }
            else if (ContainKey(Key.F5) && !Ctrl && !Alt && !Shift)
            {
                // F5 reloads the workstation page or the messages page, depending on which tab is
                // selected, and it is consumed even when neither is selected.
                if (tabWorkStation.IsSelected)
                {
                    ShortCutKeyReloadWeb();
                }
                else if (tabMessages.IsSelected)
                {
                    reloadMessageWeb();
                }
                ret = true;
            }
            else if(ContainKey(Key.W) && Ctrl && !Alt && !Shift)
            {
                // Ctrl+W closes a tab only on the workstation tab but is always consumed.
                if (tabWorkStation.IsSelected)
                {
                    CloseSelectedTab();
                }
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Modifier state is read live from Keyboard, not from the event arguments, so it reflects
        /// the keys held when it is read, and left and right keys count alike. Caps reports the
        /// toggle state, not whether the key is pressed.
        /// </summary>
        public bool Alt => Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt);
        public bool Ctrl => Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
        public bool Shift => Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
        public bool WinKey => Keyboard.IsKeyDown(Key.LWin) || Keyboard.IsKeyDown(Key.RWin);
        public bool Caps => Keyboard.IsKeyToggled(Key.Capital);

        /// <summary>
        /// kd快捷键 键盘抬起事件.
        /// </summary>
        /// <returns>是否拦截建盘操作</returns>
        public bool OnPaletteKeyUp(System.Windows.Input.KeyEventArgs key)
        {
            // While a Windows key is held the release is consumed, and shortCutKeysSet is left
            // unchanged.
            if (WinKey)
            {
                return true;
            }
            // With rich text visible the release passes through, also without updating the set.
            if (RichTextVisible)
            {
                return false;
            }

            // Keeps shortCutKeysSet in step with OnPaletteKeyDown, which adds each key it records.
            shortCutKeysSet.Remove(key.Key);
            // TranslateShortKeyUp gets the first chance to consume the release, before the Space
            // restore.
            if (TranslateShortKeyUp())
            {
                return true;
            }
            
            // A Space release restores the tool saved by the Space branch of OnPaletteKeyDown. An
            // empty prevSelectedBaseTool means no press is pending, so nothing is restored.
            if (key.Key == Key.Space && Keyboard.IsKeyUp(key.Key) && prevSelectedBaseTool != null && prevSelectedBaseTool.Length > 0)
            {
                bool found = false;
                // All checkable buttons are cleared first, so that only the restored tool ends up
                // checked.
                UnCheckAllCanCheckedButton();
                // Search order: left toolbar buttons and the template menu, then collectAtomList,
                // then the eraser fallback.
                foreach (var item in this.LeftChemStructure.Children)
                {
                    if (item is GElementButton)
                    {
                        GElementButton inputElem = item as GElementButton;
                        if (inputElem.GBaseToolType == prevSelectedBaseTool)
                        {
                            ChoseAElement(inputElem);
                            found = true;
                            inputElem.IsChecked = true;
                            // Restoring the selector tool returns here. It picks the select
                            // variant from the flag stored at the Space press, with true choosing
                            // SetSelectToolWithoutAutoSelectElement. This path skips SetBaseTool
                            // and does not clear the saved tool.
                            if (inputElem.Name == btnSelectorTool.Name)
                            {
                                return allDrawPalettes[RalteTecPalette.Instance.Pid].ElementCanBeSelectedWhenCheckRectTool ? CoreWPFImpl.KDPalleteUtilSpecificFunction.SetSelectToolWithoutAutoSelectElement(inputElem.GBaseToolType) : 
                                    CoreWPFImpl.KDPalleteUtilSpecificFunction.SetSelectToolWithAutoSelectElement(inputElem.GBaseToolType);
                            }
                            break;
                        }
                    }
                    else if (item is System.Windows.Controls.Menu)
                    {
                        // The template menu is matched by its name together with templateTool's
                        // ChemcalToolType.
                        if ((item as System.Windows.Controls.Menu).Name == "templateMenu" && templateTool.ChemcalToolType == prevSelectedBaseTool)
                        {
                            ChoseAElement(templateTool);
                            found = true;
                            templateTool.IsChecked = true;
                            break;
                        }
                    }
                }
                if (!found)
                {
                    // Atom buttons can share a tool type, so the saved parameter must also equal
                    // the button's TextBlock text. An empty parameter matches no atom.
                    foreach (GElementButton atom in collectAtomList.Children)
                    {
                        if (atom.GBaseToolType == prevSelectedBaseTool)
                        {
                            TextBlock block = atom.Content as TextBlock;
                            if (!string.IsNullOrEmpty(prevSelectedBaseToolParam))
                            {
                                if (block.Text == prevSelectedBaseToolParam)
                                {
                                    ChoseAElement(atom);
                                    found = true;
                                    atom.IsChecked = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                // If no button matched and the saved tool is the eraser, btnErase is checked
                // directly.
                if (!found && prevSelectedBaseTool == "GEraserTool")
                {
                    btnErase.IsChecked = true;
                }
                
                // SetBaseTool reapplies the saved tool and parameter. Clearing both values
                // afterwards makes a later Space release do nothing.
                SetBaseTool(prevSelectedBaseTool, prevSelectedBaseToolParam);
                prevSelectedBaseTool = "";
                prevSelectedBaseToolParam = "";
            }
            // Key releases are never consumed here apart from the early returns above, even after
            // a restore.
            return false;
        }

        /// <summary>
        /// kd快捷键 键盘按下事件.
        /// </summary>
        /// <returns>是否拦截建盘操作</returns>
            public bool OnPaletteKeyDown(System.Windows.Input.KeyEventArgs key)
        {
            // Same Windows-key and rich-text guards as OnPaletteKeyUp.
            if (WinKey)
            {
                return true;
            }
            if (RichTextVisible)
            {
                return false;
            }

            #region 发在过滤建盘的最上边
            // Alt+F4 is tested before the focus and menu filters, so it is consumed wherever focus
            // is. The window closes only when the login window is not visible.
            if (Alt && ContainKey(Key.F4))
            {
                if (!RichTextVisible && !LoginWindowVisible)
                {
                    this.Close();
                }
                return true;
            }
            #endregion
            
            // Keys typed into a TextBox or the file search browser go to that control instead of
            // to shortcuts.
            if(Keyboard.FocusedElement is System.Windows.Controls.TextBox)
            {
                return false;
            }
            if (Keyboard.FocusedElement is CSharpControl.FileSearchBrowser)
            {
                return false;
            }


            // While any top-level submenu is open the menu keeps the keys, so no shortcut runs.
            bool isOpenMenuOption = false;
            foreach (System.Windows.Controls.MenuItem item in mMainMenu.Items)
            {
                if (item.IsSubmenuOpen)
                {
                    isOpenMenuOption = true;
                    break;
                }
            }
            if (isOpenMenuOption)
            {
                return false;
            }
            
            // With the rich-text editor visible, Enter commits it and every other key passes
            // through to the editor.
            if (GetTextRichEditer() != null && GetTextRichEditer().Visibility == System.Windows.Visibility.Visible)
            {
                if(ContainKey(Key.Return))
                {
                    RichtTextCallBack();
                    return true;
                }                
                return false;
            }

            // While the text tool is current and TextCanKeyHandle is false, keys go to text entry.
            // Only a bare Escape re-enables shortcuts, and that Escape is consumed; the T shortcut
            // below clears the flag.
            RalteTec.WpfForm.Model.PaletteToolModel currentToolModel = GetToolModel(KDPaletteUtil.GetCurrentTool);

            if (currentToolModel != null && string.Equals(currentToolModel.ToolName, "GTextTool"))
            {
                if (!TextCanKeyHandle)
                {
                    if(ContainKey(Key.Escape) && !Ctrl && !Shift && !Alt)
                    {
                        TextCanKeyHandle = true;
                        return true;
                    }
                    return false;
                }
            }

            // Arrow keys are offered to ArrowKeysTranslation before the repeat filter and before
            // the key is recorded.
            if (ArrowKeysTranslation())
            {
                return true;
            }
            
            // A key that is already in shortCutKeysSet and is also in longPressKeySet is consumed,
            // so auto-repeat while it is held does not run its shortcut again.
            if (shortCutKeysSet.Contains(key.Key) && longPressKeySet.Contains(key.Key))
            {
                return true;
            }

            // Other held keys pass this point on each repeat and reach SuspendedShortKey and the
            // shortcuts again.
            shortCutKeysSet.Add(key.Key);
            if(SuspendedShortKey(key))
            {
                return true;
            }

            // Keys without Ctrl or Alt select tools, with Shift tested only in some branches.
            // Branches run in order, and the first match supplies the return value.
            if (!Ctrl && !Alt)
            {
                /// 历史原因Esc,左侧拖动工具和选中工具快捷键冲突，键盘按下Esc，左侧拖动工具激活，现在不变
                if (ContainKey(Key.Escape) && !Shift)
                {
                    return CoreWPFImpl.GShortCutKeyUtil.GShortCutTool("GDragTool", null);
                } 
                else if ((ContainKey(Key.Space) && !Shift))
                {
                    // Space switches to the drag tool for as long as it is held. It stores whether
                    // elements are selected, saves the current tool and parameter for
                    // OnPaletteKeyUp to restore, and marks the event handled.
                    allDrawPalettes[RalteTecPalette.Instance.Pid].ElementCanBeSelectedWhenCheckRectTool =
                        KDPaletteUtil.IsSelectedElements(RalteTecPalette.Instance.Pid);
                    UnCheckAllCanCheckedButton();
                    prevSelectedBaseTool = currentToolName;
                    prevSelectedBaseToolParam = currentToolParam;
                    btnDragTool.IsChecked = true;
                    ChoseElement(btnDragTool, "0");

                    key.Handled = true;
                    return SetBaseTool("GDragTool", null);
                }
                else if (ContainKey(Key.D1) || ContainKey(Key.NumPad1))
                {
                    return CoreWPFImpl.GShortCutKeyUtil.GShortCutTool("GSingleBondTool", null);
                }
                else if (ContainKey(Key.D2) || ContainKey(Key.NumPad2))
                {
                    // The 2 key uses btnDoubleBond's current GBaseToolType and not a fixed name,
                    // so it follows whatever type that button holds.
                    return CoreWPFImpl.GShortCutKeyUtil.GShortCutTool(btnDoubleBond.GBaseToolType, null);
                }
                else if (ContainKey(Key.D3) || ContainKey(Key.NumPad3))
                {
                    return CoreWPFImpl.GShortCutKeyUtil.GShortCutTool("GTripleBondTool", null);
                }
                else if (ContainKey(Key.D4) || ContainKey(Key.NumPad4))
                {
                    return CoreWPFImpl.GShortCutKeyUtil.GShortCutTool("GCyclobutaneTool", null);
                }
                else if (ContainKey(Key.D5) || ContainKey(Key.NumPad5))
                {
                    return CoreWPFImpl.GShortCutKeyUtil.GShortCutTool("GCyclopentaneTool", null);
                }
                else if (ContainKey(Key.D6) || ContainKey(Key.NumPad6))
                {
                    return CoreWPFImpl.GShortCutKeyUtil.GShortCutTool("GCyclohexaneTool", null);
                }
                else if (ContainKey(Key.D7) || ContainKey(Key.NumPad7))
                {
                    return CoreWPFImpl.GShortCutKeyUtil.GShortCutTool("GCycloheptaneTool", null);
                }
                else if (ContainKey(Key.D8) || ContainKey(Key.NumPad8))
                {
                    return CoreWPFImpl.GShortCutKeyUtil.GShortCutTool("GCyclooctaneTool", null);
                }
                else if (ContainKey(Key.Q))
                {
                    // Q updates the toolbar state first, then picks the rect-select variant from
                    // the flag stored at the last Space press, with true choosing
                    // SetRectSelectToolWithAutoSelectElement.
                    ChangeToolStatus("GRecSelectTool");
                    return allDrawPalettes[RalteTecPalette.Instance.Pid].ElementCanBeSelectedWhenCheckRectTool ? CoreWPFImpl.KDPalleteUtilSpecificFunction.SetRectSelectToolWithAutoSelectElement() : 
                        CoreWPFImpl.KDPalleteUtilSpecificFunction.SetRectSelectToolWithoutAutoSelectElement();
                }
                else if (ContainKey(Key.A))
                {
                    return CoreWPFImpl.GShortCutKeyUtil.GShortCutTool("GBenzeneTool", null);
                }
                else if (ContainKey(Key.V))
                {
                    return CoreWPFImpl.GShortCutKeyUtil.GShortCutTool("GCyclopropaneTool", null);
                }
                else if (ContainKey(Key.Z))
                {
                    return CoreWPFImpl.GShortCutKeyUtil.GShortCutTool("GCyclopentadieneTool", null);
                }
                else if (ContainKey(Key.T))
                {
                    // TextCanKeyHandle is cleared before the text tool is chosen, so later keys go
                    // to text entry until Escape sets it again.
                    TextCanKeyHandle = false;
                    return CoreWPFImpl.GShortCutKeyUtil.GShortCutTool("GTextTool", null);
                }
                else if (ContainKey(Key.F))
                {
                    var attom = "F";
                    return ChoseAtomToolByShortCut(attom);
                }
                else if (ContainKey(Key.P) && !IsCapitalLetter(key.Key))
                {
                    // IsCapitalLetter splits some letters into two symbols. For P the lower form
                    // is the atom P and the capital form is the Ph group via
                    // ChoseSupToolByShortCut. B, S, N and C split the same way into Br/B, S/Si,
                    // N/Na and C/Cl.
                    var attom = "P";
                    return ChoseAtomToolByShortCut(attom);
                }
                else if (ContainKey(Key.P) && IsCapitalLetter(key.Key))
                {
                    var attom = "Ph";
                    return ChoseSupToolByShortCut(attom);
                }
                else if (ContainKey(Key.H))
                {
                    var attom = "H";
                    return ChoseAtomToolByShortCut(attom);
                }
                else if (ContainKey(Key.B) && !IsCapitalLetter(key.Key))
                {
                    var attom = "Br";
                    return ChoseAtomToolByShortCut(attom);
                }
                else if (ContainKey(Key.B) && IsCapitalLetter(key.Key))
                {
                    var attom = "B";
                    return ChoseAtomToolByShortCut(attom);
                }
                else if (ContainKey(Key.I))
                {
                    var attom = "I";
                    return ChoseAtomToolByShortCut(attom);
                }
                else if (ContainKey(Key.K))
                {
                    var attom = "K";
                    return ChoseAtomToolByShortCut(attom);
                }
                else if (ContainKey(Key.S) && !IsCapitalLetter(key.Key))
                {
                    var attom = "S";
                    return ChoseAtomToolByShortCut(attom);
                }
                else if (ContainKey(Key.S) && IsCapitalLetter(key.Key))
                {
                    var attom = "Si";
                    return ChoseAtomToolByShortCut(attom);
                }
                else if (ContainKey(Key.M))
                {
                    // M and E always choose the groups Me and Et; the other single letters choose
                    // atoms.
                    var attom = "Me";
                    return ChoseSupToolByShortCut(attom);
                }
                else if (ContainKey(Key.N) && !IsCapitalLetter(key.Key))
                {
                    var attom = "N";
                    return ChoseAtomToolByShortCut(attom);
                }
                else if (ContainKey(Key.N) && IsCapitalLetter(key.Key))
                {
                    var attom = "Na";
                    return ChoseAtomToolByShortCut(attom);
                }
                else if (ContainKey(Key.C) && !IsCapitalLetter(key.Key))
                {
                    var attom = "C";
                    return ChoseAtomToolByShortCut(attom);
                }
                else if (ContainKey(Key.C) && IsCapitalLetter(key.Key))
                {
                    var attom = "Cl";
                    return ChoseAtomToolByShortCut(attom);
                }
                else if (ContainKey(Key.O))
                {
                    var attom = "O";
                    return ChoseAtomToolByShortCut(attom);
                }
                else if (ContainKey(Key.E))
                {
                    var attom = "Et";
                    return ChoseSupToolByShortCut(attom);
                }
                else if (ContainKey(Key.Delete) || ContainKey(Key.Back))
                {
                    // Delete and Backspace act only when IsEraserAvailable. With nothing selected
                    // the eraser tool is chosen first, and DeleteSelect then decides the return
                    // value. Without the eraser the branch ends and the method returns false.
                    if (IsEraserAvailable)
                    {
                        if (!KDPaletteUtil.IsSelectedElements())
                        {
                            CoreWPFImpl.GShortCutKeyUtil.GShortCutTool("GEraserTool", null);
                        }
                        return CoreWPFImpl.GShortCutKeyUtil.DeleteSelect();
                    }
                }
                else if (ContainKey(Key.Add) || (ContainKey(Key.OemPlus) && Shift))
                {
                    // Numpad Add or Shift with OemPlus chooses the positive charge tool. Only on
                    // success are btnChargeAdd and chargeList passed to SetSubHaveElementContent.
                    bool result = RalteTec.WpfForm.CoreWPFImpl.GShortCutKeyUtil.GShortCutTool("GChargePositiveTool", null);
                    if (result)
                    {
                        GElementButton chargeItem = btnChargeAdd;
                        SetSubHaveElementContent(chargeItem, chargeList,true);
                    }
                    return result;
                }
                else if (ContainKey(Key.Subtract)  || ContainKey(Key.OemMinus))
                {
                    // OemMinus is accepted with or without Shift; on success btnChargeSub is
                    // passed to SetSubHaveElementContent.
                    bool result = RalteTec.WpfForm.CoreWPFImpl.GShortCutKeyUtil.GShortCutTool("GChargeNegativeTool", null);
                    if (result)
                    {
                        GElementButton chargeItem = btnChargeSub;
                        SetSubHaveElementContent(chargeItem, chargeList,true);
                    }
                    return  result;
                }
            }
            else if (ContainKey(Key.A) && Ctrl && !Alt && !Shift)
            {
                // Modified combinations need exact modifiers; Ctrl+A selects all using the
                // selector tool's type.
                return RalteTec.WpfForm.CoreWPFImpl.GShortCutKeyUtil.SelectAll(btnSelectorTool.GBaseToolType);
            }
            else if (ContainKey(Key.C) && Ctrl && !Alt && !Shift)
            {
                // Ctrl+C, Ctrl+Alt+C and Ctrl+Shift+C are separate. Plain copy returns SetCopy's
                // result, while the SMILES and ChemDraw copies always consume the key.
                return SetCopy(false);
            }
            else if (ContainKey(Key.C) && Ctrl && Alt && !Shift)
            {
                SetCopySmiles();
                return true;
            }
            else if (ContainKey(Key.C) && Ctrl && !Alt && Shift)
            {
                SetCopyChemDraw();
                return true;
            }
            else if (ContainKey(Key.V) && Ctrl && !Alt && !Shift)
            {
                // Both paste forms use the last pointer position stored in MouseHoverX and
                // MouseHoverY.
                this.SetPaste(new System.Windows.Point(MouseHoverX, MouseHoverY));
                return true;
            }
            else if (ContainKey(Key.V) && Ctrl && Alt && !Shift)
            {
                System.Windows.Point pt = new System.Windows.Point(MouseHoverX, MouseHoverY);
                this.PasteSmilesAsStruct(null, null, pt);
                return true;
            }
            else if (ContainKey(Key.X) && Ctrl && !Alt && !Shift)
            {
                return SetCut();
            }
            else if (ContainKey(Key.Y) && Ctrl && !Alt && !Shift)
            {
                // Redo and undo require a palette for the current Pid and an available step;
                // otherwise they fall through and return false.
                if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid) &&
                        allDrawPalettes[RalteTecPalette.Instance.Pid].IsForwardStepAvailable)
                {
                    return KDPaletteUtil.ForwardStep();
                }
            }
            else if (ContainKey(Key.Z) && Ctrl && !Alt && !Shift)
            {
                if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid) &&
                        allDrawPalettes[RalteTecPalette.Instance.Pid].IsBackStepAvailable)
                {
                    return KDPaletteUtil.BackStep();
                }
            }
            else if (ContainKey(Key.S) && Ctrl && !Alt && !Shift)
            {
                // Ctrl+S saves only when IsSaveAvailable; otherwise the key passes on.
                if (IsSaveAvailable)
                {
                    return SaveFile();
                }
            }
            else if (ContainKey(Key.S) && Ctrl && Shift && !Alt)
            {
                // Save As is skipped for OLE palettes, and the key then passes on.
                if (!allDrawPalettes[RalteTecPalette.Instance.Pid].IsOLE)
                {
                    return SaveAsFile();
                }
            }
            else if ((ContainKey(Key.D0) || ContainKey(Key.NumPad0)) && Ctrl && !Alt && !Shift)
            {
                // Ctrl+0 passes the canvas centre to ScaleZero, e.g. (500, 300) for a 1000 by 600
                // canvas.
                return CoreWPFImpl.GShortCutKeyUtil.ScaleZero(GetCanvasWidth() / 2, GetCanvasHeight() / 2);
            }
            else if (ContainKey(Key.J) && Ctrl && !Alt && !Shift)
            {
                 return KDPaletteUtil.Join();
            } 
            else if (ContainKey(Key.G) && Ctrl && !Alt && !Shift)
            {
                // && short-circuits, so the merge runs only when MergeGroupAvailability is true;
                // otherwise the result is false.
                return KDPaletteUtil.MergeGroupAvailability() &&
                    KDPaletteUtil.SelectedMoleculeMergeGroup();
            }
            else if (ContainKey(Key.G) && Ctrl && !Alt && Shift)
            {
                // Ctrl+Shift+G follows the same rule, running the unmerge only when
                // UnMergeGroupAvailability is true.
                return KDPaletteUtil.UnMergeGroupAvailability() &&
                    KDPaletteUtil.SelectedMoleculeUnMergeGroup();
            }
            else if (ContainKey(Key.P) && Ctrl && !Alt && !Shift)
            {
                // Printing runs only after the permission check passes, and Ctrl+P is never
                // consumed.
                if(Logic.PermissionManager.CheckPrintPermission(this))
                {
                    PrintCanvas();
                }
            }

            // Reached by unmatched keys and by matched branches whose inner condition failed, so
            // the key passes on.
            return false;
        }
    }
}
