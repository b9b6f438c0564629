/*
 * Handles the main window's canvas right-click menu. Most handlers pass straight to palette,
 * drawing or native helpers, and several use paletteContextMenuPopupPoint, the point where the
 * menu was opened, as the location for paste and node-direction commands. The selection-to-search
 * path converts the selected elements to SMILES, renders them to a PNG in the file-manage picture
 * folder, and hands both to the page in the embedded file search browser through
 * window.updateSelectAndSearch. The tab index and search flag passed with them tell the page which
 * view to update. The search handlers first send device data and the web API URL through
 * window.setToken and switch the file manager panel. The encyclopedia and expand/contract handlers
 * check permissions before they act.
 */
using RalteTec.WpfForm.CoreDataLibImpl;
using RalteTec.WpfForm.CoreWPFImpl;
using RalteTec.WpfForm.Enums;
using RalteTec.WpfForm.Html;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.WinForms;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Dynamic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Net.Http;
using System.Net.WebSockets;
using System.Printing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Xps.Packaging;
using CefSharp;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.DAL;
using RalteTec.Model;
using RalteTec.WpfForm.Export;
using RalteTec.WpfForm.http;
using TalleFen;
using File = System.IO.File;
using MessageBox = System.Windows.MessageBox;
using MessageDisplay = RalteTec.WpfForm.PublicClass.MessageDisplay;
using UserControl = System.Windows.Controls.UserControl;
using System.Collections.Concurrent;
using System.Web;

namespace RalteTec.WpfForm
{
    public partial class MainWindow : ILifeSpanHandler
    {
        #region 结构式输入画图 
        private void ToolStripMenuItemPasteSmiles_Click(object sender, RoutedEventArgs e)
        {
            // Pastes at the point where the context menu opened rather than at the current mouse
            // position; the MOL and IUPAC handlers below do the same.
            PasteSmilesAsStruct(sender, e, paletteContextMenuPopupPoint);

        }
        private void ToolStripMenuItemPasteMOLV2000_Click(object sender, RoutedEventArgs e)
        {
            PasteMolV2000AsStruct(sender, e, paletteContextMenuPopupPoint);
        }
        private void ToolStripMenuItemPasteMOLV3000_Click(object sender, RoutedEventArgs e)
        {
            PasteMolV3000AsStruct(sender, e, paletteContextMenuPopupPoint);
        }
        private void ToolStripMenuItemPasteIUPACName_Click(object sender, RoutedEventArgs e)
        {
            PasteIUPACNameAsStructure(paletteContextMenuPopupPoint);
        }
        #endregion
        #region 翻转设置
        private void ToolStripMenuItemHorizontalMirror_Click(object sender, RoutedEventArgs e)
        {
            SetHorizontalMirrorFlip();
        }

        private void ToolStripMenuItemVerticalMirror_Click(object sender, RoutedEventArgs e)
        {
            SetVerticalMirrorFlip();
        }
        #endregion

        #region 其他Canvas Menu
        private void CanvasContextMenuItemStructureToIUPACName_Click(object sender, RoutedEventArgs e)
        {
            StructureToIUPACName();
        }
        private void CanvasContextMenuItemShowRS_Click(object sender, RoutedEventArgs e)
        {
            ShowChirlity();
        }
        private void CanvasContextMenuItemCloseRS_Click(object sender, RoutedEventArgs e)
        {
            CloseChirlity();
        }
       

        #endregion

