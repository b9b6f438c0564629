/*
 * Builds and switches the drawing-document tabs of the main window and drives the floating
 * rich-text editor of the active one. CreateTab assembles ruler canvases, a page canvas, a
 * transparent drawing canvas, scroll bars and a rich-text editor into a PaletteWrapper. It
 * registers a palette through KDPaletteUtil, binds its callbacks and stores the wrapper in
 * allDrawPalettes under the returned palette id. Selecting a tab sticks that palette as the active
 * one (RalteTecPalette.Instance.Pid), resizes and redraws it, and shows panels and tool buttons by
 * palette type. Most helpers index allDrawPalettes by the active Pid, so that key must exist
 * before they run.
 */
namespace RalteTec.WpfForm
{
	using AvalonDock.Layout;
	using RalteTec.Common;
	using RalteTec.WpfForm.Config;
	using RalteTec.WpfForm.CoreWPFImpl;
	using RalteTec.WpfForm.Logic;
	using RalteTec.WpfForm.PublicClass;
	using RalteTec.WpfForm.UserControls;
	using RalteTec.WpfForm.UserControls.RichTextMenu;
	using RalteTec.WpfForm.WPFCanvasCore;
	using RalteTec.WpfForm.Windows;
	using TalleFen;
	using Microsoft.Win32;
	using Model;
	using Newtonsoft.Json;
	using System;
	using System.Collections.Concurrent;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Linq;
	using System.Security.Principal;
	using System.Threading;
	using System.Timers;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Threading;
	using Cursors = System.Windows.Input.Cursors;
	using Http = System.Net.Http.HttpClient;
	using Timer = System.Timers.Timer;

	/// <summary>
	/// MainWindow.xaml 的交互逻辑
	/// </summary>
	public partial class MainWindow : Window
	{
		#region 顶部菜单栏按钮事件
		#region  结构编辑页面

