/*
 * Handles the main window's startup version gate and the handoff to an update download. It also
 * stores the one-key backup time, loads context menu labels from resources, accepts dropped files
 * and computes the drawing area size. It builds the favourite atom bar, wires the atom window,
 * hooks the Win32 message loop for file opening from other processes and for clipboard chain
 * tracking, and drives the progress bar and the rich text editor overlay. Most members share state
 * through allDrawPalettes, keyed by RalteTecPalette.Instance.Pid, together with
 * currentToolName/currentToolParam and nextClipboardViewer. OnSourceInitialized must run before
 * the message hook or clipboard viewer can work, and RemoveHook undoes the hook.
 */
using RalteTec.WpfForm.UserControls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.Config.FixedConfigData;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.PublicClass.KDLogger;
using RalteTec.WpfForm.UserControls.RichTextMenu;
using RalteTec.WpfForm.WPFCanvasCore;
using TalleFen;
using Newtonsoft.Json;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// 检测版本是否可用
        /// </summary>
        public async void CheckVersionIsNotAvailable()
        {
            // The request runs on a thread-pool task so the UI thread is not blocked; every UI
            // step inside is marshalled back through Dispatcher.Invoke. Because the method is
            // async void, callers cannot await it or observe its exceptions.
            await Task.Run(async () =>
            {
                // The endpoint comes from UrlConfig, and the shared default parameters are
                // switched to GET before the call.
                string url = UrlConfig.CheckVersionIsNotAvailable;
                var requestParams = HttpManager.GetRequestParams();
                requestParams.Method = HttpMethod.Get;
                // The call returns the transport result and the parsed NetBean envelope as a
                // tuple, and both parts are checked below.
                var (httpResponse, netBean) = await HttpManager.HttpRequest<NetBean<CheckVersionModel>>(url, requestParams);

                // Both the transport and the envelope must report success. A failed request or a
                // not-ok envelope takes the else branch, so the normal update check still runs and
                // startup is not blocked.
                if (httpResponse.IsSuccess && netBean.IsOk())
                {
                    // When the server sets checkResult, the dialog below is shown and the
                    // application then exits. Otherwise the regular new-version check runs.
                    if (netBean.Data.checkResult)
                    {
                        //弹出对话框，确定后退出程序
                        bool? result = this.Dispatcher.Invoke(() =>
                        {
                            // The dialog text is the server's message, and setting Owner to the
                            // main window makes the dialog modal over it.
                            ConfirmWindow dialog3 = new ConfirmWindow(netBean.Message)
                            {
                                Owner = this,
                            };
                            // Hiding both Cancel and Close leaves confirmation as the only way to
                            // dismiss the dialog.
                            dialog3.SetCancelVisbility(Visibility.Collapsed);
                            dialog3.SetCloseVisbility(Visibility.Collapsed);
                            // ShowDialog blocks the UI thread until the dialog closes, and Invoke
                            // hands its nullable result back to the background task.
                            return dialog3.ShowDialog();
                        });

                        // Both branches call Shutdown, so the application exits whatever the
                        // dialog returns.
                        if (result.HasValue && result.Value == true)
                        {
                            //这里退出程序

                            this.Dispatcher.Invoke(() =>
                            {
                                // Application.Current belongs to the UI thread, which is why
                                // Shutdown is dispatched rather than called from the task.
                                Application.Current.Shutdown();
                            });
                        }
                        else
                        {
                            //这里退出程序

                            this.Dispatcher.Invoke(() =>
                            {
                                Application.Current.Shutdown();
                            });
                        }
                    }
                    else//执行检查版本
                    {
                        // Called on the worker thread, not through the dispatcher.
                        CheckAndDownNewVersion();
                    }
                }
                else//同上面一样，执行检查版本
                {
                    CheckAndDownNewVersion();
                }
            });


        }

        /// <summary>
        /// 版本发布下载完，可以打开更新窗口更新
        /// </summary>
        /// <param name="versionModel"></param>
        private void ReleaseDownloadDataCompleted(WindowsVersionModel versionModel)
        {
            // Any exception from parsing versions or from file IO is caught with no action, so
            // startup continues without an update prompt.
            try
            {
                // Despite its name, newVersion is the version of the running assembly.
                Version newVersion = Assembly.GetExecutingAssembly().GetName().Version;
                Version webServerVersion = new Version(versionModel.versionCode);

                // The update folder is created if needed so that the marker file path below can be
                // built.
                string updateDir = PathConfig.UpdatePath;
                if (!Directory.Exists(updateDir))
                {
                    Directory.CreateDirectory(updateDir);
                }

                // The marker file holds the version text of a package that has already been
                // downloaded.
                string downloadCompleteFileName = Path.Combine(updateDir, "downloadVersion.dat");

                //判断是否有更新完成的文件，有更新提示弹出框
                if (File.Exists(downloadCompleteFileName))
                {
                    string completeReadVersionText = File.ReadAllText(downloadCompleteFileName);
                    Version version = new Version(completeReadVersionText);
                    if (newVersion < version)
                    {
                        OpenUpdateWindow();
                        return;
                    }
                    else
                    {
                        File.Delete(downloadCompleteFileName);
                        //继续运行
                    }

                }//end if

                if (webServerVersion <= newVersion)
                {
                    //继续运行
                    return;
                }

                // A null or empty fileUrl ends the method without downloading.
                if (versionModel.fileUrl != null && versionModel.fileUrl.Length > 0)
                {
                    // DownloadUpdateFile runs on a separate named KDThread, so this method returns
                    // at once.
                    new KDThread(delegate()
                    {
                        DownloadUpdateFile(versionModel);//下载方法

                    }, "DownloadFileThread").Start();//开始线程

                    return;

                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// 设置一键备份时间
        /// </summary>
        public void SetPrevOneKeyBackupDatetime()
        {
            // The time is stored as local "yyyy-MM-dd HH:mm:ss" text, which
            // GetPrevOneKeyBackupDatetime parses back.
            OtherConfigManagement.SetOtherConfig(OtherConfigNameConfig.OneKeyBackupDatetime, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }
        /// <summary>
        /// 获取一键备份时间
        /// </summary>
        public DateTime GetPrevOneKeyBackupDatetime()
        {

            // Parsing uses the current culture. A missing or unparsable value falls through to
            // DateTime.MinValue, which stands for no stored time.
            if (DateTime.TryParse(OtherConfigManagement.GetOtherConfig(OtherConfigNameConfig.OneKeyBackupDatetime), out DateTime dt))
            {
                return dt;
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// 设置画布右键菜单
        /// </summary>
        public void SetGPalleteRightMenuHeader()
        {
            // Each header is looked up by resource key, so labels follow the loaded language
            // dictionary. FindResource throws when a key is missing, and the cast throws when a
            // key's value is not a string.
            this.CanvasContextMenuItemTextEdit.Header = (string)this.FindResource("wfRCM_TextEdit");
            this.CanvasContextMenuItemCopy.Header = (string)this.FindResource("wfRCM_Copy");//复制
            this.CanvasContextMenuItemPaste.Header = (string)this.FindResource("wfRCM_Paste");//粘贴
            this.CanvasContextMenuItemCut.Header = (string)this.FindResource("wfRCM_Cut");//剪切
            this.CanvasContextMenuItemSelect.Header = (string)this.FindResource("wfRCM_Select");//选择
            this.CanvasContextMenuItemMolecule.Header = (string)this.FindResource("wfRCM_Select_Molecule");//选择分子
            this.ToolStripMenuItemSelectAll.Header = (string)this.FindResource("wfRCM_Select_All");//选择全部
            this.ToolStripMenuItemSearchFile.Header = (string)this.FindResource("wfRCM_StructSearch_SearchFile");//结构检索文件
            this.CanvasContextMenuItemStructuralSearch.Header = (string)this.FindResource("wfRCM_StructSearch");//结构检索
            this.SearchSmilesToChem.Header = (string)this.FindResource("tBox_CompoundEncyclopedia");//搜索物质数据库
            this.CanvasContextMenuItemCopyAs.Header = (string)this.FindResource("wfRCM_CopyAs");//特殊复制
            this.CanvasContextMenuItemPasteSpecial.Header = (string)this.FindResource("wfRCM_PasteAs");//特殊粘贴
            this.CanvasContextMenuItemStructureToIUPACName.Header = (string)this.FindResource("wfRCM_StructureToIUPACName");//结构生成化学名
            this.CanvasContextMenuItemShowRS.Header = (string)this.FindResource("wfRCM_RS");//立体异构
            this.CanvasContextMenuItemCloseRS.Header = (string)this.FindResource("wfRCM_RS_Close");//关闭立体异构
            this.CanvasContextMenuItemFormat.Header = (string)this.FindResource("wfRCM_Format");//格式
            this.CanvasContextMenuItemAlignment.Header = (string)this.FindResource("wfRCM_Alignment");//对齐
            this.ToolStripMenuItemAlignLeft.Header = (string)this.FindResource("wfRCM_Alignment_Left");//左对齐
            this.ToolStripMenuItemAlignRight.Header = (string)this.FindResource("wfRCM_Alignment_Right");//右对齐
            this.ToolStripMenuItemAlignLeftRightCenter.Header = (string)this.FindResource("wfRCM_Alignment_Center");//水平居中
            this.ToolStripMenuItemAlignTop.Header = (string)this.FindResource("wfRCM_Alignment_Top");//顶对齐
            this.ToolStripMenuItemAlignBottom.Header = (string)this.FindResource("wfRCM_Alignment_Bottom");//底对齐
            this.ToolStripMenuItemAlignTopBottomMiddle.Header = (string)this.FindResource("wfRCM_Alignment_Middle");//垂直居中
            this.CanvasContextMenuItemAutoDistribution.Header = (string)this.FindResource("AutoDistribute");//自动分布
            this.CanvasContextMenuItemTier.Header = (string)this.FindResource("wfRCM_Tier");//层次
            this.CanvasContextMenuItemGroupsAlignment.Header = (string)this.FindResource("wfRCM_GroupsAlignment");//多组分层排列
            this.CanvasContextMenuItemGroupsAlignment_Auto.Header = (string)this.FindResource("wfRCM_GroupsAlignment_Auto");//自动
            this.CanvasContextMenuItemGroupsAlignment_Horizontal.Header = (string)this.FindResource("wfRCM_GroupsAlignment_Horizontal");//水平
            this.CanvasContextMenuItemMirrorFlip.Header = (string)this.FindResource("wfRCM_MirrorFlip");//镜像
            this.ToolStripMenuItemHorizontalMirror.Header = (string)this.FindResource("wfRCM_MirrorFlip_Horizontal");//水平镜像
            this.ToolStripMenuItemVerticalMirror.Header = (string)this.FindResource("wfRCM_MirrorFlip_Vertical");//垂直镜像
            this.ToolStripMenuItemZBottom.Header = (string)this.FindResource("tBox_Align_ToBottom");//移至底层
            this.ToolStripMenuItemZTop.Header = (string)this.FindResource("tBox_Align_ToTop");//移至顶层
            this.CanvasContextMenuItemMerge.Header = (string)this.FindResource("wfRCM_Merge");//合并
            this.CanvasContextMenuItemDrawingSettings.Header = (string)this.FindResource("wfRCM_DrawingSettings");//绘图设置
            this.ToolStripMenuItemDrawingSettingsSpecialStyle.Header = (string)this.FindResource("wfRCM_DrawingSettings_SpecialStyle");//学科样式
            this.ToolStripMenuItemDrawingSettingsCustom.Header = (string)this.FindResource("wfRCM_DrawingSettings_Custom");//自定义
            // The expand and contract entries use the same lookup pattern as the items above.
            this.CanvasContextMenuItemSupExpand.Header = (string)this.FindResource("wfRCM_supExpand");
            this.CanvasContextMenuItemSupContract.Header = (string)this.FindResource("wfRCM_supContract");
        }

        /// <summary>
        /// 设置Tab文件右键菜单
        /// </summary>
        public void SetTabRightContextMenuHeader()
        {
            // These are the labels for the document tab's context menu, read from resources in the
            // same way as the canvas menu.
            this.docMenuClose.Header = (string)this.FindResource("tmOption_Check_Close");//关闭
            this.docMenuCloseAllExpME.Header = (string)this.FindResource("CloseAllExpMe");
            this.docMenuCloseAll.Header = (string)this.FindResource("CloseAll");//关闭所有
        }

        private void Window_Drop(object sender, DragEventArgs e)
        {
            //获取拖动打开文件
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                //获取文件路径(连续拖多个文件只返回第一个文件路径)
                string path = ((System.Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();
                // GetExtension returns an empty string when the path has no extension, so the null
                // check only guards against a null path. The extension is lowercased before
                // comparison.
                string fileExentsion = Path.GetExtension(path);
                if (fileExentsion != null)
                {
                    fileExentsion = fileExentsion.ToLower();
                }
                // Support is decided by FileTypeExtentionHelper, which is a separate check from
                // the fixed .mol/.king list in Window_DragEnter, so the two can disagree on some
                // extensions.
                if (FileTypeExtentionHelper.CheckFileExtentionIsSuported(fileExentsion))
                {
                    // The drop is accepted and the file opens through the loading path.
                    // Unsupported or non-file drops set None and nothing opens.
                    e.Effects = DragDropEffects.Link;
                    OpenChemFileWithLoading(path);
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }

        /// <summary>
        /// DragEnter only sets the cursor effect shown during the drag; no file is opened here.
        /// </summary>
        private void Window_DragEnter(object sender, DragEventArgs e)
        {
            //获取拖动打开文件
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                //获取文件路径(连续拖多个文件只返回第一个文件路径)
                string path = ((System.Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();
                string fileExentsion = Path.GetExtension(path);
                if (fileExentsion != null)
                {
                    fileExentsion = fileExentsion.ToLower();
                }
                //判断文件格式（.mol/.king等）
                if (fileExentsion == ".mol" || fileExentsion == ".king")
                {
                    // Only the two literal extensions show the Link cursor, and the comparison
                    // uses the lowercased value.
                    e.Effects = DragDropEffects.Link;
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }

        #region PaletteViewContriner size
        /// <summary>
        /// Returns the drawing height left after fixed chrome. The fixed chrome is 135 units
        /// (30+60+15+30), the top ruler is removed when visible, and 17 more is removed when the
        /// page is finite.
        /// </summary>
        private float GetCanvasHeight()
        {
            //窗口获取大小 减去工具栏和状态栏
            var canvasActualHeight = (float) ActualHeight - 30 - 60 - 15 - 30;
            // The Count check skips ruler and page adjustments before any palette exists. Lookups
            // use the current palette id.
            if (allDrawPalettes.Count > 0 && allDrawPalettes[RalteTecPalette.Instance.Pid].TopRulerCanvas.Visibility == Visibility.Visible)
            {
                canvasActualHeight = canvasActualHeight - Config.RulerDataConfig.TopRulerHeight;
            }
            if (allDrawPalettes.Count > 0 &&
                allDrawPalettes[RalteTecPalette.Instance.Pid].PageDrawingImpl.GetPageModel() != null
                && !allDrawPalettes[RalteTecPalette.Instance.Pid].PageDrawingImpl.GetPageModel().Infinite)
            {
                // Example: ActualHeight 900 gives 765. If the top ruler is visible, TopRulerHeight
                // is subtracted, and for a finite page 17 more. Nothing clamps the result, so a
                // very small window yields a negative height.
                canvasActualHeight = canvasActualHeight - 17;
            }

            // The result is a float, and each adjustment has been applied to it in turn above.
            return canvasActualHeight;
        }
        private float GetCanvasWidth()
        {
            //窗口获取大小 减去工具栏和结构栏
            var canvasActualWidth = (float) (ActualWidth - 36 - 60);
            if (structAndCloudPanel.Visibility == Visibility.Visible)
            {
                canvasActualWidth = canvasActualWidth - 520;
            }
            if (allDrawPalettes.Count > 0 && allDrawPalettes[RalteTecPalette.Instance.Pid].LeftRulerCanvas.Visibility == Visibility.Visible)
            {
                canvasActualWidth = canvasActualWidth - Config.RulerDataConfig.LeftRulerWidth;
            }
            if (allDrawPalettes.Count > 0 &&
                allDrawPalettes[RalteTecPalette.Instance.Pid].PageDrawingImpl.GetPageModel() != null
                && !allDrawPalettes[RalteTecPalette.Instance.Pid].PageDrawingImpl.GetPageModel().Infinite)
            {
                canvasActualWidth = canvasActualWidth - 17;
            }
            return canvasActualWidth;
        }
        #endregion PaletteViewContriner

        /// <summary>
        /// 说明：
        ///  InitCollectAtom 和  InitAtomEventBind 必须在同一个线程站里执行
        ///  每次打开软件 需要将收藏的原子排序视图排序好后 才绑定原子事件
        ///  
        /// </summary>
        public void InitCollectAtomSync()
        {
            // The thread only posts to the dispatcher, because InitCollectAtom does all its work
            // inside Dispatcher.Invoke. The caller returns at once while the rebuild runs on the
            // UI thread.
            new KDThread(() =>
            {
                InitCollectAtom();
            }, "MainWindow.Atom.initCollectAtomSync").Start();
        }
        /// <summary>
        /// 在点击确定后
        /// 加载收藏的常用原子按钮
        /// </summary>
        public void InitCollectAtom()
        {
            Dispatcher.Invoke(() =>
            {
                // The bar is rebuilt from the database favourites each time. Clearing first keeps
                // repeated calls from adding duplicate buttons.
                var atoms = periodicTableDb.CollectPeriodicTable();
                collectAtomList.Children.Clear();
                foreach (var item in atoms)
                {

                    // Each favourite becomes a GElementButton tagged GAtomTool with a TextBlock
                    // holding the element name. AtomList_Click and CheckSelectedAtomTool rely on
                    // that content shape.
                    var element = new GElementButton()
                    {
                        VerticalAlignment = VerticalAlignment.Center,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        Style = (Style) FindResource("ElementButtonStyle"),
                        Template = (ControlTemplate) FindResource("SimpleElementButtonTemplateGButton"),
                        GBaseToolType = "GAtomTool"
                    };
                    // Padding and margin are set after the initializer, in addition to the style
                    // and template values.
                    element.Padding = new Thickness(0, 7, 0, 0);
                    element.Margin = new Thickness(2, 0, 2, 0);
                    TextBlock textBox = new TextBlock() { Text = item.Name, Margin = new Thickness(0), VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center, FontSize = 16 };
                    element.Content = textBox;

                    //选中元素高亮
                    if (currentToolName != null && currentToolName.Equals("GAtomTool") && currentToolParam != null && currentToolParam.Equals(item.Name))
                    {
                        element.IsChecked = true;
                    }


                    collectAtomList.Children.Add(element);
                }
                //选中Atom后，需要点击"绘图窗口"才能拖出
                if (currentSelectedButton != null
                    && currentSelectedButton is GElementButton
                    && (currentSelectedButton as GElementButton).GBaseToolType == "GAtomTool")
                {
                    // When the selected button is an atom button, the current tool parameter is
                    // applied once more to the new buttons.
                    CheckSelectedAtomTool(currentToolParam);
                }
            });

        }
        /// <summary>
        /// 点击“元素”按钮弹出“元素表”时自动执行
        /// 在打开软件时，不会执行该方法
        /// 让原子窗口"能打开、能编辑"的目的
        /// </summary>
        public void InitAtomEventBindSync()
        {
            // Same pattern as InitCollectAtomSync: the thread only forwards the call to
            // InitAtomEventBind, which runs on the dispatcher.
            new KDThread(() =>
            {
                InitAtomEventBind();
            }, "MainWindow.Atom.initAtomEventBindSync").Start();
        }

        public void InitAtomEventBind()
        {
            Dispatcher.Invoke(() =>
            {
                // The atom window is centred over its owner each time it opens.
                atomWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // Each handler is removed before it is added, so repeated calls of
                // InitAtomEventBind leave one set on the same atomWindow.
                atomWindow.LeftBtnClick -= Atom_LeftBtnClick;
                atomWindow.LeftBtnClick += Atom_LeftBtnClick;
                atomWindow.RightBtnClick -= Atom_RightBtnClick;
                atomWindow.RightBtnClick += Atom_RightBtnClick;
                atomWindow.btnClose.MouseLeftButtonUp -= BtnClose_MouseLeftButtonUp;
                atomWindow.btnClose.MouseLeftButtonUp += BtnClose_MouseLeftButtonUp;
                atomWindow.InitCallBack -= AtomWindow_InitCallBack;
                atomWindow.InitCallBack += AtomWindow_InitCallBack;
                // The element initialisation starts only after InitCallBack is attached, so
                // AtomWindow_InitCallBack is in place before it can be raised.
                atomWindow.InitAtomElementSync();
            });
        }

        private void AtomWindow_InitCallBack()
        {
            // The full periodic table from the database fills the atom window's grid children
            // through HelpTool.
            var periodicList = periodicTableDb.GetPeriodicTable();
            PublicClass.HelpTool.InitAtomTableData(atomWindow.gridTable.Children, periodicList);
        }
        private void SetUIElementData(List<RalteTec.Model.GAtom> atomList, UIElementCollection uiElements, int atomIndex, int elementIndex)
        {
            // The element at elementIndex must be an AtomButton; any other type gives null after
            // the cast and fails on the first assignment. Both indexes must be in range of their
            // collections.
            var atom = atomList[atomIndex];
            var element = uiElements[elementIndex] as AtomButton;
            element.AtomNumber.Content = atom.Index;
            element.AtomText.Content = atom.Name;
            element.IsCollect = atom.IsCollect;
            element.Index = atom.Index;
        }

        /// <summary>
        /// 关闭原子窗口按钮
        /// 关闭后仍然需要按着拖放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The window is hidden rather than closed, so the same instance and its handlers stay
            // in place. This only happens while btnStructureEdit is checked.
            if (btnStructureEdit.IsChecked)
            {
                atomWindow.Hide();
                this.AtomWindowVisibleStatus = false;
            }
        }
        /// <summary>
        /// 收藏原子事件
        /// </summary>
        /// <param name="obj"></param>
        private void Atom_RightBtnClick(object obj)
        {
            // The sender passed by the atom window is expected to be an AtomButton.
            var atomButton = obj as AtomButton;
            var periodicList = periodicTableDb.GetPeriodicTable();

            //收藏超过10个
            if (periodicTableDb.CollectPeriodicTable().Count >= 10 && !atomButton.IsCollect)
            {
                ViewLogic.ShowMessage(this, (string) this.FindResource("atomCollectMax"));
                return;
            }

            var atomModel = periodicList.FirstOrDefault(s => s.Index == atomButton.Index);

            // The button's star is toggled even when no table entry matches its Index, but the
            // database is updated only when a match exists. The bar is then rebuilt on the UI
            // thread.
            atomButton.IsCollect = !atomButton.IsCollect;
            if (atomModel != null)
            {
                periodicTableDb.SetCollect(atomButton.Index, atomButton.IsCollect);
            }
            InitCollectAtomSync();
        }
        /// <summary>
        /// 点击元素表io 将颜色添加到模型
        /// </summary>
        /// <param name="obj"></param>
        private void Atom_LeftBtnClick(object obj)
        {


            // The element name is read from the AtomButton's text, and all checkable buttons are
            // cleared before the atom tool is chosen.
            var atomName = (obj as AtomButton).AtomText.Content.ToString();
            this.UnCheckAllCanCheckedButton();
            //除了“选择工具”按钮外，确保只有一个按钮被按下
            if (!String.IsNullOrEmpty(atomName))
            {
                //选择结构工具
                atomWindow.ChooseAtom(atomName);
                SetBaseTool("GAtomTool", atomName);
            }

            // This runs even for an empty name, and it then simply matches no button.
            CheckSelectedAtomTool(atomName);
        }

        /// <summary>
        /// 选中原子后设置按钮状态
        /// </summary>
        /// <param name="atomName"></param>
        private void CheckSelectedAtomTool(string atomName)
        {

            // This only sets IsChecked and never clears it. Callers such as Atom_LeftBtnClick
            // clear other buttons first with UnCheckAllCanCheckedButton.
            for (int i = 0; i < collectAtomList.Children.Count; i++)
            {
                GElementButton item = collectAtomList.Children[i] as GElementButton;
                // Children that are not GElementButton give null from the as-cast and are skipped.
                // Matching is an exact comparison against the TextBlock text.
                if (item is GElementButton)
                {
                    TextBlock content = item.Content as TextBlock;
                    if (content.Text == atomName)
                    {
                        item.IsChecked = true;
                    }
                }

            }
        }

        private void AtomList_Click(object sender, RoutedEventArgs e)
        {
            // The click source is assumed to be a favourite-bar button built by InitCollectAtom,
            // with a TextBlock as its content.
            GElementButton currentButton = e.OriginalSource as GElementButton;
            TextBlock atomTextBlock = currentButton.Content as TextBlock;
            // With no active palette instance the handler returns before any button state changes.
            if (RalteTecPalette.Instance == null) return;

            this.UnCheckAllCanCheckedButton();
            //除了“选择工具”按钮外，确保只有一个按钮被按下
            if (!String.IsNullOrEmpty(atomTextBlock.Text))
            {
                //选择结构工具
                allDrawPalettes[RalteTecPalette.Instance.Pid].Cursor = System.Windows.Input.Cursors.Arrow;
                // The atom window's selection is set so it matches the favourite that was clicked.
                atomWindow.ChooseAtom(atomTextBlock.Text); //因为之前强制点了按钮，所以不会联动，需要手动指定
                SetBaseTool("GAtomTool", atomTextBlock.Text);

            }
            // The clicked button is checked last, after UnCheckAllCanCheckedButton cleared the
            // others.
            currentButton.IsChecked = true;
        }

        /// <summary>
        /// 注册剪贴板监听
        /// </summary>
        private void InitClipBoardViewer()
        {
            // The window must already have an HWND, so this can only run once the source is
            // initialized. Before that, hwndSource is null.
            HwndSource hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            // The returned handle is the next viewer in the clipboard chain. It is kept so that
            // WM_DRAWCLIPBOARD and WM_CHANGECBCHAIN can be forwarded to it.
            nextClipboardViewer = (IntPtr)SetClipboardViewer((int)hwndSource.Handle);
        }

        /// <summary>
        /// 窗口消息处理
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            //WM_SYSCOMMAND
            if (msg == 274)
            {
                // A system command sets WindowEventExpireTime to 100 ms from now.
                WindowEventExpireTime = DateTime.Now.AddMilliseconds(100);
            }
            //WM_COPYDATA：接收其它进程传来的文件
            if (msg == WM_COPYDATA)
            {
                // Failures while decoding or opening are logged, and message handling continues.
                try
                {
                    // lParam points to a StartDataStruct whose lpData carries JSON for a
                    // StartDataModel listing the files to open.
                    StartDataStruct startData = (StartDataStruct)Marshal.PtrToStructure(lParam, typeof(StartDataStruct));
                    if (!string.IsNullOrEmpty(startData.lpData))
                    {
                        StartDataModel startModel = JsonHelper.Deserializer<StartDataModel>(startData.lpData);
                        // Topmost is set and then cleared, around restoring from minimised and
                        // taking focus, to bring the window to the front.
                        Topmost = true;
                        if (WindowState == WindowState.Minimized)
                        {
                            WindowState = WindowState.Normal;
                        }
                        this.Focus();
                        Topmost = false;
                        // The files are opened one after another in the order received.
                        foreach (string file in startModel.Files)
                        {
                            OpenChemFileWithLoading(file);
                        }
                    }
                }
                catch (Exception ex)
                {
                    RalteTecLogger.Error(ex.StackTrace, "-接收处理进程间通信-");
                }
            }
            //WM_DRAWCLIPBOARD：剪贴板内容变化
            if (msg == 776)
            {
                // The message is forwarded to the next viewer first, so other clipboard viewers
                // keep receiving it.
                SendMessage(nextClipboardViewer, msg, wParam, lParam);
                // The check runs at Background priority with cancelTokenSource.Token, so
                // cancelling that token stops queued clipboard checks.
                this.Dispatcher.Invoke(() =>
                {
                    if (Raltetec.ClipObject.ClipObjectRule.HasCurrentAvailableData())
                    {
                        // Paste is enabled only on a change from unavailable to available and only
                        // when a palette exists. IsPasteAvailable tracks the clipboard state
                        // either way.
                        if (!IsPasteAvailable && allDrawPalettes.Count > 0)
                        {
                            btnPaste.IsEnabled = true;
                        }
                        IsPasteAvailable = true;
                        return;
                    }
                    if (IsPasteAvailable)
                    {
                        // The button is disabled only on a change from available to unavailable,
                        // so repeated empty notifications leave it alone.
                        btnPaste.IsEnabled = false;
                    }
                    IsPasteAvailable = false;
                }, DispatcherPriority.Background, cancelTokenSource.Token);
            }
            //WM_CHANGECBCHAIN：剪贴板监听链变化
            if (msg == 781)
            {
                // If the viewer leaving the chain is the one linked here, its successor in lParam
                // becomes the new link. Otherwise the message is passed along the chain.
                if (wParam == nextClipboardViewer)
                {
                    nextClipboardViewer = lParam;
                }
                else
                {
                    SendMessage(nextClipboardViewer, msg, wParam, lParam);
                }
            }
            // handled is never set, so WPF goes on to its own processing of every message.
            return hwnd;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // The HWND first exists at this point, which is why the hook is attached here.
            base.OnSourceInitialized(e);
            try
            {
                HwndSource hwndSource = PresentationSource.FromVisual(this) as HwndSource;
                // The delegate is kept in a field so that RemoveHook can remove the same instance.
                hwndSourceHook = new HwndSourceHook(WndProc);
                if (hwndSource != null)
                {
                    hwndSource.AddHook(hwndSourceHook);
                }
            }
            catch (Exception ex)
            {
                RalteTecLogger.Error(ex.StackTrace, "MainWindow OnSourceInitialized");
            }
        }

        /// <summary>
        /// 移除窗口消息处理
        /// </summary>
        public void RemoveHook()
        {
            try
            {
                HwndSource hwndSource = PresentationSource.FromVisual(this) as HwndSource;
                // If the hook was never added or the source is gone, nothing is removed.
                if (hwndSource != null && hwndSourceHook != null)
                {
                    hwndSource.RemoveHook(hwndSourceHook);
                }
            }
            catch (Exception ex)
            {
                RalteTecLogger.Error(ex.StackTrace, "MainWindow RemoveHook");
            }
        }

        private void showProgressBar()
        {
            // The progress helpers can be called from worker threads. Invoke blocks the caller
            // until the UI thread has run the change at Background priority.
            this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
            {
                processingProgress.Visibility = Visibility.Visible;
            }));
        }

        private void hideProgressBar()
        {
            this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
            {
                processingProgress.Visibility = Visibility.Hidden;
            }));
        }

        private void updateProgressBar(double currentValue, double maximumValue)
        {
            this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
            {
                // Maximum is set before Value, so a new value above the old maximum is not coerced
                // down to it.
                processingProgress.Maximum = maximumValue;
                processingProgress.Value = currentValue;
            }));
        }

        private void updateFileTypeData(PaletteWrapper pWrapper)
        {
            // The file type, read from the wrapper's file path, is passed as the object argument
            // and cast back inside the delegate.
            this.Dispatcher.Invoke(DispatcherPriority.Background, new Action<object>((fileType) =>
            {
                // The file type is computed from the wrapper's path on the calling thread, before
                // the dispatch.
                pWrapper.FileType = (KDFileType)fileType;
            }), GetFileTypeByFileExtType(pWrapper.FilePath));
        }

        /// <summary>
        /// 回归按钮
        /// </summary>
        /// <returns></returns>
        public bool SetBaseTool(string toolName, string param, string pid = "")
        {
            // Choosing the text tool turns off key handling, and returns true without resetting
            // when the text tool is already active.
            if (string.Equals(toolName, "GTextTool"))
            {
                TextCanKeyHandle = false;

                var tool = GetToolModel(KDPaletteUtil.GetCurrentTool, "");
                if (tool != null)
                {
                    if (string.Equals(tool.ToolName, "GTextTool"))
                    {
                        return true;
                    }
                }
            }
            else
            {
                // Any other tool first commits and hides an open rich text editor.
                RichtTextCallBack();
            }
            // The result of the palette's SetBaseTool is returned for every tool except an already
            // active text tool.
            return KDPaletteUtil.SetBaseTool(toolName, param, pid);
        }
        public void RichEditerKeyDown(object sender, KeyEventArgs e)
        {
            if (GetTextRichEditer() != null && GetTextRichEditer().Visibility == Visibility.Visible)
            {
                // Tab is swallowed while the editor is visible.
                if (e.Key == Key.Tab)
                {
                    e.Handled = true;
                }
                else
                {
                    //检查键盘回车
                    if (GetTextRichEditer().IsSingleLine && e.Key == Key.Return)
                    {
                        // In single-line mode, Return commits the text instead of adding a line.
                        RichtTextCallBack();
                        e.Handled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Commits the editor's HTML through OnInputFinish and collapses the editor. It returns
        /// false when no editor is visible, so callers can tell whether anything was committed.
        /// </summary>
        private bool RichtTextCallBack()
        {
            if (GetTextRichEditer() != null && GetTextRichEditer().Visibility == Visibility.Visible)
            {
                KDPaletteUtil.OnInputFinish(GetTextRichEditer().GetHtml(), "");
                GetTextRichEditer().SetVisibility(Visibility.Collapsed);
                return true;
            }
            return false;
        }
        public bool RichTextVisible
        {
            get
            {
                // The editor counts as visible only when the current palette has one and its
                // Visibility is Visible.
                if (GetTextRichEditer() != null && GetTextRichEditer().Visibility == Visibility.Visible)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 这里根据文本类型执行
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="faceHtml"></param>
        /// <param name="isNode"></param>
        public void ShowRichText(float x, float y, string faceHtml,bool isNode)
        {
            //关闭按键
            if (TextCanKeyHandle)
            {
                TextCanKeyHandle = false;
            }
            // The editor is made visible before its format and position are set.
            GetTextRichEditer().SetVisibility(Visibility.Visible);

            //获取文本相应的数据
            var formatJson = KDPaletteUtil.GetFormatValue("");
            // The palette's format JSON supplies separate font settings for node text and for free
            // text.
            var format= JsonConvert.DeserializeObject<TalleFen.GFormatValue>(formatJson);
            var editer=GetTextRichEditer().TextRichEditer;
            editer.IsNodeText = isNode;
            // Node text is single line, so Return commits it in RichEditerKeyDown.
            editer.IsSingleLine = isNode;//元素原子和公式文本单行状态

            //给文本框设置位置
            editer.TransX = x;
            editer.TransY = y;
            //根据类型决定值行文本状态
            if (isNode)
            {
                editer.toolManager.FontName_Default = format.AtomFontName;
                editer.toolManager.FontSize_Default = format.AtomFontSize;
                // The numeric style value is cast directly to the editor's FontStyleEnum, so both
                // enums must use the same numbering.
                editer.toolManager.FontStyle_Default = (TextEditerControl.Document.FontStyleEnum)format.AtomFontStyle;

                //当前画布多选功能 元素文本和公式文本关掉
                GetTextRichEditer().AlignEnable(false);
            }
            else
            {
                editer.toolManager.FontName_Default = format.TextFontName;
                editer.toolManager.FontSize_Default = format.TextFontSize;
                editer.toolManager.FontStyle_Default = (TextEditerControl.Document.FontStyleEnum)format.TextFontStyle;

                GetTextRichEditer().AlignEnable(true);
            }

            // The toolbar state is reset before the HTML is loaded, so the new defaults apply.
            GetTextRichEditer().RestTool();

            editer.SetHtml(faceHtml);
            // Selecting all means the first keystroke replaces the existing text. The editor is
            // then updated with true.
            editer.SelectAll();
            RichEditerUpdata(true);
        }

        /// <summary>
        /// 获取当前编辑器
        /// </summary>
        /// <returns></returns>
        public PaletteEditerContent GetTextRichEditer()
        {
            // Returns null when no palette is registered under the current id, and callers check
            // for that before use.
            if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid))
            {
                return allDrawPalettes[RalteTecPalette.Instance.Pid].RichEditerContent;
            }
            return null;
        }

        private void TextRichEditer_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The page is looked up by the current palette id.
            PaletteWrapper page = allDrawPalettes[RalteTecPalette.Instance.Pid];
            if (page == null)
                return;

            CLRKDEventArgs args = new CLRKDEventArgs();
            // The mouse position is taken relative to the drawing canvas. The wheel direction
            // comes from the sign of Delta, and a zero Delta leaves Status at its default.
            var pos = Mouse.GetPosition(page.ActualDrawCanvas);
            args.SetRLocation((float)pos.X, (float)pos.Y);
            if (e.Delta > 0)
                args.Status = ActionStatus.MouseWheelUp;
            else if (e.Delta < 0)
                args.Status = ActionStatus.MouseWheelDown;
            // Either left or right Shift, Ctrl or Alt counts as pressed for the forwarded event.
            args.Shift = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            args.Ctrl = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
            args.Alt = Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt);
            KDPaletteUtil.OnTouchEvent(args, "");
            // After the canvas handles the wheel, the editor overlay is updated with false.
            RichEditerUpdata(false);
        }

        private void BottomScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Scrolling either scrollbar updates the editor overlay in the same way as the wheel.
            RichEditerUpdata(false);
        }
        private void RightScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            RichEditerUpdata(false);
        }

        #region 绘图页面尺寸调整
        /// <summary>
        /// 方便公式页面只读情况下，绘图页的大小发生变化也相应编辑器的大小，位置
        /// </summary>
        /// <param name="config"></param>
        private void ConfigDataUPdataHandler(RalteTec.WpfForm.Model.OtherUIConfigModel config)
        {
            // The menu config is copied even when the location is locked; only the repositioning
            // is skipped.
            otherUIConfig.RichMenuConfig = config.RichMenuConfig;
            if (config.RichMenuConfig.IsLockLocation)
            {
                return;
            }

            // Each visible ruler adds an offset of 17 on its axis.
            var leftResult = 0;
            var topResult = 0;
            if (allDrawPalettes[RalteTecPalette.Instance.Pid].LeftRulerCanvas.Visibility == Visibility.Visible)
            {
                leftResult = 17;
            }
            if (allDrawPalettes[RalteTecPalette.Instance.Pid].TopRulerCanvas.Visibility == Visibility.Visible)
            {
                topResult = 17;
            }

            var translateTransformX = 0f;
            var translateTransformY = 0f;
            // The editor's current TranslateTransform offset is passed on. Any other transform
            // leaves the offsets at 0.
            if (GetTextRichEditer().TextRichEditer.RenderTransform != null
                && GetTextRichEditer().TextRichEditer.RenderTransform is TranslateTransform)
            {
                var translateTransform = GetTextRichEditer().TextRichEditer.RenderTransform as TranslateTransform;
                translateTransformX = (float)translateTransform.X;
                translateTransformY = (float)translateTransform.Y;
            }
            // The menu is positioned from the palette view width, the canvas height from
            // GetCanvasHeight, the ruler offsets and the current translation.
            GetTextRichEditer().TranslateTextMenu(otherUIConfig,
                GetPaletteViewWidth(), leftResult, GetCanvasHeight(), topResult, translateTransformX, translateTransformY);
        }
        #endregion
    }
}