        public ContextMenu ContextMenuStripPalleteRight { get; private set; }
        /// <summary>
        /// Auto and Horizontal share one flow: they make the clicked item the only checked choice
        /// in the alignment submenu, then apply the node direction at the menu's popup point,
        /// narrowed from double to float with Z fixed at 0.
        /// </summary>
        private void CanvasContextMenuItemGroupsAlignment_Auto_Click(object sender, RoutedEventArgs e)
        {
            ChangeGroupsAlignmentItemsCheckStatus(sender);
            KDPaletteUtil.SetNodeDirect(KDAutoNodeDirect.KDNodeAuto, new KDPoint
            {
                X = (float)paletteContextMenuPopupPoint.X, Y = (float)paletteContextMenuPopupPoint.Y, Z = 0
            },"");
        }
        private void CanvasContextMenuItemGroupsAlignment_Horizontal_Click(object sender, RoutedEventArgs e)
        {
            ChangeGroupsAlignmentItemsCheckStatus(sender);

            KDPaletteUtil.SetNodeDirect(KDAutoNodeDirect.KDNodeHorizontal, new KDPoint
            {
                X = (float)paletteContextMenuPopupPoint.X,
                Y = (float)paletteContextMenuPopupPoint.Y,
                Z = 0
            }, "");
        }
        /// <summary>
        /// Gives the alignment submenu radio-button behaviour: the sender is checked and every
        /// other MenuItem in CanvasContextMenuItemGroupsAlignment is unchecked. Items are matched
        /// by Name, so an item sharing the sender's name keeps its state. A sender that isn't a
        /// MenuItem changes nothing, and non-MenuItem entries such as separators are skipped.
        /// </summary>
        private void ChangeGroupsAlignmentItemsCheckStatus(object sender)
        {
            var item = sender as MenuItem;
            if (item != null)
            {
                item.IsChecked = true;
                foreach (var m in CanvasContextMenuItemGroupsAlignment.Items)
                {
                    var menu = m as MenuItem;
                    if (menu != null && menu.Name != item.Name)
                    {
                        ((MenuItem)m).IsChecked = false;
                    }
                }
            }
        }
        #region Draw

        private void ToolStripMenuItemFormat_Click(object sender, RoutedEventArgs e)
        {
            SetFormat();
        }

        private void ToolStripMenuItemAutoDistribute_Click(object sender, RoutedEventArgs e)
        {
            SetAutoDistribution();
        }

        private void ToolStripMenuItemZTop_Click(object sender, RoutedEventArgs e)
        {
            SetZTop();
        }

        private void ToolStripMenuItemZBottom_Click(object sender, RoutedEventArgs e)
        {
            SetZBottom();
        }

        // ReSharper disable once UnusedMember.Global
        public void CleanUpProgressCallback(object obj1, object obj2)
        {
            //已经完成
            var bRes = (bool)obj1;
            //完成进度
            var int32Precents = (int)obj2;
            // The casts above require obj1 to be a boxed bool and obj2 a boxed int; anything else
            // throws InvalidCastException before the UI is touched. Dispatcher.Invoke runs the
            // update on the UI thread and blocks the caller until it finishes, so the bar is shown
            // and set even when a worker thread reports progress.
            this.Dispatcher.Invoke(() =>
            {
                processingProgress.Visibility = Visibility.Visible;
                this.processingProgress.Value = int32Precents;
            });
        }

        private void ToolStripMenuItemAlignTop_Click(object sender, RoutedEventArgs e)
        {
            SetAlignTop();
        }

        private void ToolStripMenuItemAlignBottom_Click(object sender, RoutedEventArgs e)
        {
            SetAlignBottom();
        }

        private void ToolStripMenuItemAlignLeftRightCenter_Click(object sender, RoutedEventArgs e)
        {
            SetLeftRightMidAlign();
        }

        private void ToolStripMenuItemAlignTopBottomCenter_Click(object sender, RoutedEventArgs e)
        {
            SetTopBottomCenterAlign();
        }

        private void ToolStripMenuItemAlignLeft_Click(object sender, RoutedEventArgs e)
        {
            SetAlignLeft();
        }

        private void ToolStripMenuItemAlignRight_Click(object sender, RoutedEventArgs e)
        {
            SetAlignRight();
        }
        #endregion

        #region Edit
        private void ToolStripMenuItemMolecule_Click(object sender, RoutedEventArgs e)
        {
            // This is scheduled before the selection call. The delayed update runs on the UI
            // thread only after this handler returns, so it reads the selection that
            // SelectMolecule makes.
            PauseUpdateSelectPicAndSmiles(0, false);
            //本来是没选择的时候跳到面板上选择分子，因为怕选不到只好先选择，所以现在反了
            GShortCutKeyUtil.SelectMolecule(!IsExistsElementsOnPalette, new KDPoint((float)paletteContextMenuPopupPoint.X, (float)paletteContextMenuPopupPoint.Y, 0f), "");
        }