		/// <summary>
		/// Places the active palette's rich-text editor over the text being edited and brings it to
		/// the palette's zoom. It returns early when there is no editor or it is hidden. Only when
		/// isFirst is true is the text menu also placed beside the editor.
		/// </summary>
		private void RichEditerUpdata(bool isFirst = false)
		{
			//获取当前文本编辑器属性内容，以及放缩比例
			if (GetTextRichEditer() == null)
			{
				return;
			}

			if (GetTextRichEditer().Visibility != Visibility.Visible)
			{
				return;
			}

			TextEditerRichControl.TextRichEditer currentTextEdit = GetTextRichEditer().TextRichEditer;
			// Read before moving the editor and applied at the end through SetScale, so the editor
			// is drawn at the same zoom as the palette.
			float oldScale = KDPaletteUtil.GetPaletteScale(RalteTecPalette.Instance.Pid);
			//以文本节点实际坐标点位置为基础
			KDPoint translation = new KDPoint(currentTextEdit.TransX - TextEditerControl.TextEditor.TextMargin, currentTextEdit.TransY - TextEditerControl.TextEditor.TextMargin);
			// For node text the stored position is the centre of the first character, so half the
			// first span's size is subtracted and its OffsetY added. For example, a 10×20 span
			// with OffsetY 3 moves the origin by (-5, -7).
			if (currentTextEdit.IsNodeText)
			{
				KDCRichSize firstChaRange = currentTextEdit.Document.GetFirstChaSpanSize();
				translation.X = translation.X - (float)firstChaRange.Width / 2;
				translation.Y = translation.Y - (float)firstChaRange.Height / 2 + (float)firstChaRange.OffsetY;
			}
			// These offsets use a literal 17, the size of the ruler canvases built in CreateTab,
			// whereas FixRichMenuPosition reads the sizes from RulerDataConfig.
			float topRulerHeight = 0, leftRulerWith = 0;
			//存在左侧标尺时富文本菜单需要右移
			if (allDrawPalettes[RalteTecPalette.Instance.Pid].LeftRulerCanvas.Visibility == Visibility.Visible)
			{
				leftRulerWith = 17;
			}
			//存在顶部标尺时富文本菜单需要下移
			if (allDrawPalettes[RalteTecPalette.Instance.Pid].TopRulerCanvas.Visibility == Visibility.Visible)
			{
				topRulerHeight = 17;
			}
			// The palette-space point is converted for this palette first. The ruler offsets are
			// added after the conversion, so they stay in unscaled pixels.
			var realTrans = KDPaletteUtil.TransPoints(translation, RalteTecPalette.Instance.Pid);
			realTrans.X += leftRulerWith;
			realTrans.Y += topRulerHeight;
			// The menu is marked for re-measure before the editor moves, so the next layout pass
			// uses its current content size.
			GetTextRichEditer().TextMenu.InvalidateMeasure();
			GetTextRichEditer().TranslateEditer(realTrans.X, realTrans.Y);
			if (isFirst)
			{
				GetTextRichEditer().TranslateTextMenu(otherUIConfig, GetPaletteViewWidth(), leftRulerWith, GetCanvasHeight(), topRulerHeight, realTrans.X, realTrans.Y);
			}
			//放缩成目前组件的大小
			currentTextEdit.SetScale(oldScale);
			// Line layout is rebuilt and the visuals invalidated only after SetScale, so both see
			// the new scale.
			currentTextEdit.Document.BuildLine();
			currentTextEdit.InvalidateAllVisual();
		}
		/// <summary>
		/// 获取窗口可显示的画布宽度
		/// </summary>
		/// <returns></returns>
		private float GetPaletteViewWidth()
		{
			// Starts from the window width minus 96 and subtracts 520 when any of the three side
			// panels is visible. It also subtracts the left ruler width when that ruler is shown,
			// and 17 when the page model is not Infinite. For example, a 1600-wide window with a
			// side panel, a 17-wide ruler and a finite page gives 1600-96-520-17-17 = 950.
			float realViewWidth = (float)(ActualWidth - 96);
			if (structAndCloudPanel.Visibility == Visibility.Visible || TemplateScroller.Visibility == Visibility.Visible || SupRightEditPane.Visibility == Visibility.Visible)
			{
				realViewWidth -= 520;
			}
			// The Count checks skip the ruler and page adjustments while no palette exists; once
			// one does, the active Pid is expected to be a key.
			if (allDrawPalettes.Count > 0)
			{
				if (allDrawPalettes[RalteTecPalette.Instance.Pid].LeftRulerCanvas.Visibility == Visibility.Visible)
				{
					realViewWidth -= RulerDataConfig.LeftRulerWidth;
				}
			}
			if (allDrawPalettes.Count > 0)
			{
				if (allDrawPalettes[RalteTecPalette.Instance.Pid].PageDrawingImpl.GetPageModel() != null)
				{
					if (!allDrawPalettes[RalteTecPalette.Instance.Pid].PageDrawingImpl.GetPageModel().Infinite)
					{
						realViewWidth -= 17;
					}
				}
			}
			return realViewWidth;
		}
		/// <summary>
		/// 修正富文本菜单的位置
		/// </summary>
		private void FixRichMenuPosition()
		{
			// Unlike RichEditerUpdata, this takes ruler sizes from RulerDataConfig. It hands the
			// view width and height plus the ruler offsets to the editor, which repositions its
			// menu for the new window size.
			float topRulerHeight = 0, leftRulerWidth = 0;
			if (allDrawPalettes[RalteTecPalette.Instance.Pid].LeftRulerCanvas.Visibility == Visibility.Visible)
			{
				leftRulerWidth = RulerDataConfig.LeftRulerWidth;
			}
			if (allDrawPalettes[RalteTecPalette.Instance.Pid].TopRulerCanvas.Visibility == Visibility.Visible)
			{
				topRulerHeight = RulerDataConfig.TopRulerHeight;
			}
			GetTextRichEditer().onWindowSizeChange(GetPaletteViewWidth(), leftRulerWidth, GetCanvasHeight(), topRulerHeight);
		}
		/// <summary>
		/// 隐藏富文本菜单
		/// </summary>
		/// <param name="InputCallBack">是否清除富文本内容（当输入未完成调用时出现）</param>
		public void HideRichText(bool InputCallBack = false)
		{
			// Dispatcher.Invoke runs the body on the UI thread and blocks until it finishes, so
			// this can be called from worker threads. Nothing happens unless the rich text is
			// visible. With InputCallBack set, RichtTextCallBack runs instead of collapsing the
			// editor.
			this.Dispatcher.Invoke(() =>
			{
				if (RichTextVisible)
				{
					if (InputCallBack)
					{
						RichtTextCallBack();
					}
					else
					{
						GetTextRichEditer().SetVisibility(Visibility.Collapsed);
					}
				}
			});
		}
		/// <summary>
		/// 富文本菜单输入完成
		/// </summary>
		/// <param name="hide">是否隐藏（不在编辑时直接隐藏）</param>
		/// <returns></returns>
		public string RichTextEndInput(bool hide)
		{
			// Returns an empty string when there is no editor. The HTML is read before hiding,
			// while the editor still holds its content.
			string retStr = "";
			if (GetTextRichEditer() != null)
			{
				retStr = GetTextRichEditer().GetHtml();
			}
			if (hide)
			{
				HideRichText(false);
			}
			return retStr;
		}

