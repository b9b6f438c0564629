/*
 * These MainWindow members turn WPF mouse, wheel and key events on the drawing canvas into
 * CLRKDEventArgs and hand them to KDPaletteUtil.OnTouchEvent for the current palette. Before the
 * Edit menu or the canvas context menu shows, they ask KDPaletteUtil which actions suit the
 * current selection or click point and enable, hide or check the matching items. Most of these
 * updates set the main-menu item and its context-menu twin in one chained assignment, so the two
 * menus stay in step. Palette callbacks for scale and function availability are moved onto the UI
 * thread with Dispatcher.Invoke. The remaining members handle logout, login popups, language
 * switching and thin JSON wrappers over impl's local file queries.
 */
using CefSharp;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.Model;
using RalteTec.WpfForm.Config;
using FixedConfigData = RalteTec.WpfForm.Config.FixedConfigData;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.Enums;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;
using TalleFen;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Input;
using Raltetec.ClipObject;
using System.Windows.Threading;
using PaletteToolModel = RalteTec.WpfForm.Model.PaletteToolModel;
using System.Windows.Controls;
using Formatting = Newtonsoft.Json.Formatting;
using JsonConvert = Newtonsoft.Json.JsonConvert;

namespace RalteTec.WpfForm
{
    public partial class MainWindow : Window, ILifeSpanHandler
    {
        
        
        
        #region Event Methods

        /// <summary>
        /// Only an exactly maximized window is restored; a normal or minimized window is maximized.
        /// </summary>
        private void ChangeWindowState()
        {
            if (WindowState == WindowState.Maximized)
                SystemCommands.RestoreWindow(this);
            else
                SystemCommands.MaximizeWindow(this);
        }

        #region TopBargrid action

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region menuBar

        #region Edit menu

        /// <summary>
        /// Runs each time the Edit submenu opens, so item states match the clipboard and selection
        /// at that moment. With no palette open, nothing here runs and items keep whatever state
        /// they last had.
        /// </summary>
        private void MEdit_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            if (allDrawPalettes.Count > 0)
            {
                // CheckData classifies what the clipboard currently holds. Any usable data enables
                // Paste, but Paste As also needs text among that data.
                ClipObjectType clipType = ClipObjectTool.CheckData();
                if (ClipObjectRule.CheckHasAvailableData(clipType))
                {
                    //如果有粘贴数据
                    mEditPaste.IsEnabled = true;
                    mEditPasteAs.IsEnabled = ClipObjectRule.HasText(clipType);
                }
                else
                {
                    mEditPaste.IsEnabled = false;
                    mEditPasteAs.IsEnabled = false;
                }

                // The ChemDraw item below copies this Copy As result, so the cdx check gates both
                // items. The SMILES, MOL V2000, MOL V3000 and IUPAC name items share the separate
                // CopyAsIsAvailability result.
                mEditCopyAs.IsEnabled = CanvasContextMenuItemCopyAs.IsEnabled = KDPaletteUtil.CopyAsCdxIsAvailability(CurrentPalletePid);
                var isCopyAsAvailable = KDPaletteUtil.CopyAsIsAvailability(CurrentPalletePid);
                mEditCopyAsSMILES.IsEnabled = ToolStripMenuItemCopySmiles.IsEnabled = isCopyAsAvailable;
                mEditCopyAsMolV2000.IsEnabled = ToolStripMenuItemCopyMOLV2000.IsEnabled = isCopyAsAvailable;
                mEditCopyAsMolV3000.IsEnabled = ToolStripMenuItemCopyMOLV3000.IsEnabled = isCopyAsAvailable;
                mEditCopyAsIUPACName.IsEnabled = ToolStripMenuItemCopyIUPACName.IsEnabled = isCopyAsAvailable;

                mEditCopyAsChemDraw.IsEnabled = ToolStripMenuItemCopyChemdraw.IsEnabled = mEditCopyAs.IsEnabled;
                // Three cases follow. RS shows an enabled Show RS item. RSClosed hides Show RS and
                // shows Close RS instead. Any other value keeps Show RS visible but disabled, so
                // the menu layout stays stable when chirality does not apply.
                var chirlityAvailable = KDPaletteUtil.FindChirlityAvailability(CurrentPalletePid);

                if (chirlityAvailable == ChirlityAvailable.RS)
                {
                    mEditRSShow.Visibility = CanvasContextMenuItemShowRS.Visibility = Visibility.Visible;
                    mEditRSShow.IsEnabled = CanvasContextMenuItemShowRS.IsEnabled = true;
                    mEditRSClose.Visibility = CanvasContextMenuItemCloseRS.Visibility = Visibility.Collapsed;
                }
                else if (chirlityAvailable == ChirlityAvailable.RSClosed)
                {
                    mEditRSShow.Visibility = CanvasContextMenuItemShowRS.Visibility = Visibility.Collapsed;
                    mEditRSClose.Visibility = CanvasContextMenuItemCloseRS.Visibility = Visibility.Visible;
                }
                else
                {
                    mEditRSShow.Visibility = CanvasContextMenuItemShowRS.Visibility = Visibility.Visible;
                    mEditRSShow.IsEnabled = CanvasContextMenuItemShowRS.IsEnabled = false;
                    mEditRSClose.Visibility = CanvasContextMenuItemCloseRS.Visibility = Visibility.Collapsed;
                }

                if (KDPaletteUtil.ExpandSupAvailability(null))
                {
                    mEditExpanSup.Visibility = Visibility.Visible;
                }
                else
                {
                    mEditExpanSup.Visibility = Visibility.Collapsed;
                }

                // Expand and contract items are collapsed rather than disabled, so they vanish
                // from the menu when the action does not apply.
                if (KDPaletteUtil.ContractSupAvailability(CurrentPalletePid))
                {
                    mEditContractSup.Visibility = Visibility.Visible;
                }
                else
                {
                    mEditContractSup.Visibility = Visibility.Collapsed;
                }
            }
        }