        private void ToolStripMenuItemCut_Click(object sender, RoutedEventArgs e)
        {
            SetCut();
        }
   
        /// <summary>
        /// 右键菜单剪贴事件
        /// </summary>
        public void PauseUpdateSelectPicAndSmiles(int tabIndex, bool search, bool isUpdatePic = false)
        {
            // Defers the refresh: the worker thread waits 200 ms, then marshals
            // UpdateSelectPicAndSmiles onto the UI thread with Dispatcher.Invoke, so it cannot run
            // before the calling UI handler has returned. Unlike a direct call, isUpdatePic
            // defaults to false here.
            new KDThread(() =>
            {
                Thread.Sleep(200);
                this.Dispatcher.Invoke(() =>
                {
                    UpdateSelectPicAndSmiles(tabIndex, search, isUpdatePic);
                });
            },"Pause5UpdateSelectPicAndSmiles", true).Start();
        }
        /// <summary>
        /// 更新选择剪贴图片
        /// </summary>
        public void UpdateSelectPicAndSmiles(int tabIndex, bool search, bool isUpdatePic = true)
        {
            // Exits early only when isUpdatePic is false and either no palette instance exists or
            // search is false. Example: PauseUpdateSelectPicAndSmiles(0, false) arrives with
            // search false and isUpdatePic false, so it returns here; the search handlers pass
            // search true and get past this check.
            if (RalteTecPalette.Instance == null || search == false)
                if (isUpdatePic == false)
                    return;
            // The selection JSON goes through the native converter, whose returned pointer is read
            // as a Unicode string and deserialized; Code 0 marks a successful conversion.
            var selectedElementsJson = KDPaletteUtil.GetSelectedElementsJson("");
            //获得SmilesJson
            var smilesJson = Newtonsoft.Json.JsonConvert.DeserializeObject<KDDataJsonModel>(StringConvertTool.IntPtrToStringUniString(KDDataLibUtil.ConvertKDJson2Smiles(selectedElementsJson)));
            if (smilesJson.Code == 0)
            {

                // A null SMILES becomes an empty string, so the HTML encoding and script call
                // always receive a string.
                var str = smilesJson.Smiles ?? "";
                //存储剪贴图片
                if (!Directory.Exists(PathConfig.FileManagePicPath))
                    Directory.CreateDirectory(PathConfig.FileManagePicPath);
                // A fresh GUID in N format (32 hex digits, no dashes) gives each snapshot its own
                // file name, so earlier pictures are not overwritten.
                var path = Path.Combine(PathConfig.FileManagePicPath, Guid.NewGuid().ToString("N") + ".png");
                var factoryPng = new ExportFactory().Create(ExportFactory.ExportType.PNG);
                // A temporary image palette is created with the current palette's format settings
                // and used to draw the selection. It is released once the PNG has been written.
                string ptrPalette = CoreImagePaletteUtil.GenerateImagePalette(new KDImageCanvas(), KDPaletteUtil.GetFormatValue(RalteTecPalette.Instance.Pid), 0, 0);
                var res = CoreImagePaletteUtil.Draw(selectedElementsJson, KDPaletteUtil.GetFormatValue(RalteTecPalette.Instance.Pid), ptrPalette);
                // The picture size is the drawn frame's right plus left and bottom plus top, plus
                // a 3-pixel margin; for a frame with left 10 and right 200, the width is 213.
                var size = new Size
                {
                    Height = res.Frame.bottom + res.Frame.top + 3,
                    Width = res.Frame.right + res.Frame.left + 3
                };
                factoryPng.Draw(size, res.Options, false);
                // Writes the PNG at 96 DPI to the generated path. The page is given this path
                // afterwards, so the file exists before the script call.
                factoryPng.Close(size, 96, path, 0);
                CoreImagePaletteUtil.DeleteImagePalette(ptrPalette);
                //存储剪贴图片
                if (res != null)
                {
                    try
                    {
                        // The SMILES and the picture path are both HTML-encoded before they reach
                        // window.updateSelectAndSearch, together with the tab index and the search
                        // flag. The callers in this file pass tab 0 for molecule select, 3 for
                        // local search and 4 for cloud search.
                        fileSearchBrowser.ExecuteJsScript("window.updateSelectAndSearch",
                            GSpanUtil.EncodeFaceHtml(str), GSpanUtil.EncodeFaceHtml(path), tabIndex, search);
                    }
                    catch (Exception e)
                    {
                        // If the script call throws, the message goes to the console and the page
                        // is called again with empty values, so it still receives an update.
                        Console.WriteLine(e.Message);
                        fileSearchBrowser.ExecuteJsScript("window.updateSelectAndSearch", GSpanUtil.EncodeFaceHtml(""),
                            GSpanUtil.EncodeFaceHtml(""), tabIndex, search);
                    }
                }
                else
                {
                    fileSearchBrowser.ExecuteJsScript("window.updateSelectAndSearch", GSpanUtil.EncodeFaceHtml(""),
                        GSpanUtil.EncodeFaceHtml(""), tabIndex, search);
                }
            }
            else
            {
                // When conversion fails, the page is cleared with empty values only for non-search
                // updates; a failed search leaves the page untouched.
                if(search == false)
                    fileSearchBrowser.ExecuteJsScript("window.updateSelectAndSearch", GSpanUtil.EncodeFaceHtml(""), GSpanUtil.EncodeFaceHtml(""), tabIndex, search);
            }
        }
      
