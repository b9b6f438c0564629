/*
 * Manages the main window's document tabs and toolbar actions. Closing a drawing tab may ask the
 * user whether to save, and the Closed handler then unlocks the file, clears the palette's
 * canvases and removes it from allDrawPalettes before choosing the next tab and refreshing the
 * buttons and scale. Toolbar clicks are routed by comparing the clicked button's Name with known
 * buttons. The image-identify button hides the windows, runs an external capture program on a
 * worker task, and returns to the UI thread to recognise or upload the image. A 200 ms press timer
 * on the color button tells a click from a long press, and the scale combo box handlers keep the
 * shown percentage in step with the palette scale.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CefSharp;
using RalteTec.Config;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.HelpToolClass;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;
using TalleFen;
using RalteTec.WpfForm.WPFCanvasCore;
using AvalonDock.Layout;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, ILifeSpanHandler
    {
        /// <summary>
        /// 文档标签关闭前检测
        /// </summary>
        void KDLayoutDocument_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Reset on every closing attempt so callers can read afterwards whether this attempt
            // was cancelled; each early-return cancel path below sets it back to true.
            TabCloseCanceled = false;
            KDLayoutDocument kdDocument = sender as KDLayoutDocument;

            // Selecting the closing tab first makes it the shown document while any prompt is
            // open; -1 means the document is not among the panel's children and the selection is
            // left alone.
            var closingTabIndex = paletteDocumentTabPanel.Children.IndexOf(kdDocument);
            if (closingTabIndex != -1)
            {
                paletteDocumentTabPanel.SelectedContentIndex = closingTabIndex;
            }
            // Stored in the field for KDLayoutDocument_Closed, which falls back to the tab just
            // before this index when no remaining tab is active.
            this.closingTabIndex = closingTabIndex;
            // The palette is found by the PaletteId of the wrapper held as the document's Content,
            // so Content is expected to be a PaletteWrapper here.
            PaletteWrapper tPalette = allDrawPalettes[(kdDocument.Content as PaletteWrapper).PaletteId];
            // While the purchase window is visible, closing is refused outright, the attempt is
            // marked cancelled and focus goes back to the palette.
            if (purchaseWindow != null && purchaseWindow.IsVisible)
            {
                e.Cancel = true;
                this.TabCloseCanceled = true;
                tPalette.Focus();
                return;
            }

            // Only changed, non-OLE palettes get the save prompt. For them the default close is
            // cancelled and the tab is closed explicitly with kdDocument.Close() once the user's
            // choice has been handled. Unchanged or OLE palettes skip straight to the cleanup
            // below.
            if (IsTabChanged(kdDocument) && !tPalette.IsOLE)
            {
                e.Cancel = true;
                // A sup palette with no EditSupModel has no model name to show in the prompt, so
                // it is marked unchanged and closed without asking.
                if (tPalette.PaletteType == PaletteWrapperType.SupPalette && EditSupModel == null)
                {
                    SetTabChangedState(false);
                    kdDocument.Close();
                    return;
                }
                // The dialog offers three outcomes: save then close, close without saving, or
                // cancel. The two sure-button texts come from resources.
                ThreeButtonConfirmWindow confirm = new ThreeButtonConfirmWindow
                {
                    Owner = this,
                    SureButton1Text = (string)FindResource("saveCloseButton1"),
                    SureButton2Text = (string)FindResource("saveCloseButton2"),
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                string name = tPalette.Title;
                if (tPalette.PaletteType == PaletteWrapperType.SupPalette)
                {
                    // Sup palettes are named after the edited model instead of the tab title;
                    // EditSupModel cannot be null here because the null case returned above.
                    name = EditSupModel.Name;
                }
                confirm.ConfirmTipText = string.Format((string)FindResource("saveCloseConfirm"), name);
                confirm.ShowDialog();

                // Cancel leaves the tab open, flags the attempt as cancelled and returns focus to
                // the palette.
                if (confirm.ClickedButton == ThreeButtonWindowClickButton.CancelButton)
                {
                    this.TabCloseCanceled = true;
                    tPalette.Focus();
                    return;
                }
                else if (confirm.ClickedButton == ThreeButtonWindowClickButton.SureButton)
                {
                    // When ShowNoElementsMessage(true) returns false, nothing is saved and the tab
                    // stays open; otherwise SaveFile runs before the tab is closed.
                    if (!ShowNoElementsMessage(true))
                    {
                        this.TabCloseCanceled = true;
                        tPalette.Focus();
                        return;
                    }
                    SaveFile();
                }
                else
                {
                    // Discarding clears the edit star so the palette no longer counts as changed.
                    SetTabChangedState(false);
                }
                // Reached after a save or a discard. Execution then continues to the window and
                // panel cleanup below.
                kdDocument.Close();
            }

            //关闭属性窗窗口
            if(StructImageWindow != null && StructImageWindow.IsRelatePalette(tPalette.PaletteId))
            {
                // Runs for every close that did not return early, whether or not the save prompt
                // was shown.
                StructImageWindow.CloseWindow(true);
            }

            // Template and sup palettes each have their own edit panel, which is hidden when their
            // tab closes.
            if (tPalette.PaletteType == PaletteWrapperType.TemplatePalette)
            {
                this.HideTemplateEditPanel(true);
            }
            else if (tPalette.PaletteType == PaletteWrapperType.SupPalette)
            {
                this.HideSupEditPanel(true);
            }
        }

        void KDLayoutDocument_Closed(object sender, EventArgs e)
        {
            // Only layout documents are handled; any other sender returns before the toolbar
            // refresh at the end.
            if (!(sender is KDLayoutDocument))
                return;
            KDLayoutDocument kdDocument = sender as KDLayoutDocument;
            //移除已经关闭的DrawPalette
            if (kdDocument.PaletteWrapper != null)
            {
                PaletteWrapper tPalette = kdDocument.PaletteWrapper;
                if (tPalette != null)
                {
                    string paletteId = tPalette.PaletteId;
                    if (!string.IsNullOrEmpty(tPalette.FilePath))
                    {
                        // The file unlock is called only for palettes that have a file path.
                        FileHandleOperateProxy.UnLockOpenedKdxFile(tPalette.FilePath);
                    }
                    // OLE palettes also pass their file path to the OLE close handling.
                    if (tPalette.IsOLE)
                    {
                        this.OnOleDataClose(tPalette.FilePath);
                    }
                    // Every canvas layer and the draw implementation are cleared. The palette is
                    // then removed from both allDrawPalettes and KDPaletteUtil, so the two lookups
                    // drop the id together.
                    tPalette.ActualDrawCanvas.Clear();
                    tPalette.PageDrawCanvas.Clear();
                    tPalette.TopRulerCanvas.Clear();
                    tPalette.LeftRulerCanvas.Clear();
                    tPalette.CornerCoverCanvas.Clear();
                    tPalette.WpfCanvasPaletteDrawImpl.Clean();
                    allDrawPalettes.Remove(paletteId);
                    KDPaletteUtil.DeletePalette(paletteId);

                    // A remaining tab that reports itself active is preferred. Only when none is
                    // active does selection fall back to the tab before the closed one: closing
                    // index 3 selects index 2, and closing index 0 selects index 0.
                    bool isChildTabSelected = false;

                    for (int i = 0; i < paletteDocumentTabPanel.ChildrenCount; i++)
                    {
                        KDLayoutDocument childTab = paletteDocumentTabPanel.Children[i] as KDLayoutDocument;
                        if (childTab != null && childTab.IsActive)
                        {
                            childTab.IsSelected = true;
                            isChildTabSelected = true;
                            break;
                        }
                    }

                    if (!isChildTabSelected && closingTabIndex != -1)
                    {
                        paletteDocumentTabPanel.SelectedContentIndex = (closingTabIndex > 0 ? closingTabIndex - 1 : 0);
                    }

                    // Detaching the wrapper means a repeated Closed event for this document skips
                    // the cleanup above.
                    kdDocument.PaletteWrapper = null;

                }
                // A collection is forced once the canvases have been released; another one runs at
                // the end of the handler.
                GC.Collect();

                // When a tab is still selected, the tool is reset to drag and the scale box shows
                // that palette's scale as a percentage. With no tab selected, the default scale is
                // shown.
                KDLayoutDocument selDocument = GetSelectedTab();
                if (selDocument != null)
                {
                    //切换画布，重置成拖动工具
                    btnDragTool.IsChecked = true;
                    ChoseElement(btnDragTool, "0");
                    RalteTec.WpfForm.WPFCanvasCore.PaletteWrapper selWrapper = GetPaletteByDocument(selDocument);
                    this.cmbScale.Text = HelpTool.GetScalePercentValue(KDPaletteUtil.GetPaletteScale(selWrapper.Palette.Pid)).ToString() + "%";
                }
                else
                {
                    this.SetDefaultScale();
                }

                var children = paletteDocumentTabPanel.Children;
                // When the last tab has closed, the tool windows and the chemistry, color and
                // align windows are hidden, and any structure image window is closed.
                if (children == null || children.Count == 0)
                {
                    this.CloseToolsWindow();

                    this.chemAttrWindow.HideWindow();
                    this.colorTWindow.HideWindow();
                    this.alignTWindow.HideWindow();

                    if (StructImageWindow != null)
                    {
                        //关闭属性窗窗口
                        StructImageWindow.CloseWindow(true);
                    }
                }
            }
            // Toolbar buttons are refreshed after every Closed event from a layout document,
            // whether or not it held a palette.
            SetButtonStatusByCheckPaletteExists();
            //判断选区是否要打开
            if (this.allDrawPalettes.Count > 0)
            {
                // With palettes left, the buttons follow whether the current palette has elements.
                // With none left, the open-file panel is shown in place of the palette area.
                SetButtonStatusByElementExists(!IsExistsElementsOnPalette);
            }
            else
            {
                gridStructOpenFile.Visibility = System.Windows.Visibility.Visible;
                gridPalette.Visibility = System.Windows.Visibility.Hidden;
            }
            GC.Collect();
        }

        #region OLE Object handle menthod

        /// <summary>
        /// Only an OLE palette whose file has finished loading reports the change to the OLE side
        /// and calls SetSaveFunctionStatus(false); every other palette is ignored.
        /// </summary>
        private void ChangedOleElementChange(PaletteWrapper wrapper)
        {
            PaletteWrapper tPalette = wrapper;
            if (tPalette.IsOLE && tPalette.IsFileLoad)
            {
                this.OnOleDataChanged();
                SetSaveFunctionStatus(false);
            }
        }
        #endregion

        #region data sync method
        /// <summary>
        /// Any element change reloads the chemical attribute data, whichever palette the wrapper
        /// belongs to.
        /// </summary>
        private void ChangeRelatedDataWhenPaletteElementChange(PaletteWrapper wrapper)
        {
            ShowOrReloadChemAttrData();
        }
        /// <summary>
        /// 设置当前文档标签是否已改变
        /// </summary>
        public void SetTabChangedState(bool changed)
        {
            // Acts on the palette that RalteTecPalette.Instance points to, not on a tab passed in.
            // With no current palette, or no tab holding it, nothing changes.
            if (RalteTecPalette.Instance == null)
                return;
            KDLayoutDocument docuemnt = null;
            if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid))
            {
                docuemnt = GetTabByGPalette(allDrawPalettes[RalteTecPalette.Instance.Pid]);
            }
            if (docuemnt == null)
                return;

            // Only struct and sup palettes get the star when changed, but clearing removes the
            // star from a palette of any type.
            if (changed)
            {
                var tpl = allDrawPalettes[RalteTecPalette.Instance.Pid];
                if(tpl.PaletteType == PaletteWrapperType.StructPalette ||
                    tpl.PaletteType == PaletteWrapperType.SupPalette)
                {
                    docuemnt.EditStar = "*";
                }
            }
            else
            {
                docuemnt.EditStar = "";
            }
        }

        /// <summary>
        /// 获取当前文档标签
        /// </summary>
        /// <returns></returns>
        public KDLayoutDocument GetSelectedTab()
        {
            // Returns null whenever there is no current palette, even if the panel still has
            // selected content.
            if (RalteTecPalette.Instance == null)
                return null;
            return (paletteDocumentTabPanel.SelectedContent as KDLayoutDocument);
        }

        /// <summary>
        /// 通过PaletteWrapper获取KDLayoutDocument
        /// </summary>
        public KDLayoutDocument GetTabByGPalette(PaletteWrapper gPaletteWrapper)
        {
            // Matches the wrapper by reference against each tab's Content and returns the first
            // tab that holds it, or null when none does.
            foreach (LayoutContent layoutContent in this.paletteDocumentTabPanel.Children)
            {
                KDLayoutDocument tabDocument = layoutContent as KDLayoutDocument;
                if (tabDocument.Content is PaletteWrapper && (tabDocument.Content as PaletteWrapper) == gPaletteWrapper)
                {
                    return tabDocument;
                }
            }
            return null;
        }

        public static PaletteWrapper GetPaletteByDocument(KDLayoutDocument document)
        {
            // Both a null document and non-wrapper content give null.
            if (document?.Content is PaletteWrapper)
            {
                return (document.Content as PaletteWrapper);
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region 工具条动作接收

        #region 对齐方式 btnAlignment
        
        /// <summary>
        /// 打开对齐方式Pop Control
        /// </summary>
        private void BtnAlignment_Click(object sender, RoutedEventArgs e)
        {
            this.alignPanel.IsOpen = true;
        }

        /// <summary>
        /// 对齐方式Pop 中具体对齐方式选项
        /// </summary>
        private void BtnAlignmentItem_Click(object sender, RoutedEventArgs e)
        {
            // The popup closes before dispatch. The clicked item is identified by comparing its
            // Name with each named button in turn, and a Button matching none of them does
            // nothing.
            this.alignPanel.IsOpen = false;
            Button btnActionSource = e.OriginalSource as Button;
            if (btnActionSource.Name == this.btnTopAlign.Name)
            {
                SetAlignTop();
            }
            else if (btnActionSource.Name == this.btnLeftRightMidAlign.Name)
            {
                SetLeftRightMidAlign();
            }
            else if (btnActionSource.Name == this.btnBottomAlign.Name)
            {
                SetAlignBottom();
            }
            else if (btnActionSource.Name == this.btnLeftAlign.Name)
            {
                SetAlignLeft();
            }
            else if (btnActionSource.Name == this.btnTopBottomCenterAlign.Name)
            {
                SetTopBottomCenterAlign();
            }
            else if (btnActionSource.Name == this.btnRightAlign.Name)
            {
                SetAlignRight();
            }
            else if (btnActionSource.Name == this.btnZBottom.Name)
            {
                // Z-order changes and auto distribution share this popup with the alignment
                // options.
                SetZBottom();
            }
            else if (btnActionSource.Name == this.btnZTop.Name)
            {
                SetZTop();
            }
            else if (btnActionSource.Name == this.btnAutoDistribution.Name)
            {
                SetAutoDistribution();
            }
        }

        #endregion

        /// <summary>
        /// toolbar工具条通用函数，完成通过toolbar点击按钮来触发命令事件，在MainWindow.xaml中进行具体绑定
        /// </summary>
        private void ToolBarButtonList_Click(object sender, RoutedEventArgs e)
        {
            // OriginalSource is used so that one handler attached higher in the tree serves every
            // toolbar button. Sources that are not Buttons are ignored.
            Button btnActionSource = e.OriginalSource as Button;
            if (btnActionSource == null)
                return;
            if (btnActionSource.Name == this.btnNew.Name)
            {
                CreateTabWidthUI(true);
            }
            else if (btnActionSource.Name == this.btnOpen.Name)
            {
                this.OpenFileUI();
            }
            else if (btnActionSource.Name == this.btnSave.Name)
            {
                this.SaveFile();
            }
            else if (btnActionSource.Name == this.btnSaveAs.Name)
            {
                this.SaveAsFile();
            }
            else if (btnActionSource.Name == this.btnUndo.Name)
            {
                this.SetUndo();
            }
            else if (btnActionSource.Name == this.btnRedo.Name)
            {
                this.SetRedo();
            }
            else if (btnActionSource.Name == this.btnErase.Name)
            {
                this.SetErase();
            }
            else if (btnActionSource.Name == this.btnClearBoard.Name)
            {
                this.SetClearBoard();
            }
            else if (btnActionSource.Name == this.btnFormat.Name)
            {
                this.SetFormat();
            }
            else if (btnActionSource.Name == this.btnZoomOut.Name)
            {
                // CmbScaleTextEnabled is off while zooming, so the scale box's own text and Enter
                // handlers skip their work while the zoom updates it. It is turned back on once
                // ScaleByPaletteCenterPoint returns.
                this.CmbScaleTextEnabled = false;
                this.SetZoomOutScaleValue();
                this.ScaleByPaletteCenterPoint();
                this.CmbScaleTextEnabled = true;
            }
            else if (btnActionSource.Name == this.btnZoomIn.Name)
            {
                this.CmbScaleTextEnabled = false;
                this.SetZoomInScaleValue();
                this.ScaleByPaletteCenterPoint();
                this.CmbScaleTextEnabled = true;
            }
            else if (btnActionSource.Name == this.btnCut.Name)
            {
                this.SetCut();
            }
            else if (btnActionSource.Name == this.btnCopy.Name)
            {
                this.SetCopy(false);
            }
            else if (btnActionSource.Name == this.btnPaste.Name)
            {

                //粘贴到当前画布中心位置
                this.SetPaste(new Point(GetCanvasWidth() / 2f, GetCanvasHeight() / 2f));
            }
            else if (btnActionSource.Name == this.btnIUPACName.Name)
            {
                this.StructureToIUPACName();
            }
            else if (btnActionSource.Name == this.btnCSNumber.Name)
            {
                this.ShowCSNumberExport();
            }
            else if (btnActionSource.Name == this.btnChemProperty.Name)
            {
                // Toggles the chemical property window to the opposite of the menu item's current
                // check state.
                this.ChangeChemcalWindowStatus(!mViewChemicalProperty.IsChecked);
            }
            else if (btnActionSource.Name == this.btnImageIdentify.Name)
            {
                // The main window and any visible tool windows are hidden so they stay out of the
                // capture. The structure image window is hidden only if it belongs to the current
                // palette.
                this.Hide();
                if (this.StructImageWindow != null && this.StructImageWindow.Visibility == Visibility.Visible && this.StructImageWindow.IsRelatePalette(RalteTecPalette.Instance.Pid))
                {
                    this.StructImageWindow.Hide();
                }
                if (this.chemAttrWindow != null && this.chemAttrWindow.Visibility == Visibility.Visible)
                {
                    chemAttrWindow.Hide();
                }
                if (this.colorTWindow != null && this.colorTWindow.Visibility == Visibility.Visible)
                {
                    colorTWindow.Hide();
                }
                if (this.alignTWindow != null && this.alignTWindow.Visibility == Visibility.Visible)
                {
                    alignTWindow.Hide();
                }

                // The capture runs on a worker thread, so waiting for the external program does
                // not block the UI thread. UI work afterwards is marshalled back with
                // Dispatcher.Invoke.
                Task.Run(() => {
                    // A fixed folder under the TEMP directory holds one capture file,
                    // tempfile.png; the folder is created on first use.
                    var folderPath = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), "RalteTecScreenCaptureImageFolder");
                    var tempImageFilePath = Path.Combine(folderPath, "tempfile.png");

                    DirectoryInfo dirInfo = null;
                    if (Directory.Exists(folderPath) == false)
                    {
                        dirInfo = Directory.CreateDirectory(folderPath);
                    }
                    else
                    {
                        dirInfo = new DirectoryInfo(folderPath);
                    }

                    // Delete all the image files in the RalteTecScreenCaptureImageFolder
                    try
                    {
                        // Leftover files are removed so an image from an earlier capture is not
                        // taken as a new one. Any delete failure is swallowed and the capture
                        // still runs.
                        var fileInfos = dirInfo.GetFiles();
                        if (fileInfos.Length > 0)
                        {
                            foreach (var fileInfo in fileInfos)
                            {
                                fileInfo.Delete();
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // The capture program gets the output image path as its only argument. Its
                    // standard streams are redirected, and the worker blocks in WaitForExit until
                    // it ends.
                    var startInfo = new ProcessStartInfo
                    {
                        FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IndependentPart\\ScreenCapture\\CaptureScreen.exe"),
                        Arguments = tempImageFilePath,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardInput = true,
                        RedirectStandardError = true,
                        CreateNoWindow = false,
                    };
                    Process process = Process.Start(startInfo);
                    process.WaitForExit();

                    // Windows found hidden at this point are shown again; the structure image
                    // window is shown only when it belongs to the current palette.
                    this.Dispatcher.Invoke(() => {
                        if (this.Visibility == Visibility.Hidden)
                        {
                            this.Show();
                        }
                        if (this.StructImageWindow != null && this.StructImageWindow.Visibility == Visibility.Hidden && this.StructImageWindow.IsRelatePalette(RalteTecPalette.Instance.Pid))
                        {
                            this.StructImageWindow.Show();
                        }
                        if (this.alignTWindow != null && this.alignTWindow.Visibility == Visibility.Hidden)
                        {
                            alignTWindow.Show();
                        }

                        if (this.colorTWindow != null && this.colorTWindow.Visibility == Visibility.Hidden)
                        {
                            colorTWindow.Show();
                        }
                        if (this.chemAttrWindow != null && this.chemAttrWindow.Visibility == Visibility.Hidden)
                        {
                            this.chemAttrWindow.Show();
                        }
                        // An image file present after the program exits counts as a finished
                        // capture. Without one, the windows are only restored and the main window
                        // focused.
                        if (File.Exists(tempImageFilePath))
                        {
                            this.ScreenRecAndUpload(tempImageFilePath);
                        }
                        this.Focus();
                    });
                });
            }
        }

        private void OnScreenCaputreCancelled(object sender, EventArgs e)
        {
            // Shows the main window again if it is still hidden, then gives it focus.
            if (this.Visibility == Visibility.Hidden)
            {
                this.Show();
            }
            this.Focus();
        }

        private void ScreenRecAndUpload(string tempImageFilePath)
        {
            // Two tasks start independently. One shows the progress animation on the UI thread.
            // The other uploads the image and, on completion, closes the progress window and
            // handles the result on the UI thread.
            Task.Run(() =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    ShowAnimotionWindow();
                });
            });
            Task.Run(async () =>
            {
                // Item1 is a message to show the user and Item2 the recognition result text. A
                // message takes priority: it is shown and the temp file deleted. An empty result
                // leads to the upload question. Otherwise the image is shown.
                var webApiResult = await UploadReconationImageAsync(tempImageFilePath);
                var msg = webApiResult.Item1;
                var kdjson = webApiResult.Item2;
                this.Dispatcher.Invoke(() =>
                {
                    recognizingProgressWindow.Exit();
                    //判断网络超过限制
                    if (!string.IsNullOrEmpty(msg))
                    {

                        MessageDisplay.SpecShow(this, "ⓘ " + msg, new FontFamily("Microsoft YaHei"));
                        deleteTempFile(tempImageFilePath);
                    }

                    else if (string.IsNullOrEmpty(kdjson))
                    {
                        // With no result, the user is asked whether to send the image. Declining,
                        // or having no internet connection, deletes the temp file at once; sending
                        // deletes it after the upload.
                        bool? dialogresult = new ConfirmWindow((string)this.FindResource("recognizingFeedBackMsg"))
                        {
                            Owner = this,
                        }.ShowDialog();

                        if (dialogresult.HasValue && dialogresult.Value)
                        {
                            if (!RalteTec.Common.InternetCheckHelper.CanConnectInternet()) {
                                var msgInternetInvalidForUploadImage = (string)this.FindResource("recognizingInternetConnectStatus");
                                MessageDisplay.SpecShow(this, "ⓘ " + msgInternetInvalidForUploadImage, new FontFamily("Microsoft YaHei"));
                                deleteTempFile(tempImageFilePath);
                            }
                            else
                            {
                                this.UploadAppUnrecognisedImage(tempImageFilePath);
                            }
                        }
                        else
                        {
                            deleteTempFile(tempImageFilePath);
                        }
                    }
                    else
                    {
                        // The temp file is kept in this branch, since ShowOrReloadImage is given
                        // its path.
                        ShowOrReloadImage(tempImageFilePath);
                    }
                });
            });

        }

        /// <summary>
        /// Being async void, callers cannot await it. The file is posted as form field "file" to
        /// UrlConfig.UploadAppUnrecognisedImage, the response is not inspected, and the file is
        /// deleted after the request completes.
        /// </summary>
        private async void UploadAppUnrecognisedImage(string path)
        {
            var param = new RequestParams();
            param.AddFileParam("file", path);
            var webApiResult = await HttpManager.HttpRequest<WebApiResultModel<string, string>>(UrlConfig.UploadAppUnrecognisedImage,
                param);
            deleteTempFile(path);
        }

        private void deleteTempFile(string FilePath)
        {
            // Any exception from the delete is swallowed, so a locked or unwritable file is simply
            // left in place.
            try
            {
                File.Delete(FilePath);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 部份工具栏会改变Palette的缩放值， 改变Palette缩放值后，需要进行Palette的硬滚动与Ruler滚动
        /// </summary>
        private void ScaleByPaletteCenterPoint(string scaleText = null)
        {
            // Errors are logged rather than thrown, including the case where no current palette
            // exists.
            try
            {
                // The zoom is centred on the middle of the current palette's ActualDrawCanvas; an
                // 800×600 canvas scales about (400, 300). A scaleText, when given, is passed on to
                // ExecScale.
                if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid))
                {
                    float x = (float)(allDrawPalettes[RalteTecPalette.Instance.Pid].ActualDrawCanvas.ActualWidth / 2);
                    float y = (float)(allDrawPalettes[RalteTecPalette.Instance.Pid].ActualDrawCanvas.ActualHeight / 2);
                    var center = new KDPoint(x, y);
                    ExecScale(center, scaleText);
                }
            }
            catch (Exception exp)
            {
                KDLogger.Error("MainWindow", "ScaleByPaletteCenterPoint", exp);
            }
        }
        #endregion

        #region 颜色选择
        /// <summary>
        /// 设置颜色弹出控制内的颜色按钮状态
        /// </summary>
        private void SetColorPopupColorBtn(string selectColor)
        {
            // Rebuilds the popup from otherUIConfig.TempColors each time and skips null or empty
            // entries. The button whose string equals selectColor exactly is checked, so "#FF0000"
            // does not match "#ff0000".
            this.KDColorPopupWrap.Children.Clear();
            foreach (var strColor in otherUIConfig.TempColors)
            {
                if (strColor != null && strColor.Length > 0)
                {
                    var color = (Color)ColorConverter.ConvertFromString(strColor);
                    var colorBtn = new GColorButton()
                    {
                        Tag = strColor,
                        Color = new SolidColorBrush(color),
                        Template = (ControlTemplate)FindResource("KDColorButtonTemp"),
                        Style = (Style)FindResource("KDColorButtonStyle")
                    };
                    if (selectColor != null && selectColor == strColor)
                    {
                        colorBtn.IsChecked = true;
                    }
                    this.KDColorPopupWrap.Children.Add(colorBtn);
                }
            }
        }
        private void OnDispatcherTimeOut(object sender, EventArgs e)
        {
            // Fires once per press: the timer is stopped and discarded, mouse capture is released
            // and the popup opens with the current color checked. StaysOpen false lets a click
            // elsewhere close it.
            btnColor.ReleaseMouseCapture();
            _pressDispatcherTimer?.Stop();
            _pressDispatcherTimer = null;
            string selectColor = null;
            if (btnColor.Tag != null && btnColor.Tag is string)
            {
                selectColor = btnColor.Tag as string;
            }
            this.SetColorPopupColorBtn(selectColor);
            KDColorPopup.IsOpen = true;
            KDColorPopup.StaysOpen = false;
        }

        /// <summary>
        /// Holding the color button this long counts as a long press.
        /// </summary>
        readonly TimeSpan dispatcherTimeSpan = new TimeSpan(0, 0, 0, 0, 200);
        private void btnColor_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Starts the long-press timer only if none is running, so repeated presses do not
            // restart it.
            if (_pressDispatcherTimer == null)
            {
                _pressDispatcherTimer = new DispatcherTimer();
                _pressDispatcherTimer.Tick += OnDispatcherTimeOut;
                _pressDispatcherTimer.Interval = dispatcherTimeSpan;
                _pressDispatcherTimer.Start();
            }
        }
        private void btnColor_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing before the timer fires stops it. If the timer already fired, the popup is
            // open and the release does nothing more. Otherwise a button that already has a color
            // applies it to the palette, and one without a color opens the popup.
            _pressDispatcherTimer?.Stop();
            _pressDispatcherTimer = null;
            if (KDColorPopup.IsOpen)
                return;
            if (btnColor.Tag != null && btnColor.Tag is string)
            {
                this.KDColorPopup.IsOpen = false;
                this.KDColorPopup.StaysOpen = false;
                KDPaletteUtil.SetSelectedColor((btnColor.Tag as string));
            }
            else
            {
                if (!KDColorPopup.IsOpen)
                {
                    btnColor.ReleaseMouseCapture();
                    string selectColor = null;
                    if (btnColor.Tag != null && btnColor.Tag is string)
                    {
                        selectColor = btnColor.Tag as string;
                    }
                    this.SetColorPopupColorBtn(selectColor);
                    KDColorPopup.IsOpen = true;
                    KDColorPopup.StaysOpen = false;
                }
            }
        }
        private void btnColor_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A right-button release always opens the popup, with the current color checked.
            string selectColor = null;
            if (btnColor.Tag != null && btnColor.Tag is string)
            {
                selectColor = btnColor.Tag as string;
            }
            this.SetColorPopupColorBtn(selectColor);
            KDColorPopup.IsOpen = true;
            KDColorPopup.StaysOpen = false;
        }
        private void KDColorPopupStackPanel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The GNormalButton in the popup opens the custom color picker and keeps the popup
            // open while the dialog runs. Any other click closes the popup.
            if (e.Source is GNormalButton)
            {
                KDColorPopup.StaysOpen = true;
                this.openCustomColorPiker();
                return;
            }
            KDColorPopup.StaysOpen = false;
            KDColorPopup.IsOpen = false;
            if (RalteTecPalette.Instance == null)
                return;
            // A color button makes its color current on the toolbar button, the palette and the
            // color tool window. The swatch is shown in place of the icon.
            if (e.Source is GColorButton)
            {
                KDColorPopup.IsOpen = false;
                string tag = (e.Source as GColorButton).Tag as string;
                if (tag != null)
                {
                    btnColor.Tag = tag;
                    var color = (Color)ColorConverter.ConvertFromString(tag);
                    btnColorBackColor.Background = new SolidColorBrush(color);
                    btnColorBack.Visibility = Visibility.Visible;
                    btnColorSvgBox.Visibility = Visibility.Hidden;
                    KDPaletteUtil.SetSelectedColor(tag);
                    if (colorTWindow != null)
                    {
                        colorTWindow.SetColorPopupColorBtn(tag);
                    }
                }
            }
        }

        private void KDColorPopupStackPanel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same as the mouse-down handler, except that the color tool window is not updated
            // here.
            if (e.Source is GNormalButton)
            {
                KDColorPopup.StaysOpen = true;
                this.openCustomColorPiker();
                return;
            }
            KDColorPopup.StaysOpen = false;
            KDColorPopup.IsOpen = false;
            if (RalteTecPalette.Instance == null)
                return;
            if (e.Source is GColorButton)
            {
                KDColorPopup.IsOpen = false;
                string tag = (e.Source as GColorButton).Tag as string;
                if (tag != null)
                {
                    btnColor.Tag = tag;
                    var color = (Color)ColorConverter.ConvertFromString(tag);
                    btnColorBackColor.Background = new SolidColorBrush(color);

                    btnColorBack.Visibility = Visibility.Visible;
                    btnColorSvgBox.Visibility = Visibility.Hidden;
                    KDPaletteUtil.SetSelectedColor(tag);
                }
            }
        }

        private void openCustomColorPiker()
        {
            // The picker starts from the palette's current color and the saved temp colors.
            KDColorPicker colorPickerDialog = new KDColorPicker(KDPaletteUtil.GetSelectedColor(), otherUIConfig.TempColors)
            {
                Owner = this
            };
            var result = colorPickerDialog.ShowDialog();
            this.KDColorPopup.StaysOpen = false;
            // Picker edits are kept only when the dialog returns true. The temp color list is
            // copied into otherUIConfig and both popups are rebuilt, while the toolbar's selected
            // color stays as it was.
            if (result.HasValue && result.Value)
            {
                otherUIConfig.TempColors = new List<string>(colorPickerDialog.tempColorList);
                string selectColor = null;
                if (btnColor.Tag != null && btnColor.Tag is string)
                {
                    selectColor = btnColor.Tag as string;
                }
                this.SetColorPopupColorBtn(selectColor);
                if (colorTWindow != null)
                {
                    colorTWindow.SetColorPopupColorBtn(selectColor);
                }
            }
        }
        #endregion

        #region 比例缩放
        private void CmbScale_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text longer than five characters is cut to its first four, e.g. "12345%" becomes
            // "1234". Setting Text raises this handler again for the shorter value, and this call
            // returns.
            if (cmbScale.Text.Length > 5)
            {
                cmbScale.Text = cmbScale.Text.Substring(0, 4);
                return;
            }
            if (!this.CmbScaleTextEnabled)
                return;
            if (RalteTecPalette.Instance == null)
                return;
            List<ComboBoxItem> lst = new List<ComboBoxItem>();
            foreach (var item in cmbScale.Items)
            {
                lst.Add(item as ComboBoxItem);
            }
            float val;
            // Only text that parses as a number after removing "%" is checked. A value with no "%"
            // sign that is not all digits, e.g. "1.5", is replaced by "100%".
            if (float.TryParse(cmbScale.Text.Replace("%", "").Trim(), out val))
            {
                lst.FindIndex((s) =>
                {
                    return s.Content.ToString() == val.ToString() + "%";
                });
                System.Text.RegularExpressions.Regex reg1 = new System.Text.RegularExpressions.Regex("^[0-9]+$");
                if (!reg1.Match(cmbScale.Text).Success && cmbScale.Text.IndexOf("%") == -1)
                {
                    cmbScale.Text = "100%";
                }
            }
        }
        private void CmbScale_KeyDown(object sender, KeyEventArgs e)
        {
            /* 屏蔽非数字键
             * 小键盘：NumPad0~9 对应的值为74～83，
             * 大键盘：D0~D9对应的值为34～43，
             * BackSpace键的值为Back。
             */
            if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || (e.Key >= Key.D0 && e.Key <= Key.D9) || e.Key == Key.Back)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
            // Enter applies the typed scale. Text that is neither all digits nor contains "%"
            // becomes "100%", the matching list item is selected if one exists, and the palette is
            // scaled about its centre.
            if (e.Key == Key.Enter)
            {
                if (!this.CmbScaleTextEnabled)
                    return;
                if (RalteTecPalette.Instance == null)
                    return;
                System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^[0-9]+$");
                if (!reg.Match(this.cmbScale.Text).Success && this.cmbScale.Text.IndexOf("%") == -1)
                {
                    this.cmbScale.Text = "100%";
                }
                SetScaleControlSelectedValue(cmbScale.Text);
                this.ScaleByPaletteCenterPoint();
            }
        }
        private void SetScaleControlSelectedValue(string newScaleText)
        {
            // Compares with "%" appended when missing, so "150" matches an item "150%". With no
            // match the selection is cleared and the raw text is kept.
            var selScaleIndex = -1;
            bool isExists = false;
            for (int i = 0; i < cmbScale.Items.Count; i++)
            {
                if (((cmbScale.Items[i] as ComboBoxItem).Content.ToString()) == (newScaleText.EndsWith("%") ? newScaleText : (newScaleText + "%")))
                {
                    isExists = true;
                    selScaleIndex = i;
                    break;
                }
            }
            if (isExists)
            {
                cmbScale.SelectedIndex = selScaleIndex;
            }
            else
            {
                cmbScale.SelectedIndex = -1;
                cmbScale.Text = newScaleText;
            }
        }
        private void CmbScale_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // scaleFocused records that the editable text box took focus, rather than the
            // drop-down.
            if (e.NewFocus is TextBox)
            {
                this.scaleFocused = true;
            }
        }
        private void CmbScale_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Leaving the text box without applying puts back the palette's actual scale; a scale
            // of 1.5 shows "150%".
            if (e.OldFocus is TextBox && this.scaleFocused && RalteTecPalette.Instance != null)
            {
                string currentPaltetteScale = (KDPaletteUtil.GetPaletteScale(RalteTecPalette.Instance.Pid) * 100f).ToString() + "%";
                if (currentPaltetteScale != this.cmbScale.Text)
                {
                    this.cmbScale.Text = currentPaltetteScale;
                }
            }
            this.scaleFocused = false;
        }
        private void CmbScale_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Choosing a list item scales about the centre using the item's text directly. A
            // change that only removes the selection adds no item and does nothing.
            if (e.AddedItems.Count > 0)
            {
                string scaleText = (e.AddedItems[0] as ComboBoxItem).Content.ToString();
                this.ScaleByPaletteCenterPoint(scaleText);
            }
        }

        #endregion
    }
}