        #endregion

        #region 用户登录相关
        private void Logout_Click(object sender, RoutedEventArgs e)
        {
            // Logout is ignored while a backup runs, so the session is not cleared in the middle
            // of it.
            if (IsBackupInProgress)
            {
                return;
            }

            bool? result = new ConfirmWindow(FindResource("tmLogoutConfirm").ToString()) { Owner = this }.ShowDialog();
            // ShowDialog returns null or false when the dialog is dismissed, and both count as
            // cancel. Only an explicit true proceeds.
            if (result.HasValue && result.Value)
            {
                // The server is told about the sign-out first, while the request still carries the
                // session's token; then the local session is cleared and the login state checked
                // again. After that, the mini window and the cloud file manager switch to the
                // signed-out look.
                UserAccountMemoryHelper.RequestLoginOut();//请求退出登录接口
                UserAccountMemoryHelper.LoginOut();//退出
                UserAccountMemoryHelper.CheckLoginStatus();
                SetMinWindowLogoutStatus();
                SetCloudFileManageLogoutStatus();
            }
        }

        private void MenuLogin_Click(object sender, RoutedEventArgs e)
        {
            ShowLoginWindow();
        }

        private void btnLogined_Click(object sender, RoutedEventArgs e)
        {
            // Logged-in users whose suffix check is not Chinese get the VIP popup. Everyone else,
            // including users who are not logged in, gets the regular popup.
            if (UserAccountMemoryHelper.IsLogin()
                && !UserAccountMemoryHelper.GetSuffixIsChinese())
            {
                popVipLoginUserInfo.SetLanguage();
                // Closing and then reopening makes the popup show again with the new language
                // text, even if it was already open.
                popVipLoginUserInfo.IsOpen = false;
                popVipLoginUserInfo.IsOpen = true;
            }
            else
            {
                popLoginUserInfo.SetLanguage();
                popLoginUserInfo.IsOpen = false;
                popLoginUserInfo.IsOpen = true;
            }
        }