        private void ToolStripMenuItemSearchFile_Click(object sender, RoutedEventArgs e)
        {
            // Device data is pushed to the browser before the view changes or any search script
            // runs.
            this.SearchBrowserSetToken();


            if (RalteTecPalette.Instance != null)
            {
                ChangeFileManagerViewStatus();
                // A search runs only when the palette has elements and a non-empty selection.
                // Otherwise the page is sent back to all files through jsGoBackAllFile, with 1
                // from this handler and 2 from the cloud handler.
                if (IsExistsElementsOnPalette && !string.IsNullOrEmpty(KDPaletteUtil.GetSelectedElementsJson("")))
                {
                    UpdateSelectPicAndSmiles(3, true);
                }
                else
                {
                    fileSearchBrowser.ExecuteJsScript("window.jsGoBackAllFile", 1);
                }
            }
        }
        private void ToolStripMenuItemSearchCloudsFile_Click(object sender, RoutedEventArgs e)
        {

            // showLogin starts true, so a user who already holds a token skips the login window.
            // With no token, a null or false result from ShowLoginWindow stops the search, but
            // device data is still sent to the browser.
            bool? showLogin = true;
            if (string.IsNullOrEmpty(RalteTec.WpfForm.Logic.UserAccountMemoryHelper.GetToken()))
            {
                showLogin = ShowLoginWindow();
            }
            this.SearchBrowserSetToken();
            if (showLogin != null && showLogin.Value && RalteTecPalette.Instance != null)
            {
                ChangeFileManagerViewStatus();
                if (IsExistsElementsOnPalette && !string.IsNullOrEmpty(KDPaletteUtil.GetSelectedElementsJson("")))
                {
                    UpdateSelectPicAndSmiles(4, true);
                }
                else
                {
                    fileSearchBrowser.ExecuteJsScript("window.jsGoBackAllFile", 2);
                }
            }
        }

