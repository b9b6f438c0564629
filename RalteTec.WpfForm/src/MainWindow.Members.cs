using Newtonsoft.Json;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.CoreDataLibImpl;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.HelpToolClass;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.Pages;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.WPFCanvasCore;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Web;
using TalleFen;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// MainWindow members that the other partial files call: file, edit, tools, view and the
    /// floating tool windows.
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// WM_COPYDATA, the message SendOLEMsg and the second instance send.
        /// </summary>
        private const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// Id of the palette the engine works on; "" while no palette exists.
        /// </summary>
        private string CurrentPalletePid
        {
            get { return RalteTecPalette.Instance != null ? RalteTecPalette.Instance.Pid : ""; }
        }

        #region 文件
        /// <summary>
        /// 打开文件对话框
        /// </summary>
        private void OpenFileUI()
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Multiselect = true,
                Title = (string)FindResource("openFileDialogTitle"),
                Filter = "*.kdx;*.cdx;*.mol;*.king;*.kdxo|*.kdx;*.cdx;*.mol;*.king;*.kdxo"
            };
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (var fileName in openFileDialog.FileNames)
                {
                    OpenChemFileWithLoading(fileName);
                }
            }
        }

        /// <summary>
        /// Opens a drawing file in a new tab, or selects the tab that already holds it. A .kdxo
        /// (OLE object) is unpacked to its .kdx first and the pair is registered, so saving
        /// reports back to the container.
        /// </summary>
        private async void OpenChemFileWithLoading(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                ShowMessage((string)FindResource("openFileFileNotExists"));
                return;
            }
            string filePath = path;
            bool isOle = false;
            if (Path.GetExtension(path).ToLower() == Config.SupportedFileTypeExtentions.KdxoFile)
            {
                filePath = OLE.KDXOUtil.ParseKdxo2Kdx(path);
                if (string.IsNullOrEmpty(filePath))
                {
                    ShowMessage((string)FindResource("openFileFileNotExists"));
                    return;
                }
                AddKdxoPath(filePath, path);
                isOle = true;
            }

            ShowStructureEditPage(btnStructureEdit);
            var opened = allDrawPalettes.FirstOrDefault(s => s.Value.FilePath == filePath);
            if (opened.Value != null)
            {
                GetTabByGPalette(opened.Value).IsSelected = true;
                return;
            }

            ShowLoading();
            try
            {
                (KDLayoutDocument document, string paletteId) = CreateTabWidthUI(false);
                allDrawPalettes[paletteId].IsOLE = isOle;
                await OpenFile(filePath, paletteId, true, false);
            }
            finally
            {
                LoadingClose();
            }
        }

        /// <summary>
        /// Reads a drawing file and puts its content into the palette. The .kdx file stays locked
        /// while it is open (FileHandleOperateProxy), except an OLE document, which its saves
        /// rewrite. addToRecent records the file in the recent list; contentOnly loads the drawing
        /// without tying the tab to the file (templates).
        /// </summary>
        private async Task OpenFile(string path, string paletteId, bool addToRecent, bool contentOnly)
        {
            showProgressBar();
            KDDataJsonModel model;
            try
            {
                model = await Task.Run(() => KDPaletteUtil.GetFileJsonData(path));
            }
            finally
            {
                hideProgressBar();
            }
            if (!allDrawPalettes.ContainsKey(paletteId))
            {
                return;
            }
            PaletteWrapper palette = allDrawPalettes[paletteId];
            if (model == null || model.Code != 0)
            {
                ViewLogic.ShowMessage(this, (string)FindResource(StringKeyID.ImportFail));
                if (!contentOnly)
                {
                    GetTabByGPalette(palette)?.Close();
                }
                return;
            }
            if (!palette.IsOLE)
            {
                FileHandleOperateProxy.LockOpenedKdxFile(path);
            }
            if (contentOnly)
            {
                KDPaletteUtil.UpdateFileContent(model.KDJson, KDPaletteUtil.GetFormatValue(paletteId), paletteId);
            }
            else
            {
                KDPaletteUtil.SetFileContent(model.KDJson, KDPaletteUtil.GetFormatValue(paletteId), paletteId);
                palette.FilePath = path;
                palette.FileName = Path.GetFileName(path);
                palette.FileType = GetFileTypeByFileExtType(path);
                palette.Title = palette.IsOLE ? Path.GetFileNameWithoutExtension(GetKdxoPath(path)) : Path.GetFileName(path);
                KDLayoutDocument tab = GetTabByGPalette(palette);
                if (tab != null)
                {
                    tab.Title = palette.Title;
                    tab.EditStar = "";
                }
                KDPaletteUtil.IsSaveFile(true, paletteId);
            }
            palette.IsFileLoad = true;
            if (addToRecent && !palette.IsOLE)
            {
                new KDThread(() =>
                {
                    SetOpenFileToRecentFileList(path, true);
                }, "MainWindow.RecentFile.Set", true).Start();
            }
        }

        /// <summary>
        /// True when another process holds the file so that it cannot be opened for writing.
        /// </summary>
        private bool IsFileInUse(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }
            try
            {
                using (new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>
        /// After Save As the tab belongs to the new file: path, type, title and the .kdx lock
        /// move to it.
        /// </summary>
        private void AfterSaveStructFile(string fileFullPath, KDFileType fileType)
        {
            PaletteWrapper palette = allDrawPalettes[RalteTecPalette.Instance.Pid];
            if (!string.IsNullOrEmpty(palette.FilePath) && palette.FilePath != fileFullPath)
            {
                FileHandleOperateProxy.UnLockOpenedKdxFile(palette.FilePath);
            }
            palette.FilePath = fileFullPath;
            palette.FileName = Path.GetFileName(fileFullPath);
            palette.FileType = fileType;
            palette.Title = palette.FileName;
            GetTabByGPalette(palette).Title = palette.Title;
            KDPaletteUtil.IsSaveFile(true, RalteTecPalette.Instance.Pid);
            FileHandleOperateProxy.LockOpenedKdxFile(fileFullPath);
        }

        /// <summary>
        /// Shows the busy overlay; loadingMask swallows clicks while it is visible.
        /// </summary>
        private void ShowLoading()
        {
            loadingMask.Visibility = Visibility.Visible;
        }

        private void LoadingClose()
        {
            loadingMask.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 页面设置: the page model of the current palette; it also becomes the default for new
        /// drawings.
        /// </summary>
        private void SetPageSettings()
        {
            if (!allDrawPalettes.ContainsKey(CurrentPalletePid))
            {
                return;
            }
            PaletteWrapper palette = allDrawPalettes[CurrentPalletePid];
            KDPageModel current = palette.PageDrawingImpl.GetPageModel() ?? otherUIConfig.pageModel ?? KDPageModel.InfinitePage();
            var dialog = new PageSetting(palette.Title) { Owner = this };
            // The dialog edits the model in place, so it gets a copy; Cancel leaves the page as it was.
            dialog.SetOldData(JsonConvert.DeserializeObject<KDPageModel>(JsonConvert.SerializeObject(current)));
            dialog.PageSettingChanged += (model) =>
            {
                palette.PageDrawingImpl.SetPageModel(model);
                otherUIConfig.pageModel = model;
                KDPaletteUtil.SetCanvasRealBounds(new KDRectangle(0, 0, GetCanvasWidth(), GetCanvasHeight()), palette.PaletteId);
                SetAllPaletteGridline();
            };
            dialog.ShowDialog();
        }

        private void ShowMessage(string message)
        {
            ViewLogic.ShowMessage(this, message);
        }
        #endregion

        #region 编辑
        private void SetUndo()
        {
            KDPaletteUtil.BackStep(CurrentPalletePid);
        }

        private void SetRedo()
        {
            KDPaletteUtil.ForwardStep(CurrentPalletePid);
        }

        /// <summary>
        /// 橡皮擦工具
        /// </summary>
        private void SetErase()
        {
            if (SetBaseTool("GEraserTool", null))
            {
                UnCheckLeftChemStructureElementList();
                UnCheckSelectedAtom();
                btnErase.IsChecked = true;
            }
        }

        /// <summary>
        /// 清空画布
        /// </summary>
        private void SetClearBoard()
        {
            HideRichText(true);
            KDPaletteUtil.Clear(CurrentPalletePid);
        }

        /// <summary>
        /// Looks a chemical name up on the server and returns its SMILES, "" when the name is not
        /// known or the server cannot be reached.
        /// </summary>
        private async Task<string> Name2StructInterface(string name)
        {
            try
            {
                var requestParams = HttpManager.GetRequestParams();
                requestParams.Method = System.Net.Http.HttpMethod.Post;
                requestParams.AddBodyParam("name", name);
                var (response, netBean) = await HttpManager.HttpRequest<NetBean<string>>(UrlConfig.Name2Struct, requestParams);
                if (response.IsSuccess && netBean != null && netBean.IsOk())
                {
                    return netBean.Data ?? "";
                }
            }
            catch (Exception ex)
            {
                KDLogger.Error("MainWindow", "Name2StructInterface", ex);
            }
            return "";
        }

        /// <summary>
        /// URL encoding; upper makes the %xx escapes upper case.
        /// </summary>
        private string UrlEncode(string text, Encoding encoding, bool upper)
        {
            string encoded = HttpUtility.UrlEncode(text, encoding);
            if (!upper || string.IsNullOrEmpty(encoded))
            {
                return encoded;
            }
            var builder = new StringBuilder(encoded.Length);
            for (int i = 0; i < encoded.Length; i++)
            {
                if (encoded[i] == '%' && i + 2 < encoded.Length)
                {
                    builder.Append('%').Append(char.ToUpper(encoded[i + 1])).Append(char.ToUpper(encoded[i + 2]));
                    i += 2;
                }
                else
                {
                    builder.Append(encoded[i]);
                }
            }
            return builder.ToString();
        }
        #endregion

        #region 工具
        /// <summary>
        /// Makes the button (or template menu item) the single checked tool and hands it to the
        /// engine with param (selection flag, image path or template structure).
        /// </summary>
        private void ChoseElement(object clickButton, string param)
        {
            ChoseAElement(clickButton);
            ChangePaletteTool(clickButton, param);
        }

        /// <summary>
        /// Atom shortcut: replaces the hovered or selected atom; when nothing is under the cursor
        /// the atom tool is chosen instead.
        /// </summary>
        private bool ChoseAtomToolByShortCut(string atom)
        {
            if (CoreWPFImpl.GShortCutKeyUtil.GShortCutAtom(atom))
            {
                return true;
            }
            if (CoreWPFImpl.GShortCutKeyUtil.GShortCutAtomTool(atom))
            {
                UnCheckAllCanCheckedButton();
                atomWindow.ChooseAtom(atom);
                CheckSelectedAtomTool(atom);
                return true;
            }
            return false;
        }

        private bool ChoseSupToolByShortCut(string sup)
        {
            return CoreWPFImpl.GShortCutKeyUtil.GShortCutSup(sup);
        }

        /// <summary>
        /// Unchecks every tool, atom and eraser button.
        /// </summary>
        private void UnCheckAllCanCheckedButton()
        {
            UnCheckLeftChemStructureElementList();
            UnCheckSelectedAtom();
            btnErase.IsChecked = false;
        }

        private void UnCheckLeftChemStructureElementList()
        {
            foreach (var child in LeftChemStructure.Children)
            {
                if (child is GElementButton button)
                {
                    button.IsChecked = false;
                }
            }
            templateTool.IsChecked = false;
        }

        private void UnCheckSelectedAtom()
        {
            foreach (var child in collectAtomList.Children)
            {
                if (child is GElementButton button)
                {
                    button.IsChecked = false;
                }
            }
            atomWindow.ClearChooseAtom();
        }

        private void SetPeriodicTableMenuStatus()
        {
            mViewPeriodicTable.IsChecked = atomWindow.Visibility == Visibility.Visible;
        }

        /// <summary>
        /// Shows the periodic table window, or hides it when it is open.
        /// </summary>
        private void OpenPeriodicTableWindow()
        {
            atomWindow.IsVisibleChanged -= Atom_IsVisibleChanged;
            atomWindow.IsVisibleChanged += Atom_IsVisibleChanged;
            if (atomWindow.Visibility == Visibility.Visible)
            {
                atomWindow.Hide();
                AtomWindowVisibleStatus = false;
            }
            else
            {
                atomWindow.Show();
                AtomWindowVisibleStatus = true;
            }
            SetPeriodicTableMenuStatus();
        }
        #endregion

        #region 视图
        /// <summary>
        /// 100% at the centre of the canvas.
        /// </summary>
        private void SetDefaultScale()
        {
            CmbScaleTextEnabled = false;
            SetScaleControlSelectedValue("100%");
            CmbScaleTextEnabled = true;
        }

        private void SetZoomInScaleValue()
        {
            float scale = KDPaletteUtil.GetPaletteScale(CurrentPalletePid) + Config.FixedConfigData.PaletteScaleDataConfig.ScaleStep;
            cmbScale.Text = Math.Min(scale, Config.FixedConfigData.PaletteScaleDataConfig.MaxScaleValue).GetScalePercentValue() + "%";
        }

        private void SetZoomOutScaleValue()
        {
            float scale = KDPaletteUtil.GetPaletteScale(CurrentPalletePid) - Config.FixedConfigData.PaletteScaleDataConfig.ScaleStep;
            cmbScale.Text = Math.Max(scale, Config.FixedConfigData.PaletteScaleDataConfig.MinScaleValue).GetScalePercentValue() + "%";
        }

        /// <summary>
        /// Applies a "N%" text (the zoom box's text when none is given) around center.
        /// </summary>
        private void ExecScale(KDPoint center, string scaleText)
        {
            string text = (scaleText ?? cmbScale.Text ?? "").Replace("%", "").Trim();
            if (!float.TryParse(text, out float percent) || percent <= 0)
            {
                return;
            }
            float scale = percent / 100f;
            scale = Math.Max(Config.FixedConfigData.PaletteScaleDataConfig.MinScaleValue, Math.Min(Config.FixedConfigData.PaletteScaleDataConfig.MaxScaleValue, scale));
            KDPaletteUtil.SetPaletteScale(center.X, center.Y, scale, true, CurrentPalletePid);
        }

        private void SetGridLineStatus()
        {
            SetPaletteGridline(otherUIConfig.GridlineStatus);
        }

        private void SetRulerStatus()
        {
            SetPaletteRulerline(otherUIConfig.RulerlineStatus);
        }

        /// <summary>
        /// 网格线, for every open palette.
        /// </summary>
        private void SetPaletteGridline(bool show)
        {
            otherUIConfig.GridlineStatus = show;
            mViewGridline.IsChecked = show;
            Config.VarConfig.CanDrawGridLine = show;
            SetAllPaletteGridline();
        }

        /// <summary>
        /// 标尺: the ruler canvases of every palette.
        /// </summary>
        private void SetPaletteRulerline(bool show)
        {
            otherUIConfig.RulerlineStatus = show;
            mViewRulerline.IsChecked = show;
            Config.VarConfig.CanDrawRulerLine = show;
            Visibility visibility = show ? Visibility.Visible : Visibility.Collapsed;
            foreach (var item in allDrawPalettes)
            {
                item.Value.TopRulerCanvas.Visibility = visibility;
                item.Value.LeftRulerCanvas.Visibility = visibility;
                item.Value.CornerCoverCanvas.Visibility = visibility;
                KDPaletteUtil.SetCanvasRealBounds(new KDRectangle(0, 0, GetCanvasWidth(), GetCanvasHeight()), item.Key);
            }
            SetAllPaletteGridline();
        }

        /// <summary>
        /// 智能参考线: the engine's base-line (alignment guide) switch.
        /// </summary>
        private void SetPaletteSmartGuides(bool show)
        {
            otherUIConfig.SmartGuidesStatus = show;
            mViewSmartGuides.IsChecked = show;
            KDPaletteUtil.SetBaseLineStatus(show);
        }

        /// <summary>
        /// Colour or black-and-white atoms, for every open palette.
        /// </summary>
        private void SetPaletteColorMode(Enums.PaletteColorMode mode)
        {
            otherUIConfig.ColorMode = mode;
            foreach (var item in allDrawPalettes)
            {
                KDPaletteUtil.SetAtomNormalColor(mode == Enums.PaletteColorMode.Color, true, item.Key);
            }
            SetColorModeItem(mode);
        }

        private void SetColorModeItem(Enums.PaletteColorMode mode)
        {
            mOptionColorModeColor.IsChecked = mode == Enums.PaletteColorMode.Color;
            mOptionColorModeBlack.IsChecked = mode == Enums.PaletteColorMode.Black;
        }

        /// <summary>
        /// How carbon labels are shown, for every open palette.
        /// </summary>
        private void SetPaletteCStykeMode(GCShowStyle style)
        {
            otherUIConfig.PaletteCShowStyle = (int)style;
            foreach (var item in allDrawPalettes)
            {
                KDPaletteUtil.SetCShowStyle(style, true, item.Key);
            }
            SetCStyleModeItem(style);
        }

        private void SetCStyleModeItem(GCShowStyle style)
        {
            mOptionCStyleHidden.IsChecked = style == GCShowStyle.Hidden;
            mOptionCStyleAll.IsChecked = style == GCShowStyle.All;
            mOptionCStyleLast.IsChecked = style == GCShowStyle.Last;
        }

        /// <summary>
        /// Puts the menus in the state of the stored UI configuration (start-up).
        /// </summary>
        private void ChangeOtherUIStatus(OtherUIConfigModel config)
        {
            mViewGridline.IsChecked = config.GridlineStatus;
            mViewRulerline.IsChecked = config.RulerlineStatus;
            mViewSmartGuides.IsChecked = config.SmartGuidesStatus;
            KDPaletteUtil.SetBaseLineStatus(config.SmartGuidesStatus);
            mViewColorTool.IsChecked = config.ColorToolStatus;
            mViewAlignTool.IsChecked = config.AlignToolStatus;
            mViewFileManage.IsChecked = config.FileManageViewStatus;
            SetColorModeItem(config.ColorMode);
            SetCStyleModeItem((GCShowStyle)config.PaletteCShowStyle);
        }
        #endregion

        #region 工具窗口与面板
        /// <summary>
        /// 结构属性窗口
        /// </summary>
        private void ChangeChemcalWindowStatus(bool show)
        {
            if (show)
            {
                ShowChemcalPropertyWindow(chemAttrWindow);
            }
            else
            {
                chemAttrWindow.HideWindow();
            }
        }

        /// <summary>
        /// The wish to see the colour window is kept in otherUIConfig, so new tabs open it again.
        /// </summary>
        private void ChangeColorWindowStatus(bool show)
        {
            otherUIConfig.ColorToolStatus = show;
            if (show)
            {
                ShowColorToolWindow(colorTWindow);
            }
            else
            {
                colorTWindow.HideWindow();
            }
        }

        private void ChangeAlignToolWindowStatus(bool show)
        {
            otherUIConfig.AlignToolStatus = show;
            if (show)
            {
                ShowAlignToolWindow(alignTWindow);
            }
            else
            {
                alignTWindow.HideWindow();
            }
        }

        /// <summary>
        /// The menu check follows the colour window's visibility.
        /// </summary>
        private void SetColorWindowStatus(bool visible)
        {
            mViewColorTool.IsChecked = visible;
        }

        private void SetAlignWindowStatus(bool visible)
        {
            mViewAlignTool.IsChecked = visible;
        }

        /// <summary>
        /// Opens or closes the right-hand file search panel and remembers the choice.
        /// </summary>
        private void SetFileManageWindowStatus()
        {
            if (structAndCloudPanel.Visibility == Visibility.Visible)
            {
                HideFileManagePanel(true);
            }
            else
            {
                ShowFileManagePanel();
            }
        }

        private void ShowFileManagerView()
        {
            mainContentGridCol1.Width = new GridLength(60.0, GridUnitType.Star);
            mainContentGridCol2.Width = new GridLength(40.0, GridUnitType.Star);
            mainContentGridCol2.MinWidth = RightMinWidth;
            structAndCloudPanel.Visibility = Visibility.Visible;
            mViewFileManage.IsChecked = true;
        }

        private void HideFileManagerView()
        {
            structAndCloudPanel.Visibility = Visibility.Collapsed;
            mViewFileManage.IsChecked = false;
            if (TemplateScroller.Visibility != Visibility.Visible && SupRightEditPane.Visibility != Visibility.Visible)
            {
                mainContentGridCol1.Width = new GridLength(100, GridUnitType.Star);
                mainContentGridCol2.Width = new GridLength(0, GridUnitType.Star);
                mainContentGridCol2.MinWidth = 0;
            }
        }

        private void ShowFileManagePanel()
        {
            ShowFileManagerView();
            otherUIConfig.FileManageViewStatus = true;
            SearchBrowserSetToken();
        }

        /// <summary>
        /// rememberStatus false hides the panel without changing the stored choice (no drawing
        /// left).
        /// </summary>
        private void HideFileManagePanel(bool rememberStatus)
        {
            HideFileManagerView();
            if (rememberStatus)
            {
                otherUIConfig.FileManageViewStatus = false;
            }
        }

        /// <summary>
        /// 工作目录管理
        /// </summary>
        private void ShowWorkFolderManageWindow()
        {
            var window = new Windows.WorkFolderManagerWindow { Owner = this };
            window.ShowDialog();
            FileManageExecuteScript("window.nativeRefreshAllFile", true);
            GetFileManagerLocalFolderList("{}");
        }
        #endregion
    }
}