        private void MViewFileManage_Click(object sender, RoutedEventArgs e)
        {
            SetFileManageWindowStatus();
        }
        #endregion

        private void MWorkFolderManage_Click(object sender, RoutedEventArgs e)
        {
            ShowWorkFolderManageWindow();
        }

        private void MViewPeriodicTable_Click(object sender, RoutedEventArgs e)
        {
            OpenPeriodicTableWindow();
        }

        private void MFileSaveAs_Click(object sender, RoutedEventArgs e)
        {
            SaveAsFile();
        }

        private void MFileSave_Click(object sender, RoutedEventArgs e)
        {
            SaveFile();
        }

        /// <summary>
        /// 修改语言
        /// </summary>
        /// <param name="languageCode"></param>
        private void ChangeLanguage(LanguageCode languageCode)
        {
            // The resource files switch first, so the header setters called below read strings in
            // the new language. Japanese labels need a wider main menu, 85 instead of 75. The file
            // manager and the search browser then receive the short language code through their
            // window.getLanguage script. fileSearchBrowser may not exist yet, which is why that
            // call uses the null-conditional operator. ResetWorkStation runs last, after every
            // other piece of UI has been relabelled.
            ApplicationStatus.ChangeLanguageResourceFileAndApplicationLanguage(languageCode);
            if (languageCode == LanguageCode.Japanese)
            {
                mMainMenu.Width = 85;
            }
            else
            {
                mMainMenu.Width = 75;
            }
            LanguageChangeHandler?.Invoke(this, null);
            SetTabRightContextMenuHeader();
            SetGPalleteRightMenuHeader();
            SetCustomSupMenuLanguage();
            FileManageExecuteScript("window.getLanguage", ApplicationStatus.CurrentLanguagePage.LanguageShortCode);
            fileSearchBrowser?.ExecuteJsScript("window.getLanguage", ApplicationStatus.CurrentLanguagePage.LanguageShortCode);
            chemAttrWindow.SetLanguage();
            ResetWorkStation();

        }

        public string GetLocalFolder(string Smiles, string FileName, string FileTag)
        {
            // This and the following public methods pass their arguments straight to impl. Where
            // impl returns data, the result is serialized to a JSON string with JsonHelper, so
            // callers receive text rather than model objects.
            return JsonHelper.Serializer(impl.GetLocalFolderInfo(Smiles, FileName, FileTag));
        }

        public string GetLocalFile(string Smiles, string FileName, string FileTag, long FolderId, string LastCreateTime, int PageSize = 10)
        {
            // PageSize defaults to 10 when the caller leaves it out.
            return JsonHelper.Serializer(impl.GetLocalFileList(Smiles, FileName, FileTag, FolderId, LastCreateTime, PageSize));
        }

        public void UpdateFileName(long fileId, string fileName)
        {
            impl.UpdateFileName(fileId, fileName);
        }

        public bool FileNameRepeat(string path, string fileName)
        {
            return impl.FileNameRepeat(path, fileName);
        }


        public void DeletFileFromDB(long fileId)
        {
            impl.DeletFile(fileId);
        }

        public string GetLocalFolderModelJson(int folderId)
        {
            return JsonHelper.Serializer(impl.GetLocalFolderModel(folderId));
        }

