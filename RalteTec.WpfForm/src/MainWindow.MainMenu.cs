/*
 * Wires the main window's top menus, its recent-files lists and the canvas context menu to the
 * drawing and file actions defined elsewhere in the window. The File, Edit, View, Option and Help
 * handlers each read the clicked MenuItem from the routed event's OriginalSource and pick an
 * action by matching its Name against the named menu items. Export, print, ExpandSup and
 * ContractSup run only after a PermissionManager check passes. SetOpenFileToRecentFileList stores
 * a path and a rendered PNG thumbnail, then SetOpenRecentFileList rebuilds the menu list, the
 * thumbnail grid and the plain list on a worker task, sending each UI change back through the
 * Dispatcher. Every recent entry, whether menu item, button or grid item, ends in
 * OpenFileFromRecentList, which opens the file if it exists and otherwise drops the record and
 * rebuilds the lists.
 */
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;
using TalleFen;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Printing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using RalteTec.WpfForm.CoreDataLibImpl;
using System.Threading.Tasks;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.WPFCanvasCore;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using RalteTec.WpfForm.Windows;
using RalteTec.Model;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, CefSharp.ILifeSpanHandler
    {
        #region Function
        /// <summary>
        /// 隐藏模板右边子面板
        /// 设置两个栏位的列宽
        /// </summary>
        /// <param name="onlyRightView">只隐藏相反子面板列表,不影藏调色板</param>
        public void HideTemplateEditPanel(bool onlyRightView = false)
        {
            // Does nothing when the template list is already collapsed, so calling it repeatedly
            // is harmless.
            if (TemplateScroller.Visibility == Visibility.Visible)
            {
                // The root template menu is reset before the sub-list is hidden, so the menu
                // reflects the collapsed state.
                SetMenuTemplateRootList();
                //********************************
                //先隐藏模板子列表
                //********************************
                TemplateScroller.Visibility = Visibility.Collapsed;

                //消灭掉点击后的模版列表内容
                if (TempEditList.Children.Count > 0)
                {
                    // Dropping the children and replacing CustomSections with an empty list keeps
                    // the sections in step with the now-empty panel; both are left untouched when
                    // the panel already has no children.
                    TempEditList.Children.Clear();

                    this.CustomSections = new List<KDTempSectionModel>();
                }

                //然后移除右栏位的宽度
                if (!onlyRightView)
                {
                    // With onlyRightView true the template palette tab stays open and only the
                    // list column is hidden.
                    CloseTemplatePalette();
                }

                //第一栏位的列宽设计为100%, 第二栏位为0%
                this.mainContentGridCol1.Width = new GridLength(100, GridUnitType.Star);
                // Star sizing of 100 and 0 gives the first column all the space, and MinWidth is
                // cleared as well because a leftover minimum would keep the second column visible
                // at zero star.
                this.mainContentGridCol2.Width = new GridLength(0, GridUnitType.Star);
                this.mainContentGridCol2.MinWidth = 0;
            }
        }

        /// <summary>
        /// 关闭模板面板(UI层)
        /// </summary>
        public void CloseTemplatePalette()
        {
            try
            {
                PaletteWrapper palette = null;
                // allDrawPalettes holds key/value pairs, so FirstOrDefault returns a default pair
                // whose Value is null when no template palette is open, and that null Value is
                // what the next check tests.
                var item = allDrawPalettes.FirstOrDefault(s => s.Value.PaletteType == PaletteWrapperType.TemplatePalette);
                if (item.Value != null)
                {
                    palette = item.Value;
                    //清除模版面板
                    SetTemplateModel(null);
                    // The template model is cleared before the tab is closed. Any exception from
                    // either step is swallowed by the empty catch, so a failed close leaves the UI
                    // as it was.
                    GetTabByGPalette(palette).Close();
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region 菜单文件functions
        /// <summary>
        /// 顶部主菜单-文件
        /// 点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MFileItem_Click(object sender, RoutedEventArgs e)
        {
            // The handler compares names and not object references, so every item under this menu
            // must have a distinct Name. The sender is the element the handler is attached to, so
            // only OriginalSource identifies the clicked item.
            MenuItem item = (e.OriginalSource as MenuItem);
            if (item.Name == mNewFile.Name)
            {
                #region 菜单-文件-New
                // Passing true creates a new document tab together with its UI.
                CreateTabWidthUI(true);
                #endregion
            }
            else if (item.Name == mMenuOpenFile.Name)
            {
                #region 菜单-文件-Open
                OpenFileUI();
                #endregion
            }
            else if (item.Name == mSave.Name)
            {
                #region 菜单-文件-Save
                SaveFile();
                #endregion
            }
            else if (item.Name == mSaveAs.Name)
            {
                #region 菜单-文件-SaveAs
                SaveAsFile();
                #endregion
            }
            else if (item.Name == mImport.Name)
            {
                #region 菜单-文件-Import
                SetImport();
                #endregion
            }
            else if (item.Name == mExport.Name)
            {
                #region 菜单-文件-Export
                // Export and print go through permission checks that receive this window; the
                // action runs only when the check returns true.
                if (PermissionManager.CheckExportImagePermission(this))
                {
                    SetExport();
                }
                #endregion
            }
            else if (item.Name == mPrint.Name)
            {
                #region 菜单-文件-Print
                if (PermissionManager.CheckPrintPermission(this))
                {
                    PrintCanvas();
                }

                #endregion
            }
            else if (item.Name == mDrawSetting.Name)
            {
                #region 菜单-文件-DrawSetting
                SetDrawSettings(true);
                #endregion
            }
            else if (item.Name == mDrawSettingDoc96.Name)
            {
                #region 菜单-文件-DrawSettingDoc96
                SetDrawSettingDoc96(true);
                #endregion
            }
            else if (item.Name == mDrawSettingDocKing.Name)
            {
                #region 菜单-文件-DrawSettingDocRalteTec
                SetDrawSettingDocRalteTec(true);
                #endregion    
            }
            else if (item.Name == mPageSetting.Name)
            {
                #region 菜单-文件-PageSetting
                SetPageSettings();
                #endregion
            }
            else if (item.Name == mExit.Name)
            {
                #region 菜单-文件-Exit
                // Exit closes all document tabs rather than the application. The file list page is
                // shown only when CloseAllTab returns true, for example when no tab's close is
                // cancelled through the CancelEventArgs, which starts out not cancelled.
                if (CloseAllTab(new CancelEventArgs(false)))
                {
                    //******************************
                    //文件列表页
                    //******************************
                    gridStructOpenFile.Visibility = Visibility.Visible;
                    gridPalette.Visibility = Visibility.Collapsed;
                }
                #endregion
            }
        }

        /// <summary>
        /// 顶部主菜单-编辑
        /// 点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MEdit_Click(object sender, RoutedEventArgs e)
        {
            // Dispatches the same way as MFileItem_Click, by the Name of the clicked item.
            MenuItem item = (e.OriginalSource as MenuItem);
            if (item.Name == mEditUndo.Name)
            {
                SetUndo();
            }
            else if (item.Name == mEditRedo.Name)
            {
                SetRedo();
            }
            else if (item.Name == mEditCut.Name)
            {
                SetCut();
            }
            else if (item.Name == mEditCopy.Name)
            {
                SetCopy(false);
            }
            else if (item.Name == mEditPaste.Name)
            {
                // Menu pastes have no mouse position, so they target the canvas centre, e.g. a 800
                // by 600 canvas gives the point (400, 300).
                SetPaste(new System.Windows.Point(GetCanvasWidth() / 2, GetCanvasHeight() / 2));
            }
            else if (item.Name == mEditSelectAll.Name)
            {
                SetSelectAll();
            }
            else if (item.Name == mEditClearBoard.Name)
            {
                SetClearBoard();
            }
            else if (item.Name == mEditCopyAsSMILES.Name)
            {
                SetCopySmiles();
            }
            else if (item.Name == mEditCopyAsMolV2000.Name)
            {
                SetCopyMOLV2000();
            }
            else if (item.Name == mEditCopyAsMolV3000.Name)
            {
                SetCopyMOLV3000();
            }
            else if (item.Name == mEditCopyAsIUPACName.Name)
            {
                SetCopyIUPACName();
            }
            else if (item.Name == mEditCopyAsChemDraw.Name)
            {
                SetCopyChemDraw();
            }
            else if (item.Name == mEditPasteAsSMILES.Name)
            {
                // The three structure-paste entries use the same centre point and also forward the
                // sender and event args.
                PasteSmilesAsStruct(sender, e, new System.Windows.Point(GetCanvasWidth() / 2, GetCanvasHeight() / 2));
            }
            else if (item.Name == mEditPasteAsMolV2000.Name)
            {
                PasteMolV2000AsStruct(sender, e, new System.Windows.Point(GetCanvasWidth() / 2, GetCanvasHeight() / 2));
            }
            else if (item.Name == mEditPasteAsMolV3000.Name)
            {
                PasteMolV3000AsStruct(sender, e, new System.Windows.Point(GetCanvasWidth() / 2, GetCanvasHeight() / 2));
            }
            else if (item.Name == mEditPasteAsIUPACName.Name)
            {
                // Unlike the other pastes, pasting an IUPAC name from the menu uses the origin (0,
                // 0) and not the canvas centre.
                PastIUPACName(new System.Windows.Point(0, 0));
            }
            else if (item.Name == mEditMirrorFlipHorizontal.Name)
            {
                SetHorizontalMirrorFlip();
            }
            else if (item.Name == mEditMirrorFlipVertical.Name)
            {
                SetVerticalMirrorFlip();
            }
            else if (item.Name == mEditAlignmentTop.Name)
            {
                SetAlignTop();
            }
            else if (item.Name == mEditAlignmentBottom.Name)
            {
                SetAlignBottom();
            }
            else if (item.Name == mEditAlignmentTopBottomCenter.Name)
            {
                SetTopBottomCenterAlign();
            }
            else if (item.Name == mEditAlignmentLeft.Name)
            {
                SetAlignLeft();
            }
            else if (item.Name == mEditAlignmentRight.Name)
            {
                SetAlignRight();
            }
            else if (item.Name == mEditAlignmentLeftRightCenter.Name)
            {
                SetLeftRightMidAlign();
            }
            else if (item.Name == mEditZIndexTop.Name)
            {
                SetZTop();
            }
            else if (item.Name == mEditZIndexBottom.Name)
            {
                SetZBottom();
            }
            else if (item.Name == mEditAutoDistribution.Name)
            {
                SetAutoDistribution();
            }
            else if (item.Name == mEditStructureToIUPACName.Name)
            {
                StructureToIUPACName();
            }
            else if (item.Name == mEditZoomIn.Name)
            {
                // CmbScaleTextEnabled is set to false while the scale value is stepped and the
                // view is rescaled around the palette centre, and is set back to true afterwards.
                // Zoom out repeats the same order.
                CmbScaleTextEnabled = false;
                SetZoomInScaleValue();
                ScaleByPaletteCenterPoint(null);
                CmbScaleTextEnabled = true;
            }
            else if (item.Name == mEditZoomOut.Name)
            {
                CmbScaleTextEnabled = false;
                SetZoomOutScaleValue();
                ScaleByPaletteCenterPoint(null);
                CmbScaleTextEnabled = true;
            }
            else if (item.Name == mEditFormat.Name)
            {
                SetFormat();
            }
            else if (item.Name == mEditView3D.Name)
            {
                Show3D();
            }
            else if (item.Name == mEditExpanSup.Name)
            {
                if (PermissionManager.CheckExpandSupPermission(this))
                {
                    // ExpandSup and ContractSup are called with an empty string and run only after
                    // their own permission check passes.
                    KDPaletteUtil.ExpandSup("");
                }
            }
            else if (item.Name == mEditContractSup.Name)
            {
                if (PermissionManager.CheckContractSupPermission(this))
                {
                    KDPaletteUtil.ContractSup("");
                }
            }
            else if (item.Name == mEditRSShow.Name)
            {
                ShowChirlity();
            }
            else if (item.Name == mEditRSClose.Name)
            {
                CloseChirlity();
            }
        }

        /// <summary>
        /// 全局粘贴IUPCA名字
        /// </summary>
        /// <param name="mousePoint"></param>
        private void PastIUPACName(System.Windows.Point mousePoint)
        {
            PasteIUPACNameAsStructure(mousePoint);
        }

        /// <summary>
        /// 顶部主菜单-查看
        /// 点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MView_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = (e.OriginalSource as MenuItem);
            if (item.Name == mViewChemicalProperty.Name)
            {
                // View toggles pass the clicked item's IsChecked value, so each panel or overlay
                // follows the checkbox state shown in the menu.
                ChangeChemcalWindowStatus(mViewChemicalProperty.IsChecked);
            }
            else if (item.Name == mViewPeriodicTable.Name)
            {
                OpenPeriodicTableWindow();
            }
            else if (item.Name == mViewFileManage.Name)
            {
                SetFileManageWindowStatus();
            }
            else if (item.Name == mViewGridline.Name)
            {
                SetPaletteGridline(mViewGridline.IsChecked);
            }
            else if (item.Name == mViewRulerline.Name)
            {
                SetPaletteRulerline(mViewRulerline.IsChecked);
            }
            else if (item.Name == mViewSmartGuides.Name)
            {
                SetPaletteSmartGuides(mViewSmartGuides.IsChecked);
            }
            else if (item.Name == mViewColorTool.Name)
            {
                ChangeColorWindowStatus(mViewColorTool.IsChecked);
            }
            else if (item.Name == mViewAlignTool.Name)
            {
                ChangeAlignToolWindowStatus(mViewAlignTool.IsChecked);
            }

        }

        /// <summary>
        /// 顶部主菜单-选项
        /// 点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MOption_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = (e.OriginalSource as MenuItem);
            if (item.Name == mWorkFolderManage.Name)
            {
                ShowWorkFolderManageWindow();
            }
            else if (item.Name == mOptionAccountSync.Name)
            {

            }
            else if (item.Name == mOptionCheckOpen.Name)
            {
                // The proof status is written and then read back. Both check marks and the palette
                // refresh change only when the read-back value matches the request, so the menu
                // never shows a state that KDPaletteUtil did not accept.
                KDPaletteUtil.SetProofStatus(true);
                if (KDPaletteUtil.GetProofStatus() == true)
                {
                    mOptionCheckClose.IsChecked = false;
                    mOptionCheckOpen.IsChecked = true;
                    PaletteRefresh();
                }
            }
            else if (item.Name == mOptionCheckClose.Name)
            {
                KDPaletteUtil.SetProofStatus(false);
                if (KDPaletteUtil.GetProofStatus() == false)
                {
                    mOptionCheckClose.IsChecked = true;
                    mOptionCheckOpen.IsChecked = false;
                    PaletteRefresh();
                }
            }
            else if (item.Name == mOptionColorModeColor.Name)
            {
                // Colour mode and the GCShowStyle display modes are applied directly without
                // reading anything back.
                SetPaletteColorMode(Enums.PaletteColorMode.Color);
            }
            else if (item.Name == mOptionColorModeBlack.Name)
            {
                SetPaletteColorMode(Enums.PaletteColorMode.Black);
            }
            else if (item.Name == mOptionCStyleHidden.Name)
            {
                SetPaletteCStykeMode(GCShowStyle.Hidden);

            }
            else if (item.Name == mOptionCStyleAll.Name)
            {
                SetPaletteCStykeMode(GCShowStyle.All);
            }
            else if (item.Name == mOptionCStyleLast.Name)
            {
                SetPaletteCStykeMode(GCShowStyle.Last);
            }
        }

        /// <summary>
        /// 顶部主菜单-帮助
        /// 点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MHelp_Click(object sender, RoutedEventArgs e)
        {
            // Help entries open pages in the default handler through Process.Start.
            MenuItem item = (e.OriginalSource as MenuItem);
            if (item.Name == mHelpVersion.Name)
            {
                OpenHelpVersionWindow();
            }
            else if (item.Name == mHelpContactUs.Name)
            {
                // The URL template is filled with the lower-cased language argument, and then
                // every "zh" in the whole formatted string is removed, not only in the inserted
                // argument. The other URL entries below use the same pattern.
                Process.Start(string.Format(UrlConfig.ContactUsHtmlUrl, WebApiLanguageConfig.GetWebApiLanguageArgsByLanguageCode(ApplicationStatus.CurrentLanguagePage.LanguageShortCode).ToLower()).Replace("zh", ""));
            }
            else if (item.Name == mHelpInstructionss.Name)
            {
                Process.Start(string.Format(UrlConfig.InstructionHtmlUrl, WebApiLanguageConfig.GetWebApiLanguageArgsByLanguageCode(ApplicationStatus.CurrentLanguagePage.LanguageShortCode).ToLower()).Replace("zh", ""));
            }
            else if (item.Name == mHelpHelp.Name)
            {
                // The help page depends on the language: the Chinese UI gets the formatted help
                // URL and every other language gets a fixed English page.
                if (ApplicationStatus.CurrentLanguagePage.LanguageShortCode == LanguagePageConfig.LanguageCodePage[LanguageCode.Chinese].LanguageShortCode)
                {
                    Process.Start(string.Format(UrlConfig.PcHelpHtmlUrl, WebApiLanguageConfig.GetWebApiLanguageArgsByLanguageCode(ApplicationStatus.CurrentLanguagePage.LanguageShortCode).ToLower()).Replace("zh", ""));
                }
                else
                {
                    Process.Start("http://www.structure-editor.example/indexen?name=index");
                }
            }
            else if (item.Name == mHelpAppDownload.Name)
            {
                Process.Start(string.Format(UrlConfig.AppDownloadUrl, WebApiLanguageConfig.GetWebApiLanguageArgsByLanguageCode(ApplicationStatus.CurrentLanguagePage.LanguageShortCode).ToLower()).Replace("zh", ""));
            }
            else if (item.Name == mHelpFeedback.Name)
            {
                OpenFeedbackWindow();
            }
            else if (item.Name == mHelpUpdate.Name)
            {
                OpenUpdateWindow();
            }
        }

        #region 收藏功能
        #region 收藏功能 - 获取文件类型枚举值通过文件完整目录
        /// <summary>
        /// 获取文件类型通过文件扩展名
        /// </summary>
        /// <param name="fileFullPath"></param>
        /// <returns></returns>
        private KDFileType GetFileTypeByFileExtType(string fileFullPath, string fullExtensionName = "")
        {
            FileInfo fileInfo = new FileInfo(fileFullPath);
            // The extension is lower-cased first, so ".MOL" and ".mol" map the same way.
            switch (fileInfo.Extension.ToLower())
            {
                case ".king":
                    return KDFileType.King;
                case ".mol":
                    // A .mol path maps to Mol only when fullExtensionName equals
                    // ChemTypeConfig.Mol2000. Any other value, including the default argument,
                    // maps to MolV3000.
                    if (fullExtensionName == Config.FixedConfigData.ChemTypeConfig.Mol2000)
                    {
                        return KDFileType.Mol;
                    }
                    return KDFileType.MolV3000;
                case ".cdx":
                    return KDFileType.CDX;
                case ".kdx":
                    return KDFileType.KDX;
                // Any extension not listed, including a path with no extension, falls back to Mol.
                default:
                    return KDFileType.Mol;
            }
        }
        #endregion

        /// <summary>
        /// Updates the stored record and thumbnail first, then starts the asynchronous rebuild of
        /// all recent lists, so the lists read the new record.
        /// </summary>
        private void SetOpenFileToRecentFileList(string filePath, bool fileOpen = false)
        {
            UpdateRecentFileListData(filePath, fileOpen);
            SetOpenRecentFileList();
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileOpen">是否直接打开,直接打开会重新生成预览图</param>
        private void UpdateRecentFileListData(string filePath, bool fileOpen)
        {
            // Records are looked up by both file name and full path, and an existing thumbnail
            // path is kept as the starting value.
            var fileName = Path.GetFileName(filePath);
            var openRecentFileModel = RecentOpenedFileHelper.GetOpenRecent(fileName, filePath);
            string thumbnailPath = null;
            if (openRecentFileModel != null && !String.IsNullOrEmpty(openRecentFileModel.Thumbnail))
            {
                thumbnailPath = openRecentFileModel.Thumbnail;
            }

            // The thumbnail directory is created on demand because the PNG conversion below writes
            // its output there.
            if (!Directory.Exists(RalteTec.Config.PathConfig.RecentFileThumbnailPath))
            {
                Directory.CreateDirectory(RalteTec.Config.PathConfig.RecentFileThumbnailPath);
            }
            //如果缩略图路径为空,不存在或内容为空,则生成一个新的图片.更新路径到最近记录中
            if (!fileOpen || !File.Exists(thumbnailPath))
            {
                // A rebuild happens whenever fileOpen is false, and also when fileOpen is true but
                // the stored thumbnail file is missing. The first render goes to a new GUID-named
                // PNG in the temp media folder, so it never overwrites an earlier image.
                thumbnailPath = Path.Combine(RalteTec.Config.PathConfig.GetTempMediaPath(), Guid.NewGuid().ToString("N") + ".png");
                //获取数据
                IntPtr jsonPtr = IntPtr.Zero;
                // Extension match lowercases first, like GetFileTypeByFileExtType; any other
                // extension falls through the switch, jsonPtr stays
                // IntPtr.Zero, and the later steps then run on an empty pointer.
                string extension = Path.GetExtension(filePath).ToLower();
                switch (extension)
                {
                    case ".cdx":
                        // Each converter returns a native pointer to the structure data as JSON.
                        // The .mol branch passes 1 and the .king branch passes 2 as the format
                        // argument.
                        jsonPtr = KDDataLibUtil.ConvertCDXFile2Json(filePath, true, false, false, false, false);
                        break;
                    case ".kdx":
                        jsonPtr = KDDataLibUtil.ConvertKDXFile2Json(filePath, true, false, false, false, false);
                        break;
                    case ".mol":
                        jsonPtr = KDDataLibUtil.ConvertFileContent2Json(File.ReadAllText(filePath), 1, true, false, false, false, false);//使用2000版
                        break;
                    case ".king":
                        //只有raltetec格式可以使用自动识别格式
                        jsonPtr = KDDataLibUtil.ConvertFileContent2Json(File.ReadAllText(filePath), 2, true, false, false, false, false);
                        break;
                }
                // The native string is copied into a managed string before FreeHGlobal releases
                // the buffer, so the order of these two lines must not change.
                string jsonPtrStr = StringConvertTool.IntPtrToStringUniString(jsonPtr);
                Marshal.FreeHGlobal(jsonPtr);

                // A Code of 0 in the returned model is the only case that draws an image; any
                // other code leaves no image behind.
                var jsonModel = JsonConvert.DeserializeObject<KDDataJsonModel>(jsonPtrStr);
                if (jsonModel.Code == 0)
                {
                    //在UI线程中绘制
                    this.Dispatcher.Invoke(() =>
                    {
                        // Drawing runs through Dispatcher.Invoke on the UI thread. It renders the
                        // structure JSON with the fixed settings string to the temp PNG, and the
                        // converter then returns the path of the thumbnail written in the
                        // thumbnail directory, which replaces thumbnailPath.
                        DrawFileUtil.GenericDrawImage(jsonModel.KDJson, "{\"documentType\":1,\"fixedLength\":\"0.78\",\"spacing\":\"12\",\"lineWidth\":\"0.0312\",\"boldWidth\":\"0.0936\",\"marginWidth\":\"0.0312\",\"hashSpacing\":\"0.0624\",\"chainsAngle\":120,\"atomFontName\":\"Arial\",\"atomFontStyle\":1,\"atomFontSize\":10,\"textFontName\":\"Arial\",\"textFontStyle\":1,\"textFontSize\":10}", thumbnailPath, Export.ExportFactory.ExportType.PNG, false);
                        thumbnailPath = HelpToolClass.ImageConvertorTool.ConvertPngToThumbnail(RalteTec.Config.PathConfig.RecentFileThumbnailPath, thumbnailPath);
                    });
                }
            }
            // The record is saved with the name, path and the final thumbnail path, whichever
            // branch set it.
            RecentOpenedFileHelper.SetOpenRecent(fileName, filePath, thumbnailPath);
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="filePath">仅更新缩略图</param>
        private void UpdateRecentFileListDataThumbnail(string filePath)
        {
            // Same steps as UpdateRecentFileListData, but it only fills in a missing thumbnail and
            // stores the path through SetOpenRecentThumbnailPath instead of writing the whole
            // record.
            var fileName = Path.GetFileName(filePath);
            var openRecentFileModel = RecentOpenedFileHelper.GetOpenRecent(fileName, filePath);
            string thumbnailPath = null;
            if (openRecentFileModel != null && !String.IsNullOrEmpty(openRecentFileModel.Thumbnail))
            {
                thumbnailPath = openRecentFileModel.Thumbnail;
            }

            if (!Directory.Exists(RalteTec.Config.PathConfig.RecentFileThumbnailPath))
            {
                Directory.CreateDirectory(RalteTec.Config.PathConfig.RecentFileThumbnailPath);
            }
            //如果缩略图路径为空,不存在或内容为空,则生成一个新的图片.更新路径到最近记录中
            if (!File.Exists(thumbnailPath))
            {
                // A thumbnail that still exists is never redrawn here, so this method cannot
                // refresh an outdated image.
                thumbnailPath = Path.Combine(RalteTec.Config.PathConfig.GetTempMediaPath(), Guid.NewGuid().ToString("N") + ".png");
                //获取数据
                IntPtr jsonPtr = IntPtr.Zero;
                string extension = Path.GetExtension(filePath).ToLower();
                // When the source file is gone the method returns before converting, so the record
                // is not updated at all.
                if (!File.Exists(filePath))
                {
                    return;
                }
                switch (extension)
                {
                    case ".cdx":
                        jsonPtr = KDDataLibUtil.ConvertCDXFile2Json(filePath, true, false, false, false, false);
                        break;
                    case ".kdx":
                        jsonPtr = KDDataLibUtil.ConvertKDXFile2Json(filePath, true, false, false, false, false);
                        break;
                    case ".mol":
                        jsonPtr = KDDataLibUtil.ConvertFileContent2Json(File.ReadAllText(filePath), 1, true, false, false, false, false);//使用2000版
                        break;
                    case ".king":
                        //只有raltetec格式可以使用自动识别格式
                        jsonPtr = KDDataLibUtil.ConvertFileContent2Json(File.ReadAllText(filePath), 2, true, false, false, false, false);
                        break;
                }
                // The pointer is copied and freed in the same order as in
                // UpdateRecentFileListData.
                string jsonPtrStr = StringConvertTool.IntPtrToStringUniString(jsonPtr);
                Marshal.FreeHGlobal(jsonPtr);

                var jsonModel = JsonConvert.DeserializeObject<KDDataJsonModel>(jsonPtrStr);
                if (jsonModel.Code == 0)
                {
                    //在UI线程中绘制
                    this.Dispatcher.Invoke(() =>
                    {
                        DrawFileUtil.GenericDrawImage(jsonModel.KDJson, "{\"documentType\":1,\"fixedLength\":\"0.78\",\"spacing\":\"12\",\"lineWidth\":\"0.0312\",\"boldWidth\":\"0.0936\",\"marginWidth\":\"0.0312\",\"hashSpacing\":\"0.0624\",\"chainsAngle\":120,\"atomFontName\":\"Arial\",\"atomFontStyle\":1,\"atomFontSize\":10,\"textFontName\":\"Arial\",\"textFontStyle\":1,\"textFontSize\":10}", thumbnailPath, Export.ExportFactory.ExportType.PNG, false);
                        thumbnailPath = HelpToolClass.ImageConvertorTool.ConvertPngToThumbnail(RalteTec.Config.PathConfig.RecentFileThumbnailPath, thumbnailPath);
                    });
                }
            }
            // Only the thumbnail path of the matching record is updated.
            RecentOpenedFileHelper.SetOpenRecentThumbnailPath(fileName, filePath, thumbnailPath);
        }
        /// <summary>
        /// async void, so callers cannot await it and continue at once. The work runs on a
        /// thread-pool task, and the list builders call Dispatcher.Invoke for their UI changes
        /// because controls can only be touched on the UI thread.
        /// </summary>
        private async void SetOpenRecentFileList()
        {
            await Task.Run(() =>
            {
                SetOpenRecentFileListMenu();
                SetRecentFileGridList();
            });
        }
        #region 收藏功能 - 菜单最近列表
        private void SetOpenRecentFileListMenu()
        {
            // The menu list is limited by its own maximum count, separate from the thumbnail grid
            // limit.
            var listMenu = RecentOpenedFileHelper.GetAllOpenRecent(FileManageLimitDataConfig.RecentOpenFileListMaxFileCount_Menu);
            this.Dispatcher.Invoke(() =>
            {
                SetMenuRecentFileList(listMenu);
            });
        }
        #region 收藏功能 - 顶部菜单-当前列表

        /// <summary>
        /// 设置菜单-最近路径列表
        /// </summary>
        /// <param name="list"></param>
        private void SetMenuRecentFileList(List<OpenRecentFileModel> list)
        {

            //先清空当前列表
            mRecentOpenFileList.Items.Clear();
            if (list != null && list.Count > 0)
            {
                foreach (OpenRecentFileModel model in list)
                {
                    // Each menu item gets the sub-menu template from the window resources and a
                    // Tag that copies the ID, name, path and open time but not the thumbnail.
                    // MRecentOpenFileList_Click later reads the path from this Tag.
                    MenuItem item = new MenuItem()
                    {
                        Template = (System.Windows.Controls.ControlTemplate)this.FindResource("MenuItemControlTemplateSubMenuItem"),
                        Header = model.FileName,
                        Tag = new OpenRecentFileModel
                        {
                            ID = model.ID,
                            FileName = model.FileName,
                            FilePath = model.FilePath,
                            OpenDatetime = model.OpenDatetime
                        }
                    };
                    mRecentOpenFileList.Items.Add(item);
                }
            }
        }

        private void MRecentOpenFileList_Click(object sender, RoutedEventArgs e)
        {

            // A click can come from an element that is not a MenuItem or from an item without a
            // recent-file Tag; both cases return without acting.
            MenuItem item = (e.OriginalSource as MenuItem);
            if (item == null)
            {
                return;
            }
            OpenRecentFileModel model = item.Tag as OpenRecentFileModel;
            if (model == null)
            {
                return;
            }
            //表示找到了
            OpenFileFromRecentList(model.FilePath);
        }

        private void RecentOpenFileList_Click(object sender, RoutedEventArgs e)
        {
            // Button clicks carry the record in the button's Tag. After opening, the main palette
            // tab is brought to the front, which the menu path does not do.
            Button button = (e.OriginalSource as Button);
            if (button == null)
            {
                return;
            }
            OpenRecentFileModel model = button.Tag as OpenRecentFileModel;
            if (model == null)
            {
                return;
            }
            OpenFileFromRecentList(model.FilePath);
            ShowSelectedTabItem(tabMainPalette);
        }
        #endregion

        #endregion
        #region 收藏功能 - 文件管理/最近列表

        private void SetRecentFileGridList()
        {
            // The thumbnail grid and the plain list share one query, limited by the thumbnail
            // maximum, so both show the same records in the same order.
            var listThumbnail = RecentOpenedFileHelper.GetAllOpenRecent(FileManageLimitDataConfig.RecentOpenFileListMaxFileCount_Thumbnail);
            this.Dispatcher.Invoke(() =>
            {
                SetGridPreviewRecentFileList(listThumbnail);
                SetGridListRecentFileList(listThumbnail);
            });
        }

        private void SetGridPreviewRecentFileList(List<OpenRecentFileModel> list)
        {
            // The panel is emptied first so that repeated refreshes do not stack duplicate items.
            recentOpenFileItems.Children.Clear();
            //先清空当前列表
            if (list != null && list.Count > 0)
            {
                foreach (OpenRecentFileModel model in list)
                {
                    var extensionName = System.IO.Path.GetExtension(model.FileName);
                    // The extension drives both the label and the colour lookup: ".cdx" becomes
                    // "cdx", and the lookup key is "CDX". A file name with no extension gives an
                    // empty label and, like any unknown extension, no colour.
                    extensionName = string.IsNullOrEmpty(extensionName) ? "" : extensionName.Substring(1);
                    // When a thumbnail file is missing, the model's Thumbnail is replaced with the
                    // placeholder picture path before the image is loaded.
                    if (!File.Exists(model.Thumbnail))
                    {
                        model.Thumbnail = RalteTec.Config.PathConfig.NoThumbnailPicturePath;
                    }
                    // The grid card shows the name without extension and the open date as
                    // yyyy-MM-dd. Its Tag and click event carry the full path.
                    RecentFileItem item = new RecentFileItem()
                    {
                        FileTypeTextBackground = FileTypePairColorConfig.FileTypeColorPairDic.TryGetValue(extensionName.ToUpper(), out Brush typeBackground) ? typeBackground : null,
                        FileName = System.IO.Path.GetFileNameWithoutExtension(model.FileName),
                        FilePath = model.FilePath,
                        FileTypeText = extensionName,
                        FileDateTime = model.OpenDatetime.ToString("yyyy-MM-dd"),
                        Tag = model.FilePath,
                        ThumbNail = GetBitmapSource(model.Thumbnail),
                        Margin = new Thickness(0, 0, 36, 21)
                    };
                    // Both views use RecentItem_ItemClicked, which receives the path directly from
                    // the item.
                    item.ItemClicked += RecentItem_ItemClicked;
                    recentOpenFileItems.Children.Add(item);
                }
                // noRecentOpenFile is shared with SetGridListRecentFileList. It is hidden when
                // items exist and shown when the list is null or empty; both methods get the same
                // list, so they agree.
                noRecentOpenFile.Visibility = Visibility.Hidden;
                return;
            }
            noRecentOpenFile.Visibility = Visibility.Visible;
        }

        private void SetGridListRecentFileList(List<OpenRecentFileModel> list)
        {
            // Same clearing and empty handling as the preview grid, but this list item has no
            // thumbnail and a smaller bottom margin.
            recentOpenFileList.Children.Clear();
            //先清空当前列表
            if (list != null && list.Count > 0)
            {
                foreach (OpenRecentFileModel model in list)
                {
                    var fileTypeName = System.IO.Path.GetExtension(model.FileName);
                    var extensionName = string.IsNullOrEmpty(fileTypeName) ? "" : fileTypeName.Substring(1);
                    // The list item shows only the first letter of the extension, e.g. ".cdx"
                    // gives "c". The colour lookup still uses the full "CDX", and an extension of
                    // just "." gives an empty label.
                    fileTypeName = string.IsNullOrEmpty(fileTypeName) || fileTypeName.Length < 2 ? "" : fileTypeName.Substring(1, 1);
                    RecentFileListItem item = new RecentFileListItem()
                    {
                        FileTypeTextBackground = FileTypePairColorConfig.FileTypeColorPairDic.TryGetValue(extensionName.ToUpper(), out Brush typeBackground) ? typeBackground : null,
                        FileName = model.FileName,
                        FilePath = model.FilePath,
                        FileTypeText = fileTypeName,
                        FileDateTime = model.OpenDatetime.ToString("yyyy-MM-dd"),
                        Tag = model.FilePath,
                        Margin = new Thickness(0, 0, 36, 15)

                    };
                    item.ItemClicked += RecentItem_ItemClicked;

                    recentOpenFileList.Children.Add(item);
                }

                noRecentOpenFile.Visibility = Visibility.Hidden;
                return;
            }
            noRecentOpenFile.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 获取小图片
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private ImageSource GetBitmapSource(string filePath)
        {
            return FileCommonTool.GetBitmapImage(filePath);
        }
        private void RecentItem_ItemClicked(object sender, string path)
        {
            OpenFileFromRecentList(path);
        }
        /// <summary>
        /// Only an existing path is opened. The window takes focus first and the file is then
        /// opened with the loading indicator.
        /// </summary>
        private void OpenFileFromRecentList(string path)
        {
            //直接找到.如果为false则提示不存在.
            if (System.IO.File.Exists(path))
            {
                this.Focus();
                OpenChemFileWithLoading(path);
                return;
            }
            //不存在,就收集到信息,提示找不到
            ShowMessage(this.FindResource("openFileFileNotExists").ToString());
            // A missing file gets a localized message, its record is removed, and all recent lists
            // are rebuilt so the dead entry disappears.
            RecentOpenedFileHelper.RemoveInvalidOpenRecent(path);
            SetOpenRecentFileList();
        }
        #endregion
        #endregion

        /// <summary>
        /// 添加新的文档
        /// 点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddNewTab_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the File menu's New entry, this button also switches to the main palette tab
            // after creating the document.
            CreateTabWidthUI(true);
            ShowSelectedTabItem(tabMainPalette);
        }


        #region ContextMenuItem点击事件
        private void ContextMenuItemTextEdit_Click(object sender, RoutedEventArgs e)
        {
            // Context menu actions use the point where the popup opened. Text editing converts it
            // to a float KDPoint, and paste below targets that point instead of the canvas centre.
            KDPaletteUtil.EditText(new TalleFen.KDPoint((float)paletteContextMenuPopupPoint.X, (float)paletteContextMenuPopupPoint.Y), "");
        }
        private void ContextMenuItemCopy_Click(object sender, RoutedEventArgs e)
        {
            SetCopy(false);
        }
        private void ContextMenuItemPaste_Click(object sender, RoutedEventArgs e)
        {
            SetPaste(paletteContextMenuPopupPoint);
        }
        private void ContextMenuItemSelectAll_Click(object sender, RoutedEventArgs e)
        {
            SetSelectAll();
        }

        /// <summary>
        /// These context entries call the same copy helpers as the Edit menu's copy-as items.
        /// </summary>
        private void ToolStripMenuItemCopySmiles_Click(object sender, RoutedEventArgs e)
        {
            SetCopySmiles();
        }
        private void ToolStripMenuItemCopyMOLV2000_Click(object sender, RoutedEventArgs e)
        {
            SetCopyMOLV2000();
        }
        private void ToolStripMenuItemCopyMOLV3000_Click(object sender, RoutedEventArgs e)
        {
            SetCopyMOLV3000();
        }
        private void ToolStripMenuItemCopyIUPACName_Click(object sender, RoutedEventArgs e)
        {
            SetCopyIUPACName();
        }
        private void ToolStripMenuItemCopyChemdraw_Click(object sender, RoutedEventArgs e)
        {
            SetCopyChemDraw();
        }
        #endregion
        #endregion
    }
}