        /// <summary>
        /// Sends the serialized device data and the web API URL to the page's window.setToken. The
        /// token itself is read only so the error log can say whether one exists. Nothing is sent
        /// while the browser is null or not yet initialized.
        /// </summary>
        private void SearchBrowserSetToken()
        {
            string token = RalteTec.WpfForm.Logic.UserAccountMemoryHelper.GetToken();
            string jsonData = JsonConvert.SerializeObject(HttpManager.GetWebDeviceData());
            if (fileSearchBrowser != null && fileSearchBrowser.IsBrowserInitialized)
            {
                try
                {
                    fileSearchBrowser.ExecuteScriptAsync("window.setToken", jsonData, UrlConfig.RalteTecAPPWebApiUrl);

                }
                catch (Exception e)
                {
                    // A failure is logged as three entries: whether a token exists, the URL, and
                    // then the exception.
                    KDLogger.Error("MainWindow", "setBrowserCloudToken", string.IsNullOrEmpty(token) ? "no token" : "token set");
                    KDLogger.Error("MainWindow", "setBrowserCloudToken", UrlConfig.RalteTecAPPWebApiUrl);
                    KDLogger.Error("MainWindow", "setBrowserCloudToken", e);
                }
            }
        }


        #endregion

        #region Draw Setting
        private void ToolStripMenuItemDrawingSettingsCustom_Click(object sender, RoutedEventArgs e)
        {
            SetDrawSettings(false);
        }

        private void ACSDocument1996ToolStripMenuItem_Click(object sender, RoutedEventArgs e)
        {
            SetDrawSettingDoc96(false);
        }

        private void AralteTecdocument_Click(object sender, RoutedEventArgs e)
        {
            SetDrawSettingDocRalteTec(false);
        }
        #endregion

        #region 变换漫画界面的大小
        /// <summary>
        /// Shows the file manager panel if it is hidden, then hides it whenever mViewFileManage is
        /// disabled. The disabled state therefore wins, even right after the panel was shown.
        /// </summary>
        public void ChangeFileManagerViewStatus()
        {
            if (structAndCloudPanel.Visibility != Visibility.Visible)
            {
                ShowFileManagerView();
            }
            if (!mViewFileManage.IsEnabled)
            {
                HideFileManagerView();
            }
        }
        #endregion

        #region 应用设置
        private void ToolStripMenuItemMerge_Click(object sender, RoutedEventArgs e)
        {
            KDPaletteUtil.Join("");
        }
        #endregion

        #region 百科设置
        private void SearchSmilesToChem_Click(object sender, RoutedEventArgs e)
        {
            // Stops silently when no palette exists or the encyclopedia permission check fails.
            if (TalleFen.RalteTecPalette.Instance == null)
            {
                return;
            }
            if (!PermissionManager.CheckBaikePermission(this))
            {
                return;
            }
            // With nothing selected, the encyclopedia tab opens with an empty query.
            if (!KDPaletteUtil.IsSelectedElements(""))
            {
                CreatePediaTab("", "1");
                return;
            }
            // Unlike UpdateSelectPicAndSmiles, this path does not check the conversion Code. An
            // empty or null SMILES skips the length check and encoding and still opens the tab.
            var smilesJson = Newtonsoft.Json.JsonConvert.DeserializeObject<KDDataJsonModel>(StringConvertTool.IntPtrToStringUniString(KDDataLibUtil.ConvertKDJson2Smiles(KDPaletteUtil.GetSelectedElementsJson(""))));
            var str = smilesJson.Smiles;
            if (!string.IsNullOrEmpty(str))
            {
                // A SMILES longer than 1000 characters is refused with the localized smilesTooLong
                // message instead of being sent as a query. Shorter ones are URL-encoded as UTF-8
                // first.
                if (str.Length > 1000)
                {
                    MessageDisplay.Show(this, (string)this.FindResource("smilesTooLong"));
                    return;
                }
                str = UrlEncode(str, Encoding.UTF8, true);

            }
            this.CreatePediaTab(str, "1");
        }
        #endregion
        #region 扩展类型
        private void ToolStripMenuItemSupExpand_Click(object sender, RoutedEventArgs e)
        {
            // Expand and contract each run only after their own permission check passes; otherwise
            // nothing is done.
            if (PermissionManager.CheckExpandSupPermission(this))
            {
                KDPaletteUtil.ExpandSup("");
            }
        }
        private void CanvasContextMenuItemSupContract_Click(object sender, RoutedEventArgs e)
        {
            if (PermissionManager.CheckContractSupPermission(this))
            {
                KDPaletteUtil.ContractSup("");
            }
        }
        #endregion
    }
}