		#region 弹窗提示
		/// <summary>
		/// 弹窗提示框(异步回调)
		/// </summary>
		/// <param name="str">提示内容</param>
		public void ShowMessageAsync(string str, bool hasOwner = true)
		{
			// Dispatcher.Invoke marshals the message to the UI thread and waits for ShowMessage to
			// return. With hasOwner false the message is shown with a null owner instead of this
			// window.
			this.Dispatcher.Invoke(() =>
			{
				if (hasOwner)
				{
					ViewLogic.ShowMessage(this, str);
				}
				else
				{
					ViewLogic.ShowMessage(null, str);
				}
			});
		}
		#endregion

		#region 编辑页面的方法
		/// <summary>
		/// 打开启动时传入的文件
		/// </summary>
		public void LoadOrCreateTab()
		{
			// Each file passed at startup gets its own open call. StartDataModel is then replaced
			// with a new instance, so a later call does not reopen the same files.
			if (App.StartDataModel != null && App.StartDataModel.Files.Count > 0)
			{
				foreach (var item in App.StartDataModel.Files)
				{
					OpenChemFileWithLoading(item);
				}
				App.StartDataModel = new StartDataModel();
			}
		}

		#region 标签页生成方法
		/// <summary>
		/// 添加新的标签页
		/// </summary>
		/// <returns>结构书写板标签,ID</returns>
		public (KDLayoutDocument, string) CreateTabWidthUI(bool newFile = true)
		{
			// Tabs created without a type are file palettes.
			return CreateTabWidthUI(PaletteWrapperType.FilePalette, newFile);
		}
		/// <summary>
		/// 添加新的标签页
		/// </summary>
		/// <returns></returns>
		public (KDLayoutDocument, string) CreateTabWidthUI(PaletteWrapperType documentType, bool newFile = true)
		{
			// The palette grid is made visible before the canvas size is read, and that size is
			// passed to CreateTab for the new palette.
			gridStructOpenFile.Visibility = Visibility.Collapsed;
			gridPalette.Visibility = Visibility.Visible;
			float paletteWidth = GetCanvasWidth();
			float paletteHeight = GetCanvasHeight();
			(KDLayoutDocument, string) retTuple = CreateTab(paletteWidth, paletteHeight, documentType);
			KDLayoutDocument myLayoutDocument = retTuple.Item1;
			string paletteID = retTuple.Item2;
			//初始化按钮默认状态
			SetButtonDefaultStatus();
			SetButtonStatusByCheckPaletteExists();
			//初始化默认尺度
			SetDefaultScale();

			btnDragTool.IsChecked = true;
			//选择第一个工具(绘图工具->选择工具)
			ChoseElement(btnDragTool, "0");
			// Cleared only after the default tool has been chosen. The selection handler later
			// sets IsTabChanging to true unless a file was just opened.
			allDrawPalettes[paletteID].IsTabChanging = false;

			//先设置成已保存(使用Tab选择触发的回调设置为未保存)
			KDPaletteUtil.IsSaveFile(true, paletteID);
			//设置网格状态
			SetGridLineStatus();
			//设置标尺状态
			SetRulerStatus();
			//打开自动更换颜色窗口
			if (otherUIConfig.ColorToolStatus) { ChangeColorWindowStatus(true); }
			//打开对齐窗口
			if (otherUIConfig.AlignToolStatus) { ChangeAlignToolWindowStatus(true); }

			// Adding the document and selecting the last index makes the new tab the selected one,
			// which raises the IsSelectedChanged handler attached in CreateTab.
			paletteDocumentTabPanel.Children.Add(myLayoutDocument);
			paletteDocumentTabPanel.SelectedContentIndex = paletteDocumentTabPanel.Children.Count - 1;
			// New and opened files alike get the configured page model; print and page setup read it.
			allDrawPalettes[paletteID].PageDrawingImpl.SetPageModel(otherUIConfig.pageModel);
			// The id is the key of the new wrapper in allDrawPalettes and the palette id used by
			// KDPaletteUtil.
			return (myLayoutDocument, paletteID);
		}
		/// <summary>
		/// 创建时加入富文本控件，显示编辑页面
		/// </summary>
		private void JumpToStructEditPageAndShowPalette()
		{
			//先默认加入富文本控件以及复原页面切换加载的数据
			ShowStructureEditPage(btnStructureEdit);
			// Shows the structure edit page first, then switches from the open-file grid to the
			// palette grid.
			gridStructOpenFile.Visibility = Visibility.Collapsed;
			gridPalette.Visibility = Visibility.Visible;
		}
		/// <summary>
		/// 新建一个绘图区
		/// </summary>
		/// <returns></returns>
		public (KDLayoutDocument, string) CreateTab(float canvasWidth, float canvasHeight, PaletteWrapperType documentType)
		{
			#region 标尺相关
			// The corner square is 17×17. The top ruler starts 17 from the left and the left ruler
			// 17 from the top, so the corner covers the square where they would meet.
			KDDrawingCanvas cornerCoverCanvas = new KDDrawingCanvas()
			{
				HorizontalAlignment = HorizontalAlignment.Left,
				VerticalAlignment = VerticalAlignment.Top,
				Margin = new Thickness(0),
				Background = RulerDataConfig.RulerBackgroundColor,
				Width = 17,
				Height = 17,
				ClipToBounds = true
			};
			KDDrawingCanvas topRulerCanvas = new KDDrawingCanvas()
			{
				HorizontalAlignment = HorizontalAlignment.Stretch,
				VerticalAlignment = VerticalAlignment.Top,
				Margin = new Thickness(17, 0, 0, 0),
				Background = RulerDataConfig.RulerBackgroundColor,
				Height = 17,
				ClipToBounds = true
			};
			KDDrawingCanvas leftRulerCanvas = new KDDrawingCanvas()
			{
				HorizontalAlignment = HorizontalAlignment.Left,
				VerticalAlignment = VerticalAlignment.Stretch,
				Margin = new Thickness(0, 17, 0, 0),
				Background = RulerDataConfig.RulerBackgroundColor,
				Width = 17,
				ClipToBounds = true
			};
			#endregion
			//绘图区
			KDDrawingCanvas pageDrawCanvas = new KDDrawingCanvas()
			{
				SnapsToDevicePixels = true,
				Margin = new Thickness(0),
				Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)),
				ClipToBounds = true
			};
			// tabIndex only grows here, so each new tab gets a higher number after the localized
			// "Untitled" text, even after earlier tabs are closed.
			tabIndex++;
			KDLayoutDocument myLayoutDocument = new KDLayoutDocument
			{
				Title = (string)this.FindResource("Untitled") + tabIndex.ToString(),
				CanMove = false,
				CanClose = true
			};
			//实际绘图区
			KDDrawingCanvas actualDrawCanvas = new KDDrawingCanvas()
			{
				SnapsToDevicePixels = true,
				Margin = new Thickness(0),
				Background = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0)),
				ClipToBounds = true,
			};
			#region Canvas事件绑定
			// All mouse and context-menu input is taken by the transparent drawing canvas, which
			// is added above the white page canvas.
			actualDrawCanvas.ContextMenu = this.ContextMenuStripPalleteRight;
			actualDrawCanvas.ContextMenuOpening += DrawControlCanvas_ContextMenuOpening;
			actualDrawCanvas.MouseEnter += DrawControlCanvas_MouseEnter;
			actualDrawCanvas.MouseLeave += DrawControlCanvas_MouseLeave;
			actualDrawCanvas.MouseLeftButtonDown += DrawPanelCanvas_MouseLeftButtonDown;
			actualDrawCanvas.MouseLeftButtonUp += DrawPanelCanvas_MouseLeftButtonUp;
			actualDrawCanvas.MouseRightButtonDown += DrawControlCanvas_MouseRightButtonDown;
			actualDrawCanvas.MouseRightButtonUp += DrawControlCanvas_MouseRightButtonUp;
			actualDrawCanvas.LostMouseCapture += DrawControlCanvas_LostMouseCapture;
			actualDrawCanvas.MouseWheel += DrawPanelCanvas_MouseWheel;
			actualDrawCanvas.MouseMove += DrawPanelCanvas_MouseMove;
			// The window's key handlers serve every tab; detaching first keeps them attached once.
			this.PreviewKeyDown -= DrawPanelCanvas_KeyDown;
			this.PreviewKeyDown += DrawPanelCanvas_KeyDown;
			this.PreviewKeyUp -= DrawPanelCanvas_KeyUp;
			this.PreviewKeyUp += DrawPanelCanvas_KeyUp;
			#endregion

			//构造一个图层base
			KDSingleVisualDrawing wpfSingleVisualDrawImpl = new KDSingleVisualDrawing(actualDrawCanvas, topRulerCanvas, leftRulerCanvas, pageDrawCanvas);

			// Template and super-structure palettes take their format from
			// GetRalteTecDrawSettingDoc, with Normal style and NormalColor false. File palettes
			// prefer the last set format, then the configured one, then a new default, and use
			// NormalColor unless the colour mode is Black.
			string FormatValueJson = "";
			KDConfigValue config = new KDConfigValue();
			if (documentType == PaletteWrapperType.TemplatePalette || documentType == PaletteWrapperType.SupPalette)
			{
				GFormatValue formatValue = GetRalteTecDrawSettingDoc();
				FormatValueJson = formatValue.ToJson();
				config.CShowStyle = GCShowStyle.Normal;
				config.NormalColor = false;
			}
			else
			{
				GFormatValue paletteFormat = VarConfig.LastSettedFormatValue ?? otherUIConfig.formatValue ?? new GFormatValue();
				FormatValueJson = paletteFormat.ToJson();
				config.CShowStyle = (GCShowStyle)otherUIConfig.PaletteCShowStyle;
				config.NormalColor = otherUIConfig.ColorMode == Enums.PaletteColorMode.Black ? false : true;
			}


			string pid = "";
			// The palette is generated on the UI thread. pid stays empty until GeneratePalette
			// returns, and every later step depends on it.
			this.Dispatcher.Invoke(() =>
			{
				pid = KDPaletteUtil.GeneratePalette(wpfSingleVisualDrawImpl.PaletteVisualDrawingImpl, FormatValueJson, config, canvasWidth, canvasHeight);
			});

			// The page drawing receives the id before any callbacks are bound.
			wpfSingleVisualDrawImpl.PageDrawingImpl.SetPid(pid);

			//绑定回调绘图
			GActionsCallBackImpl actionsCallBackImpl = new GActionsCallBackImpl();
			#region 绑定回调
			//调色板工具回调
			actionsCallBackImpl.PaletteToolChanged += new PaletteToolChangedHandler(ActionsCallBack_PaletteToolChanged);
			//格式回调
			actionsCallBackImpl.FormatChanged += new FormatChangedHandler(ActionsCallBack_FormatChanged);
			//绘图标模型改变回调
			actionsCallBackImpl.ElementChanged += new ElementChangedHandler(ActionsCallBack_ElementChanged);
			//OLE粘贴回调
			actionsCallBackImpl.OLEChanged += new OLEChangedHandler(ActionsCallBack_OLEChanged);
			//记录撤销回调
			actionsCallBackImpl.BackStep += new BackStepCallBackHandler(ActionsCallBack_BackStep);
			//前进回调
			actionsCallBackImpl.ForwardStep += new ForwardStepCallBackHandler(ActionsCallBack_ForwardStep);
			//选择组件回调
			actionsCallBackImpl.SelectElementsChanged += new SelectElementsChangedHandler(ActionsCallBack_SelectElementsChanged);
			//缩放回调
			actionsCallBackImpl.ScaleChanged += new ScaleChangedHandler(ActionsCallBack_ScaleChanged);
			//功能按钮可用性回调
			actionsCallBackImpl.FunctionAvailableStatusChanged += new FunctionAvailableHandler(ActionsCallBack_FunctionAvailableStatusChanged);
			//鼠标所在选择组选择控制点回调
			actionsCallBackImpl.SelectRectPointHovered += new SelectRectPointHoverHandler(ActionsCallBack_SelectRectPointHovered);
			//清理数据回调
			actionsCallBackImpl.CleanedUp += new CleanUpEventHandler(ActionsCallBack_CleanedUp);
			//超级结构获取回调
			actionsCallBackImpl.SUPContentParse += new SUPContentParseEventHandler(ActionsCallBack_SUPContentParse);
			//超级结构解析回调
			actionsCallBackImpl.SUPFormulaParse += new SUPFormulaParseEventHandler(ActionsCallBack_SUPFormulaParse);
			//超级结构KDX解析
			actionsCallBackImpl.SUPKDXContentParse += new SUPKDXContentParseEventHandler(ActionsCallBack_SUPKDXContentParse);
			//开始进行富文本内容输入
			actionsCallBackImpl.RichTextInputStart += new RichTextInputStartHandler(ActionsCallBack_RichTextInputStart);
			//进行富文本内容输入完成
			actionsCallBackImpl.RichTextInputEnd += new RichTextInputEndHandle(ActionsCallBack_RichTextInputEnd);
			//结构转名字回调方法
			actionsCallBackImpl.Struct2NameEventHandler += new Struct2NameEventHandler(ActionsCallBack_Struct2Name);
			//配置改变回调方法
			actionsCallBackImpl.ConfigChangedHandler += new ConfigChangedEventHandler(ActionsCallBack_ConfigChanged);
			//将矢量图转换为Png图片时的路径计算方法(使用cs来写)
			actionsCallBackImpl.GetPngPathForSVGPathHandler += new GetPngPathForSVGPath(ActionsCallBack_GetPngPathForSVGPath);
			//手性判断值回调
			actionsCallBackImpl.FindChirlityHandler += new FindChirlityEventHandler(ActionsCallBack_FindChirlity);
			//手性判断值回调
			actionsCallBackImpl.FindChirlityAsyncHandler += new FindChirlityAsyncEventHandler(ActionsCallBack_FindChirlityAsync);
			//判断当前绘图范围是否变化回调
			actionsCallBackImpl.OnBoundsChangedHandler += new OnBoundsChangedEventHandler(ActionsCallBack_OnBoundsChanged);
			//线程开始回调(进行线程数据处理)
			actionsCallBackImpl.KDThreadStartHandler += new KDThreadStartEventHandler(ActionsCallBack_KDThreadStart);
			//线程结束回调(进行线程数据处理)
			actionsCallBackImpl.KDThreadCancelHandler += new KDThreadCancelEventHandler(ActionsCallBack_KDThreadCancel);
			//超级结构搜索时如果rowid为空，需要依靠结构的字符串查询，外部实现
			actionsCallBackImpl.GetSupContentJsonByRowIdHandler += new GetSupContentJsonByRowId(ActionsCallBack_GetSupContentJsonByRowId);
			//是否需要绘制遮罩
			actionsCallBackImpl.NeedDrawMaskEventHandler += new KDNeedDrawMaskEventHandler(ActionsCallBack_NeedDrawMaskEventHandler);
			//绘制遮罩闭包图形文件
			actionsCallBackImpl.MaskFileEventHandler += new KDMaskFileEventHandler(ActionsCallBack_MaskFileEventHandler);
			#endregion
			// Binds all the handlers above to this palette id only.
			KDPaletteUtil.SetActionBack(actionsCallBackImpl, pid);

			// FileName, Title and DocmentTitle all start from the generated tab title.
			PaletteWrapper paletteWrapper = new PaletteWrapper()
			{
				HorizontalAlignment = HorizontalAlignment.Stretch,
				VerticalAlignment = VerticalAlignment.Stretch,
				Margin = new Thickness(0),
				ActualDrawCanvas = actualDrawCanvas,
				TopRulerCanvas = topRulerCanvas,
				LeftRulerCanvas = leftRulerCanvas,
				CornerCoverCanvas = cornerCoverCanvas,
				PageDrawCanvas = pageDrawCanvas,
				AuxiliaryLinesDrawingImpl = wpfSingleVisualDrawImpl.AuxiliaryLinesDrawingImpl,
				WpfCanvasPaletteDrawImpl = wpfSingleVisualDrawImpl.PaletteVisualDrawingImpl,
				PageDrawingImpl = wpfSingleVisualDrawImpl.PageDrawingImpl,
				FileName = myLayoutDocument.Title,
				Title = myLayoutDocument.Title,
				DocmentTitle = myLayoutDocument.Title,
				PaletteType = documentType,
				PaletteId = pid,
			};
			// Each tab owns its own rich-text editor, hidden until text input starts. The handlers
			// attached here route its config, key and wheel events back to the window.
			PaletteEditerContent richTextMenu = new PaletteEditerContent();
			richTextMenu.TextMenu.ConfigDataUPdataHandler += ConfigDataUPdataHandler;
			richTextMenu.Visibility = Visibility.Collapsed;
			richTextMenu.TextRichEditer.KeyDown += RichEditerKeyDown;
			richTextMenu.TextRichEditer.MouseWheel += TextRichEditer_MouseWheel;
			paletteWrapper.RichEditerContent = richTextMenu;
			paletteWrapper.Background = new SolidColorBrush(Color.FromRgb(230, 230, 230));
			// In WPF panels, later children render above earlier ones. The page canvas is at the
			// bottom, then the drawing canvas, the editor and its menu, then the rulers, and the
			// scroll bars on top.
			paletteWrapper.Children.Add(pageDrawCanvas);
			paletteWrapper.Children.Add(actualDrawCanvas);
			paletteWrapper.Children.Add(richTextMenu);
			paletteWrapper.Children.Add(richTextMenu.TextMenu);
			paletteWrapper.Children.Add(cornerCoverCanvas);
			paletteWrapper.Children.Add(topRulerCanvas);
			paletteWrapper.Children.Add(leftRulerCanvas);


			// The bottom bar keeps a 17-pixel right margin, so it ends where the 17-wide vertical
			// bar begins.
			ScrollBar rightScrollBar = new ScrollBar()
			{
				HorizontalAlignment = HorizontalAlignment.Right,
				Orientation = Orientation.Vertical,
				Width = 17,
				Margin = new Thickness(0, 0, 0, 0),
				SnapsToDevicePixels = true,
				ClipToBounds = true,
			};
			paletteWrapper.Children.Add(rightScrollBar);
			ScrollBar bottomScrollBar = new ScrollBar()
			{
				VerticalAlignment = VerticalAlignment.Bottom,
				Orientation = Orientation.Horizontal,
				Height = 17,
				Margin = new Thickness(0, 0, 17, 0),
				SnapsToDevicePixels = true,
				ClipToBounds = true,
			};
			paletteWrapper.Children.Add(bottomScrollBar);
			// The page drawing gets both bars, while their Scroll events are handled by the
			// window.
			wpfSingleVisualDrawImpl.PageDrawingImpl.RightScrollBar = rightScrollBar;
			wpfSingleVisualDrawImpl.PageDrawingImpl.BottomScrollBar = bottomScrollBar;

			rightScrollBar.Scroll += RightScrollBar_Scroll;
			bottomScrollBar.Scroll += BottomScrollBar_Scroll;
			//绘图区
			paletteWrapper.Palette = RalteTecPalette.Instance;
			// The page drawing is sized with the same width and height that were given to
			// GeneratePalette.
			wpfSingleVisualDrawImpl.PageDrawingImpl.SetCanvasSize(canvasWidth, canvasHeight);

			// From here on, the wrapper is reachable by every helper that looks up allDrawPalettes
			// by palette id.
			allDrawPalettes.Add(pid, paletteWrapper);

			myLayoutDocument.Content = paletteWrapper;
			myLayoutDocument.PaletteWrapper = paletteWrapper;
			// The selection, closing and closed handlers make this document take part in tab
			// switching and CloseAllTab.
			myLayoutDocument.IsSelectedChanged += KDLayoutDocument_IsSelectedChanged;
			myLayoutDocument.Closed += KDLayoutDocument_Closed;
			myLayoutDocument.Closing += KDLayoutDocument_Closing;
			return (myLayoutDocument, pid);
		}
		/// <summary>
		/// 新建窗口时记录当前日志的方法
		/// </summary>
		/// <param name="tabTimeRecorder"></param>
		/// <param name="message"></param>
		private static void RecordTimer(Stopwatch tabTimeRecorder, string message)
		{
		}
		#endregion

		/// <summary>
		/// 把结构书写版窗口放置到位于最前面
		/// </summary>
		public void FocusWindow()
		{
			// Returns at once. A background thread waits 300 ms and then focuses the window
			// through the UI dispatcher.
			new KDThread(() =>
			{
				Thread.Sleep(300);
				this.Dispatcher.Invoke(() =>
				{
					this.Focus();
				});

			}, "MainWindow.Tab.FocusWindow", true).Start();
		}
		/// <summary>
		/// 关闭所有TAB
		/// </summary>
		/// <returns>是否关闭所有的页面</returns>
		public bool CloseAllTab(System.ComponentModel.CancelEventArgs e)
		{
			// Closes the selected tab again and again until the panel is empty or TabCloseCanceled
			// turns true during a close. The editor is hidden before each close.
			TabCloseCanceled = false;
			while (!TabCloseCanceled)
			{
				if (paletteDocumentTabPanel.Children.Count == 0)
				{
					break;
				}
				LayoutContent Tab = GetSelectedTab();
				HideRichText(false);
				if (Tab == null)
				{
					continue;
				}

				Tab.Close();
			}

			// e.Cancel is cleared only when no close was canceled or when no palettes remain.
			// Otherwise it keeps the value the caller gave it.
			if (allDrawPalettes.Count > 0)
			{
				if (!TabCloseCanceled)
				{
					e.Cancel = false;
				}
			}
			else
			{
				e.Cancel = false;
			}

			//全部关闭成功时关闭工具窗口
			if (!TabCloseCanceled)
			{
				CloseToolsWindow();
			}
			// True means every tab closed and the tool windows were closed too.
			return !TabCloseCanceled;
		}
		/// <summary>
		/// 判断当前页面是否已保存
		/// </summary>
		/// <param name="document"></param>
		/// <returns></returns>
		private bool IsTabChanged(KDLayoutDocument document)
		{
			// A '*' in EditStar marks unsaved changes. A null document or a null EditStar counts
			// as unchanged.
			if (document == null || document.EditStar == null)
			{
				return false;
			}
			return document.EditStar.Contains("*");
		}
		/// <summary>
		/// 标签页打开事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void KDLayoutDocument_IsSelectedChanged(object sender, EventArgs e)
		{
			// Measures how long the handler takes; the elapsed time is passed to RecordTimer at
			// the end.
			Stopwatch st = new Stopwatch();
			st.Start();
			KDLayoutDocument document = sender as KDLayoutDocument;
			if (document == null)
			{
				return;
			}
			//只有是选中的标签加载内容区域
			if (document.IsSelected && document.Content != null)
			{
				// Work runs only when the document was selected and holds a palette; a tab being
				// deselected does nothing.
				if (document.Content is PaletteWrapper)
				{
					float canvasWidth = GetCanvasWidth();
					float canvasHeight = GetCanvasHeight();
					// Redraws for RalteTecPalette.Instance.Pid before StickPalette runs, so this
					// may still be the previously active palette. It is redrawn again below, after
					// the switch.
					allDrawPalettes[RalteTecPalette.Instance.Pid].AuxiliaryLinesDrawingImpl.SetCanvasSize(canvasWidth, canvasHeight);
					allDrawPalettes[RalteTecPalette.Instance.Pid].AuxiliaryLinesDrawingImpl.DrawPaletteAuxiliaryLines();
					allDrawPalettes[RalteTecPalette.Instance.Pid].PageDrawingImpl.SetCanvasSize(canvasWidth, canvasHeight);
					allDrawPalettes[RalteTecPalette.Instance.Pid].PageDrawingImpl.DrawGridlines();
					//初始化所有Checked状态的按钮
					UnCheckAllCanCheckedButton();

					//执行Tab相关的数据处理
					PaletteWrapper paletteWrapper = GetPaletteByDocument(document);
					if (paletteWrapper != null)
					{
						// isFileOpened is consumed once: right after a file open it is reset
						// without marking the tab. On every other switch, IsTabChanging is set so
						// that saving updates the tab's state.
						if (isFileOpened == false)
						{
							//判断标签是否有变化，如果有变化保存时需要更改状态
							allDrawPalettes[paletteWrapper.PaletteId].IsTabChanging = true;
						}
						else
						{
							isFileOpened = false;
						}

						//让绘图工具使用该palette
						KDPaletteUtil.StickPalette(paletteWrapper.PaletteId);
						//设置缩放比例显示
						cmbScale.Text = (HelpTool.GetScalePercentValue(KDPaletteUtil.GetPaletteScale(paletteWrapper.PaletteId))) + "%";
						float canvasW = GetCanvasWidth();
						float canvasH = GetCanvasHeight();
						// The palette's real bounds are reset to the current canvas size, measured
						// again at this point after the palette switch.
						KDPaletteUtil.SetCanvasRealBounds(new KDRectangle(0, 0, canvasW, canvasH), paletteWrapper.PaletteId);

						//设置变化后立即重新绘制一次
						if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid))
						{
							allDrawPalettes[RalteTecPalette.Instance.Pid].AuxiliaryLinesDrawingImpl.SetCanvasSize(canvasW, canvasH);
							allDrawPalettes[RalteTecPalette.Instance.Pid].AuxiliaryLinesDrawingImpl.DrawPaletteAuxiliaryLines();
							allDrawPalettes[RalteTecPalette.Instance.Pid].PageDrawingImpl.SetCanvasSize(canvasW, canvasH);
							allDrawPalettes[RalteTecPalette.Instance.Pid].PageDrawingImpl.DrawGridlines();
						}
					}
					//显示隐藏的属性窗口
					ShowOrReloadChemAttrData();
					btnDragTool.IsChecked = true;
					//当Tab切换时设置模板编辑器仅在模板页面显示
					templateTool.IsEnabled = CheckButtonEnableWithPaletteType(templateTool, true);
					// The template, super-structure and R tools are enabled according to the
					// palette type. The R tool is also hidden when disabled rather than just
					// greyed out.
					btnSup.IsEnabled = CheckButtonEnableWithPaletteType(btnSup, true);
					btnRTool.IsEnabled = CheckButtonEnableWithPaletteType(btnRTool, true);
					if (btnRTool.IsEnabled)
					{
						btnRTool.Visibility = Visibility.Visible;
					}
					else
					{
						btnRTool.Visibility = Visibility.Collapsed;
					}

					ChoseElement(btnDragTool, "0");
					SetButtonStatusByElementExists(!IsExistsElementsOnPalette);
					// The structure image window stays visible only for the palette it belongs to
					// and is hidden for all others.
					if (StructImageWindow != null)
					{
						if (StructImageWindow.IsRelatePalette(paletteWrapper.PaletteId))
						{
							if (StructImageWindow.Visibility == Visibility.Hidden)
							{ StructImageWindow.Show(); }
						}
						else
						{
							StructImageWindow.Hide();
						}
					}

					// With no tabs left, the attribute, colour and align windows are hidden and
					// the structure image window is closed.
					if (paletteDocumentTabPanel.Children == null || paletteDocumentTabPanel.Children.Count == 0)
					{
						chemAttrWindow.HideWindow();
						colorTWindow.HideWindow();
						alignTWindow.HideWindow();
						if (StructImageWindow != null)
						{
							StructImageWindow.CloseWindow(true);
						}
					}

					// Template palettes collapse an open template panel, and other palette types
					// hide the template panel. Super-structure palettes show their panel and hide
					// it otherwise. File palettes show the file manager only when configured to.
					if (paletteWrapper.PaletteType == PaletteWrapperType.TemplatePalette)
					{
						//是否需要收起模板页面
						if (TemplateScroller.Visibility != Visibility.Collapsed)
						{
							ShowTemplateEditPanel(false);
						}
					}
					else
					{
						HideTemplateEditPanel(true);
					}
					if (paletteWrapper.PaletteType == PaletteWrapperType.SupPalette)
					{
						ShowSupEditPanel();
					}
					else
					{
						HideSupEditPanel(false);
					}
					if (paletteWrapper.PaletteType == PaletteWrapperType.FilePalette)
					{
						if (otherUIConfig.FileManageViewStatus)
						{
							ShowFileManagePanel();
						}
					}
				}
			}
			// Stops the timer before the elapsed time is passed to RecordTimer.
			st.Stop();

			RecordTimer(st, "Tab选择！");
		}
		#endregion

		#endregion
		#endregion

	}
}