        private void DrawControlCanvas_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The clipboard is checked again each time the context menu opens. Paste Special is
            // enabled only when text is available.
            ClipObjectType clipType = ClipObjectTool.CheckData();
            CanvasContextMenuItemPasteSpecial.IsEnabled = ClipObjectRule.HasText(clipType);
        }

        private void DrawControlCanvas_MouseEnter(object sender, MouseEventArgs e)
        {
            // With the drag tool active, entering the canvas with the left button already held
            // shows the grab cursor, since the drag carries on. Otherwise the open hand cursor is
            // shown.
            PaletteToolModel currentTool = GetToolModel(KDPaletteUtil.GetCurrentTool);
            if (currentTool != null && currentTool.ToolName == "GDragTool")
            {
                allDrawPalettes[RalteTecPalette.Instance.Pid].Cursor = e.LeftButton == MouseButtonState.Pressed ? FixedConfigData.KDCursors.GrabCursor : FixedConfigData.KDCursors.HandCursor;
            }
        }

        private void DrawControlCanvas_MouseLeave(object sender, MouseEventArgs e)
        {
            PaletteToolModel currentTool = GetToolModel(KDPaletteUtil.GetCurrentTool);
            // Leaving the canvas counts as a left-button release for every tool except the text
            // tool, so a drag or selection does not stay stuck after the pointer exits. The hand
            // cursor passed here is applied only when the drag tool is active (see
            // HandleMouseLeftButtonEvent).
            if (currentTool != null && currentTool.ToolName != "GTextTool")
            {
                HandleMouseLeftButtonEvent(sender, ActionStatus.MouseUP, FixedConfigData.KDCursors.HandCursor);
            }

            // The ruler's mouse-position mark is cleared only when ruler lines are on and the
            // palette is still in allDrawPalettes. This avoids a KeyNotFoundException on the
            // dictionary indexer.
            if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid) && otherUIConfig.RulerlineStatus)
            {
                allDrawPalettes[RalteTecPalette.Instance.Pid].AuxiliaryLinesDrawingImpl.ClearMousePositionMark();
            }
        }

        private void DrawPanelCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The press is forwarded by default. It is dropped only when RichtTextCallBack returns
            // true and the active tool is not the text tool. If no tool model is returned, the
            // press is still forwarded.
            bool mark = true;
            bool isRichTextVisibility = RichtTextCallBack();
            PaletteToolModel currentTool = GetToolModel(KDPaletteUtil.GetCurrentTool);
            if (currentTool != null)
            {
                if (isRichTextVisibility && !string.Equals(currentTool.ToolName, "GTextTool"))
                {
                    mark = false;
                }
            }
            if (mark)
            {
                HandleMouseLeftButtonEvent(sender, ActionStatus.MouseDown, FixedConfigData.KDCursors.GrabCursor);
            }
        }

        private void DrawPanelCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HandleMouseLeftButtonEvent(sender, ActionStatus.MouseUP, FixedConfigData.KDCursors.HandCursor);
        }

        /// <summary>
        /// Shared by press, release and mouse-leave. The position is taken relative to the sender
        /// canvas. Each modifier counts as down if either its left or right key is held.
        /// </summary>
        private void HandleMouseLeftButtonEvent(object sender, ActionStatus status, Cursor cursor)
        {
            Canvas canvas = sender as Canvas;
            CLRKDEventArgs arg = new CLRKDEventArgs();
            Point point = Mouse.GetPosition(canvas);
            arg.SetRLocation((float)point.X, (float)point.Y);
            arg.Status = status;
            arg.Shift = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            arg.Ctrl = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
            arg.Alt = Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt);

            // The cursor changes only when OnTouchEvent returns false and the drag tool is active.
            // If the palette consumed the event, the cursor is left to it.
            if (!KDPaletteUtil.OnTouchEvent(arg, CurrentPalletePid))
            {
                PaletteToolModel currentTool = GetToolModel(KDPaletteUtil.GetCurrentTool);
                if (currentTool != null && currentTool.ToolName == "GDragTool")
                {
                    allDrawPalettes[RalteTecPalette.Instance.Pid].Cursor = cursor;
                }
            }
        }

        private void DrawPanelCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            // If the file search browser holds keyboard focus while no rich-text editor is
            // visible, hovering the canvas moves focus to the previous element, pulling it away
            // from the browser.
            if (fileSearchBrowser != null && fileSearchBrowser.IsFocused && !RichTextVisible)
            {
                fileSearchBrowser.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
            }
            Canvas canvas = sender as Canvas;
            CLRKDEventArgs arg = new CLRKDEventArgs();
            Point point = Mouse.GetPosition(canvas);
            // The last hover position is kept in MouseHoverX and MouseHoverY for other members to
            // read, before the event is sent.
            MouseHoverX = (float)point.X;
            MouseHoverY = (float)point.Y;
            arg.SetRLocation((float)point.X, (float)point.Y);
            // A move with the left button held becomes MouseDrag, and any other move becomes
            // MouseMove. That difference is how the palette tells dragging from hovering.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                arg.Status = ActionStatus.MouseDrag;
            }
            else
            {
                arg.Status = ActionStatus.MouseMove;
            }
            arg.Shift = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            arg.Ctrl = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
            arg.Alt = Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt);

            KDPaletteUtil.OnTouchEvent(arg, CurrentPalletePid);

            // The ruler's mouse-position line is updated after the palette has handled the move,
            // and only when ruler lines are on.
            if (otherUIConfig.RulerlineStatus)
            {
                SetCurrentPaletteRulerMousePositionLine(point);
            }

        }
        private void DrawPanelCanvas_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Canvas canvas = sender as Canvas;
            CLRKDEventArgs arg = new CLRKDEventArgs();
            Point point = Mouse.GetPosition(canvas);
            arg.SetRLocation((float)point.X, (float)point.Y);
            // A positive Delta means the wheel moved up and a negative Delta means down. A Delta
            // of exactly 0 leaves Status at the default of a new CLRKDEventArgs.
            if (e.Delta > 0)
            {
                arg.Status = ActionStatus.MouseWheelUp;
            }
            else if (e.Delta < 0)
            {
                arg.Status = ActionStatus.MouseWheelDown;
            }
            arg.Shift = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            arg.Ctrl = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
            arg.Alt = Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt);
            KDPaletteUtil.OnTouchEvent(arg, CurrentPalletePid);
            // Called after the palette handles the wheel, so the rich-text editor follows any zoom
            // or scroll the wheel caused.
            RichEditerUpdata(false);
        }


        /// <summary>
        /// The tool getter takes a palette id, with "" as the default, and returns JSON. Json.NET
        /// returns null for the JSON literal null, which is why every caller checks the model for
        /// null before reading ToolName.
        /// </summary>
        private static PaletteToolModel GetToolModel(Func<string, string> getToolType, string pid = "")
        {
            var toolJson = getToolType.Invoke(pid);
            return JsonConvert.DeserializeObject<PaletteToolModel>(toolJson);
        }

        private void DrawPanelCanvas_KeyUp(object sender, KeyEventArgs key)
        {
            // KeyUp is always marked handled, even when it is not forwarded to the palette, so it
            // never bubbles further.
            key.Handled = true;
            if (allDrawPalettes.Count > 0 && btnStructureEdit.IsChecked)
            {
                OnPaletteKeyUp(key);
            }
        }

        private void DrawPanelCanvas_KeyDown(object sender, KeyEventArgs key)
        {
            if (allDrawPalettes.Count > 0 && btnStructureEdit.IsChecked)
            {
                // KeyDown is forwarded only when a palette is open and structure editing is on.
                // Handled is taken from OnPaletteKeyDown's result, so keys the palette does not
                // use keep routing to other handlers, such as window shortcuts.
                key.Handled = OnPaletteKeyDown(key);
            }
        }

        private void DrawControlCanvas_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Canvas canvas = sender as Canvas;
            // 文件右键菜单点击，调试时机，设置一个时间，在设置的时间中，右键菜单不弹出。
            if (WindowEventExpireTime > DateTime.Now)
            {
                return;
            }

            if (e.RightButton == MouseButtonState.Pressed)
            {
                // The click point is stored so that context-menu actions run later can act where
                // the menu was opened. It is also used below for the hit-tests.
                paletteContextMenuPopupPoint = e.GetPosition(canvas);
                HideFileSearchContextMenu();

                //处理画板右键菜单项
                if (KDPaletteUtil.JoinAvailability(CurrentPalletePid))
                {
                    CanvasContextMenuItemMerge.IsEnabled = true;
                }
                else
                {
                    CanvasContextMenuItemMerge.IsEnabled = false;
                }

                UpdatePaletteContextMenuItemStatus();

                // Same refresh as MEdit_SubmenuOpened, plus copy and cut. Both menus are updated
                // here, so the Edit menu also reflects the latest right-click.
                mEditCopy.IsEnabled = CanvasContextMenuItemCopy.IsEnabled = KDPaletteUtil.CloneSelectedAvailability(CurrentPalletePid);
                mEditCut.IsEnabled = CanvasContextMenuItemCut.IsEnabled = KDPaletteUtil.CutSelectedAvailability(CurrentPalletePid);
                mEditCopyAs.IsEnabled = CanvasContextMenuItemCopyAs.IsEnabled = KDPaletteUtil.CopyAsCdxIsAvailability(CurrentPalletePid);
                var isCopyAsAvailable = KDPaletteUtil.CopyAsIsAvailability(CurrentPalletePid);
                mEditCopyAsSMILES.IsEnabled = ToolStripMenuItemCopySmiles.IsEnabled = isCopyAsAvailable;
                mEditCopyAsMolV2000.IsEnabled = ToolStripMenuItemCopyMOLV2000.IsEnabled = isCopyAsAvailable;
                mEditCopyAsMolV3000.IsEnabled = ToolStripMenuItemCopyMOLV3000.IsEnabled = isCopyAsAvailable;
                mEditCopyAsIUPACName.IsEnabled = ToolStripMenuItemCopyIUPACName.IsEnabled = isCopyAsAvailable;

                mEditCopyAsChemDraw.IsEnabled = ToolStripMenuItemCopyChemdraw.IsEnabled = mEditCopyAs.IsEnabled;
                var chirlityAvailable = KDPaletteUtil.FindChirlityAvailability(CurrentPalletePid);

                if (chirlityAvailable == ChirlityAvailable.RS)
                {
                    mEditRSShow.Visibility = CanvasContextMenuItemShowRS.Visibility = Visibility.Visible;
                    mEditRSShow.IsEnabled = CanvasContextMenuItemShowRS.IsEnabled = true;
                    mEditRSClose.Visibility = CanvasContextMenuItemCloseRS.Visibility = Visibility.Collapsed;
                }
                else if (chirlityAvailable == ChirlityAvailable.RSClosed)
                {
                    mEditRSShow.Visibility = CanvasContextMenuItemShowRS.Visibility = Visibility.Collapsed;
                    mEditRSClose.Visibility = CanvasContextMenuItemCloseRS.Visibility = Visibility.Visible;
                }
                else
                {
                    mEditRSShow.Visibility = CanvasContextMenuItemShowRS.Visibility = Visibility.Visible;
                    mEditRSShow.IsEnabled = CanvasContextMenuItemShowRS.IsEnabled = false;
                    mEditRSClose.Visibility = CanvasContextMenuItemCloseRS.Visibility = Visibility.Collapsed;
                }

                // The popup point becomes a KDPoint with Z set to 0 for the molecule, text and
                // node-direction hit-tests at the click location.
                KDPoint currentPoint = new KDPoint() { X = (float)paletteContextMenuPopupPoint.X, Y = (float)paletteContextMenuPopupPoint.Y, Z = 0 };
                CanvasContextMenuItemMolecule.IsEnabled = KDPaletteUtil.SelectMoleculeAvailability(currentPoint, CurrentPalletePid);
                CanvasContextMenuItemTextEdit.IsEnabled = KDPaletteUtil.EditTextAvailability(currentPoint, CurrentPalletePid);

                var directValue = KDPaletteUtil.GetNodeDirect(currentPoint, CurrentPalletePid);
                // A value of 0 or more is cast to KDAutoNodeDirect and shows the group-alignment
                // item. Auto and Level check Auto or Horizontal. Left, Right and Top leave both
                // checks as they were, and unknown values fall back to Auto. A value of -1 hides
                // the item and its separator. A value of -2 means the selection mixes directions:
                // the item keeps its current visibility but both checks are cleared.
                if (directValue >= 0)
                {
                    Console.WriteLine($"directValue: {directValue}");
                    CanvasContextMenuItemGroupsAlignment.IsEnabled = true;
                    CanvasContextMenuItemGroupsAlignment.Visibility = Visibility.Visible;
                    canvasContextSeparatorGroupsAlignmentAbove.Visibility = Visibility.Visible;
                    switch ((KDAutoNodeDirect)directValue)
                    {
                        case KDAutoNodeDirect.Left:
                        case KDAutoNodeDirect.Right:
                        case KDAutoNodeDirect.Top:
                            break;
                        case KDAutoNodeDirect.Auto:
                            //自动
                            ChangeGroupsAlignmentItemsCheckStatus(CanvasContextMenuItemGroupsAlignment_Auto);
                            break;
                        case KDAutoNodeDirect.Level:
                            //横向
                            ChangeGroupsAlignmentItemsCheckStatus(CanvasContextMenuItemGroupsAlignment_Horizontal);
                            break;
                        default:
                            ChangeGroupsAlignmentItemsCheckStatus(CanvasContextMenuItemGroupsAlignment_Auto);
                            break;
                    }
                }
                else if (directValue == -1)
                {
                    CanvasContextMenuItemGroupsAlignment.IsEnabled = false;
                    CanvasContextMenuItemGroupsAlignment.Visibility = Visibility.Collapsed;
                    canvasContextSeparatorGroupsAlignmentAbove.Visibility = Visibility.Collapsed;
                }
                else if (directValue == -2)
                {
                    //所选不同,不显示
                    CanvasContextMenuItemGroupsAlignment_Auto.IsChecked = false;
                    CanvasContextMenuItemGroupsAlignment_Horizontal.IsChecked = false;
                }

                // Unlike the Edit menu, the canvas Paste item uses HasCurrentAvailableData instead
                // of the clipboard type check.
                if (ClipObjectRule.HasCurrentAvailableData())
                {
                    CanvasContextMenuItemPaste.IsEnabled = true;
                }
                else
                {
                    CanvasContextMenuItemPaste.IsEnabled = false;
                }
                // During a backup, both file-search items are passed false, so
                // CheckButtonEnableWithPaletteType decides their state with search disallowed.
                if (IsBackupInProgress)
                {
                    ToolStripMenuItemSearchFile.IsEnabled = CheckButtonEnableWithPaletteType(ToolStripMenuItemSearchFile, false);
                    ToolStripMenuItemSearchCloudsFile.IsEnabled = CheckButtonEnableWithPaletteType(ToolStripMenuItemSearchCloudsFile, false);
                }
                else
                {
                    ToolStripMenuItemSearchFile.IsEnabled = CheckButtonEnableWithPaletteType(ToolStripMenuItemSearchFile, true);
                    ToolStripMenuItemSearchCloudsFile.IsEnabled = CheckButtonEnableWithPaletteType(ToolStripMenuItemSearchCloudsFile, true);
                }

                if (KDPaletteUtil.ExpandSupAvailability(CurrentPalletePid))
                {
                    CanvasContextMenuItemSupExpand.Visibility = Visibility.Visible;
                }
                else
                {
                    CanvasContextMenuItemSupExpand.Visibility = Visibility.Collapsed;
                }

                if (KDPaletteUtil.ContractSupAvailability(CurrentPalletePid))
                {
                    CanvasContextMenuItemSupContract.Visibility = Visibility.Visible;
                }
                else
                {
                    CanvasContextMenuItemSupContract.Visibility = Visibility.Collapsed;
                }

                // The menu is made visible only after every item has been updated, so it never
                // shows stale states.
                ContextMenuStripPalleteRight.Visibility = Visibility.Visible;
            }
        }

        private void DrawControlCanvas_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        private void DrawControlCanvas_LostMouseCapture(object sender, MouseEventArgs e)
        {

        }

        private void ActionsCallBack_ScaleChanged(float scaleValue)
        {
            // Dispatcher.Invoke runs the update on the UI thread and blocks the caller until it
            // finishes, because the palette may raise this callback from another thread. The scale
            // is shown as a percentage with a "%" suffix, and the same text selects the matching
            // scale entry.
            this.Dispatcher.Invoke(() =>
            {
                cmbScale.Text = scaleValue.GetScalePercentValue().ToString() + "%";
                SetScaleControlSelectedValue(cmbScale.Text);
                // When a rich-text editor exists, it gets the new scale and then a layout update
                // (RichEditerUpdata(false)), so it stays aligned with the zoomed canvas.
                if (GetTextRichEditer() != null)
                {
                    GetTextRichEditer().SetScale(scaleValue);
                    RichEditerUpdata(false);

                }
            });
        }

        private void ActionsCallBack_FunctionAvailableStatusChanged(AvailableChangedFunctions function, bool available)
        {
            // Each palette function is mapped to the UI controls that depend on it. All of this
            // work runs on the UI thread.
            this.Dispatcher.Invoke(() =>
            {
                try
                {
                    switch (function)
                    {
                        case AvailableChangedFunctions.Eraser:
                            SetEraserFunctionStatus(available);
                            break;
                        case AvailableChangedFunctions.Trash:
                            SetClearFunctionStatus(available);
                            break;
                        case AvailableChangedFunctions.Align:
                            SetAlignFunctionStatus(available);
                            break;
                        case AvailableChangedFunctions.Mirror:
                            CanvasContextMenuItemMirrorFlip.IsEnabled = available;
                            mEditMirrorFlip.IsEnabled = available;
                            break;
                        case AvailableChangedFunctions.Stick:
                            SetStickFunctionStatus(available);
                            break;
                        case AvailableChangedFunctions.Copy:
                            SetCopyFunctionStatus(available);
                            break;
                        case AvailableChangedFunctions.CopyAs:
                            SetCopySpecialFunctionStatus(available);
                            break;
                        case AvailableChangedFunctions.Cut:
                            SetCutFunctionStatus(available);
                            break;
                        case AvailableChangedFunctions.Struct2Name:
                            mEditCopyAsIUPACName.IsEnabled = available;
                            ToolStripMenuItemCopyIUPACName.IsEnabled = available;
                            btnIUPACName.IsEnabled = available;
                            mEditStructureToIUPACName.IsEnabled = available;
                            CanvasContextMenuItemStructureToIUPACName.IsEnabled = available;
                            break;
                        case AvailableChangedFunctions.KD3D:
                            mEditView3D.IsEnabled = available;
                            btn3d.IsEnabled = available;
                            break;
                        case AvailableChangedFunctions.CleanUp:
                            SetFormatFunctionStatus(available);
                            break;
                        case AvailableChangedFunctions.Save:
                            SetSaveFunctionStatus(available);
                            //在OLE编辑无状态切换功能
                            if (!allDrawPalettes[RalteTecPalette.Instance.Pid].IsOLE)
                            {
                                //切换页签或者切换时保存 可能会触发自动保存检查分子字段。其它操作会有指纹失效保存操作触发检查分子字段。
                                if (allDrawPalettes[RalteTecPalette.Instance.Pid].IsTabChanging)
                                {
                                    allDrawPalettes[RalteTecPalette.Instance.Pid].IsTabChanging = false;
                                }
                                else{
                                    SetTabChangedState(available);
                                }
                            }
                            break;
                        case AvailableChangedFunctions.Tiled:
                            SetAutoDistributionFunctionStatus(available);
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception)
                {
                }
            });
        }
        #endregion
        #endregion

    }
}
