/*
 * Handlers named as palette callbacks, which connect the current drawing palette to the main
 * window's toolbar, cursor, attribute window and native data library. The palette is always looked
 * up in allDrawPalettes by RalteTecPalette.Instance.Pid, and nothing happens to it when that key
 * is missing. Most handlers that touch controls run their work through Dispatcher.Invoke. The
 * parse, cleanup and chirality handlers call KDDataLibUtil, decode the returned pointer as a
 * Unicode string and deserialize it into KDDataJsonModel. They return KDJson or Content only when
 * Code is 0, and an empty string otherwise. Chirality and structure-to-name requests that arrive
 * while a batch is busy are queued in dictionaries keyed by Kid and drained after the batch.
 */
using CefSharp;
using GalaSoft.MvvmLight.Messaging;
using RalteTec.WpfForm.CoreDataLibImpl;
using RalteTec.WpfForm.Enums;
using RalteTec.WpfForm.HelpToolClass;
using RalteTec.WpfForm.KDData;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.Windows;
using RalteTec.WpfForm.WPFCanvasCore;
using TalleFen;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, ILifeSpanHandler
    {
        /// <summary>
        /// Maps the hovered handle of the selection rectangle to a cursor on the current palette.
        /// Edge midpoints get vertical or horizontal arrows. Corners on the same diagonal share a
        /// cursor: top-left and bottom-right get NWSE, and top-right and bottom-left get NESW.
        /// </summary>
        private void ActionsCallBack_SelectRectPointHovered(Enums.SelectRectHoverPointType pointType)
        {
            // If no wrapper exists for the current Pid, the cursor is left as it was. Enum values
            // not listed in the switch also leave it unchanged.
            if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid))
            {
                switch (pointType)
                {
                    // None, Rotate and the centre handle all fall back to the plain arrow rather
                    // than a resize cursor.
                    case Enums.SelectRectHoverPointType.None:
                        allDrawPalettes[RalteTecPalette.Instance.Pid].Cursor = Cursors.Arrow;
                        break;
                    case Enums.SelectRectHoverPointType.Rotate:
                        allDrawPalettes[RalteTecPalette.Instance.Pid].Cursor = Cursors.Arrow;
                        break;
                    case Enums.SelectRectHoverPointType.RectCenter:
                        allDrawPalettes[RalteTecPalette.Instance.Pid].Cursor = Cursors.Arrow;
                        break;
                    case Enums.SelectRectHoverPointType.RectTopCenter:
                    case Enums.SelectRectHoverPointType.RectBottomCenter:
                        allDrawPalettes[RalteTecPalette.Instance.Pid].Cursor = Cursors.SizeNS;
                        break;
                    case Enums.SelectRectHoverPointType.RectLeftMiddle:
                    case Enums.SelectRectHoverPointType.RectRightMiddle:
                        allDrawPalettes[RalteTecPalette.Instance.Pid].Cursor = Cursors.SizeWE;
                        break;
                    case Enums.SelectRectHoverPointType.RectLeftTop:
                    case Enums.SelectRectHoverPointType.RectRightBottom:
                        allDrawPalettes[RalteTecPalette.Instance.Pid].Cursor = Cursors.SizeNWSE;
                        break;
                    case Enums.SelectRectHoverPointType.RectRightTop:
                    case Enums.SelectRectHoverPointType.RectLeftBottom:
                        allDrawPalettes[RalteTecPalette.Instance.Pid].Cursor = Cursors.SizeNESW;
                        break;
                }
            }
        }

        /// <summary>
        /// Records on the wrapper whether anything is selected, then refreshes the dependent UI.
        /// All of it is marshalled to the UI thread because it touches controls.
        /// </summary>
        private void ActionsCallBack_SelectElementsChanged(bool isHasSelectedElement)
        {
            this.Dispatcher.Invoke(() =>
            {
                if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid))
                {
                    allDrawPalettes[RalteTecPalette.Instance.Pid].HasSelectedElement = isHasSelectedElement;
                }
                // This runs only when there is a selection and the ISJS flag is set. The third
                // argument is true here, while ActionsCallBack_ElementChanged passes false; that
                // is the only difference between the two calls.
                if (isHasSelectedElement && Config.VarConfig.ISJS)
                {
                    PauseUpdateSelectPicAndSmiles(0, false, true);
                }
                // The attribute window is regenerated only while it is loaded, so a closed window
                // is not rebuilt on every selection change.
                if (chemAttrWindow.IsLoad)
                {
                    chemAttrWindow.GenChemAttr();
                }
                // The colour button is enabled exactly when the selection is non-empty, and
                // disabled again when it is cleared.
                btnColor.IsEnabled = isHasSelectedElement;
            });
        }

        /// <summary>
        /// Forwards the availability flag for the forward step to the toolbar setter on the UI
        /// thread.
        /// </summary>
        private void ActionsCallBack_ForwardStep(bool available)
        {
            this.Dispatcher.Invoke(() =>
            {
                SetForwardStepFunctionStatus(available);
            });
        }

        /// <summary>
        /// Same as the forward-step handler, but for the back step.
        /// </summary>
        private void ActionsCallBack_BackStep(bool available)
        {
            this.Dispatcher.Invoke(() =>
            {
                SetBackStepFunctionStatus(available);
            });
        }

        /// <summary>
        /// isEmpty is inverted for clear and select-all, so both are enabled only when elements
        /// exist. SetButtonStatusByElementExists receives isEmpty unchanged.
        /// </summary>
        private void ActionsCallBack_ElementChanged(bool isEmpty)
        {
            this.Dispatcher.Invoke(() =>
            {
                SetClearFunctionStatus(!isEmpty);
                SetSelectAllFunctionStatus(!isEmpty);
                SetButtonStatusByElementExists(isEmpty);
                PauseUpdateSelectPicAndSmiles(0, false, false);
                // After every element change, the wrapper is marked selectable for the rectangle
                // tool and CleanedUp is set back to false. Only then is the related data
                // recalculated from that wrapper.
                if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid))
                {
                    allDrawPalettes[RalteTecPalette.Instance.Pid].ElementCanBeSelectedWhenCheckRectTool = true;
                    allDrawPalettes[RalteTecPalette.Instance.Pid].CleanedUp = false;
                    ChangeRelatedDataWhenPaletteElementChange(allDrawPalettes[RalteTecPalette.Instance.Pid]);
                }
                // This runs only while the attribute window is loaded, as in the selection
                // handler.
                if (chemAttrWindow.IsLoad)
                {
                    chemAttrWindow.GenChemAttr();
                }
            });
        }

        /// <summary>
        /// isEmpty is not read. Every OLE change is forwarded to ChangedOleElementChange, and
        /// template palettes additionally trigger an automatic save.
        /// </summary>
        private void ActionsCallBack_OLEChanged(bool isEmpty)
        {
            this.Dispatcher.Invoke(() =>
            {
                if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid))
                {
                    ChangedOleElementChange(allDrawPalettes[RalteTecPalette.Instance.Pid]);
                    var palette = allDrawPalettes[RalteTecPalette.Instance.Pid];
                    if (palette.PaletteType == PaletteWrapperType.TemplatePalette)
                    {
                        TemplateAutoSave();
                    }
                }
            });
        }

        /// <summary>
        /// Stores the tool name and parameter in currentToolName and currentToolParam before
        /// syncing the toolbar, so other code can read the active tool. Any open rich-text editor
        /// is hidden on every tool switch.
        /// </summary>
        private void ActionsCallBack_PaletteToolChanged(string toolName, string param)
        {
            this.Dispatcher.Invoke(() =>
            {
                currentToolName = toolName;
                currentToolParam = param;
                ChangeToolStatus(toolName);
                HideRichText(true);
            });
        }


        private void ActionsCallBack_FormatChanged(string format)
        {
        }


        /// <summary>
        /// Opens the rich-text editor at the palette-supplied x and y with the given HTML. isNode
        /// is passed through unchanged, and only the ShowRichText call is dispatched.
        /// </summary>
        private void ActionsCallBack_RichTextInputStart(bool isNode, string faceHtml, float x, float y)
        {
            Point pointTemp = new Point(x, y);

            Console.WriteLine(pointTemp.ToString());
            this.Dispatcher.Invoke(() =>
            {
                ShowRichText(x, y, faceHtml, isNode);
            });
        }

        /// <summary>
        /// Not marshalled. It passes hide straight through and returns whatever text
        /// RichTextEndInput produces.
        /// </summary>
        private string ActionsCallBack_RichTextInputEnd(bool hide)
        {
            return RichTextEndInput(hide);
        }

        /// <summary>
        /// Runs the native cleanup with the given bond length and angle in radians. The result
        /// comes back as KDJson when Code is 0 and as an empty string otherwise.
        /// </summary>
        private string ActionsCallBack_CleanedUp(string json, float bondLength, float radian)
        {
            string jsonStr = string.Empty;
            IntPtr resultPtr = KDDataLibUtil.CleanUp(json, bondLength, radian);
            string cleanUpResult = StringConvertTool.IntPtrToStringUniString(resultPtr);
            KDDataJsonModel model = JsonConvert.DeserializeObject<KDDataJsonModel>(cleanUpResult);
            if (model.Code == 0)
                jsonStr = model.KDJson;
            return jsonStr;
        }

        private string ActionsCallBack_SUPContentParse(string protocolContent)
        {
            string jsonStr = string.Empty;
            // The string must be decoded before the next line frees the pointer with
            // Marshal.FreeHGlobal. After that the pointer must not be read again.
            var ptr = KDDataLibUtil.ConvertFileContent2Json(protocolContent, 2, true, true, true, true, true);
            var jsonRes = StringConvertTool.IntPtrToStringUniString(ptr);
            Marshal.FreeHGlobal(ptr);
            KDDataJsonModel model = JsonConvert.DeserializeObject<KDDataJsonModel>(jsonRes);
            if (model.Code == 0)
                jsonStr = model.KDJson;
            return jsonStr;
        }

        /// <summary>
        /// Unlike the other parse handlers, this one returns Content rather than KDJson. No pointer
        /// handling is needed, because ChemFormulaParse is used directly as the JSON text.
        /// </summary>
        private string ActionsCallBack_SUPFormulaParse(string formula)
        {
            KDDataJsonModel model = JsonConvert.DeserializeObject<KDDataJsonModel>(FileCommonTool.ChemFormulaParse(formula));
            if (model.Code == 0)
                return model.Content;
            return "";
        }

        /// <summary>
        /// Takes a file path rather than file contents. It follows the same decode, free and
        /// deserialize order as the content parser.
        /// </summary>
        private string ActionsCallBack_SUPKDXContentParse(string filePath)
        {
            string jsonStr = string.Empty;
            var ptr = KDDataLibUtil.ConvertKDXFile2Json(filePath, true, true, true, true, true);
            var jsonRes = StringConvertTool.IntPtrToStringUniString(ptr);
            Marshal.FreeHGlobal(ptr);
            KDDataJsonModel model = JsonConvert.DeserializeObject<KDDataJsonModel>(jsonRes);
            if (model.Code == 0)
                jsonStr = model.KDJson;
            return jsonStr;
        }

        /// <summary>
        /// Handles structure-to-name lookups. While isRequesting is true, each entry is stored in
        /// struct2NameCache under its Kid, and a later entry with the same Kid replaces the earlier
        /// one.
        /// </summary>
        private void ActionsCallBack_Struct2Name(string iuPacNameJsonString)
        {
            if (isRequesting)
            {
                StructuralFormulaJsonModel[] list = JsonConvert.DeserializeObject<StructuralFormulaJsonModel[]>(iuPacNameJsonString);
                // A JSON "null" payload deserializes to null and is ignored.
                if (list != null)
                {
                    for (int i = 0; i < list.Length; i++)
                    {
                        struct2NameCache[list[i].Kid] = list[i].Json;
                    }
                }
            }
            else
            {
                // When no request is in flight, the raw JSON string is handed to
                // requestStruct2Name as is.
                isRequesting = false;
                requestStruct2Name(iuPacNameJsonString);
            }
        }

        /// <summary>
        /// Maps the boolean NormalColor to a colour mode: true selects Color and false selects
        /// Black. The C display style is passed through unchanged.
        /// </summary>
        private void ActionsCallBack_ConfigChanged(KDConfigValue config)
        {
            this.Dispatcher.Invoke(() =>
            {
                if (config.NormalColor)
                {
                    SetColorModeItem(Enums.PaletteColorMode.Color);
                }
                else
                {
                    SetColorModeItem(Enums.PaletteColorMode.Black);
                }
                SetCStyleModeItem(config.CShowStyle);
            });
        }

        /// <summary>
        /// Delegates to FileCommonTool.GetPngFileForSVGFile and returns its PNG path for the given
        /// size.
        /// </summary>
        private string ActionsCallBack_GetPngPathForSVGPath(string svgPath, float width, float height)
        {
            return FileCommonTool.GetPngFileForSVGFile(svgPath, width, height);
        }

        /// <summary>
        /// Synchronous chirality lookup for one structure. It returns Content when Code is 0 and an
        /// empty string otherwise, freeing the native pointer after decoding.
        /// </summary>
        private string ActionsCallBack_FindChirlity(string kdjson)
        {
            string jsonStr = string.Empty;
            IntPtr resultPtr = KDDataLibUtil.GetChirlityFromKDJson(kdjson);
            string cleanUpResult = StringConvertTool.IntPtrToStringUniString(resultPtr);
            Marshal.FreeHGlobal(resultPtr);
            KDDataJsonModel model = JsonConvert.DeserializeObject<KDDataJsonModel>(cleanUpResult);
            if (model.Code == 0)
                jsonStr = model.Content;
            return jsonStr;
        }

        /// <summary>
        /// Entry point for batched chirality lookups. A null list is ignored. While a batch is
        /// running, the models are queued in FindChirlityCache by Kid and the method returns;
        /// otherwise the flag is set and a new batch starts.
        /// </summary>
        private void ActionsCallBack_FindChirlityAsync(string json)
        {
            ChirlityModel[] list = JsonConvert.DeserializeObject<ChirlityModel[]>(json);
            if (list != null)
            {
                if (isFindChirlitying)
                {
                    for (int i = 0; i < list.Length; i++)
                    {
                        FindChirlityCache[list[i].Kid] = list[i].StructJson;
                    }
                    return;
                }
                isFindChirlitying = true;
                FindChirlityAsync(list);
            }
        }

        /// <summary>
        /// Drains queued chirality requests. The cache is copied into a new array and cleared
        /// before the batch starts, so entries arriving during the run collect for the next round.
        /// For example, if Kids 3 and 7 were queued while a batch ran, one new batch of two models
        /// starts when it finishes.
        /// </summary>
        private void CheckChirlityCache()
        {
            if (FindChirlityCache.Count > 0)
            {
                List<ChirlityModel> list1 = new List<ChirlityModel>();
                foreach (var item in FindChirlityCache)
                {
                    ChirlityModel model = new ChirlityModel();
                    model.Kid = item.Key;
                    model.StructJson = item.Value;
                    list1.Add(model);
                }
                FindChirlityCache.Clear();
                isFindChirlitying = true;
                FindChirlityAsync(list1.ToArray());
            }
        }

        /// <summary>
        /// async void. The native call for every model runs inside Task.Run, off the calling
        /// thread. Each model's ChirlityJson is set to Content, or to an empty string on a nonzero
        /// Code, and the whole list is serialized once.
        /// </summary>
        private async void FindChirlityAsync(ChirlityModel[] models)
        {
            string json = await Task.Run(() =>
            {
                List<ChirlityModel> list = new List<ChirlityModel>();
                foreach (var item in models)
                {
                    string jsonStr = string.Empty;
                    IntPtr resultPtr = KDDataLibUtil.GetChirlityFromKDJson(item.StructJson);
                    string cleanUpResult = StringConvertTool.IntPtrToStringUniString(resultPtr);
                    Marshal.FreeHGlobal(resultPtr);
                    KDDataJsonModel model = JsonConvert.DeserializeObject<KDDataJsonModel>(cleanUpResult);
                    if (model.Code == 0)
                        jsonStr = model.Content;
                    item.ChirlityJson = jsonStr;
                    list.Add(item);
                }
                return JsonConvert.SerializeObject(list);
            });
            // The flag is cleared before the callback and the cache check. CheckChirlityCache then
            // sets it again if anything was queued meanwhile, which keeps batches strictly one
            // after another.
            isFindChirlitying = false;
            KDPaletteUtil.FindChirlityCallback(json, "");
            CheckChirlityCache();
        }

        /// <summary>
        /// Converts the palette's edge coordinates into a WPF Rect by subtracting edges. Left 10,
        /// Top 20, Right 110 and Bottom 70 give Rect(10, 20, 100, 50). Empty bounds become
        /// Rect.Empty.
        /// </summary>
        private void ActionsCallBack_OnBoundsChanged(KDRectangle bounds)
        {
            if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid))
            {
                Rect renderBounds = Rect.Empty;
                if (!bounds.Empty())
                {
                    renderBounds = new Rect(bounds.Left, bounds.Top, (bounds.Right - bounds.Left), (bounds.Bottom - bounds.Top));
                }

                allDrawPalettes[RalteTecPalette.Instance.Pid].PageDrawingImpl.SetBounds(renderBounds);
            }
        }

        /// <summary>
        /// Passes the thread model straight to the GKDThread singleton.
        /// </summary>
        private void ActionsCallBack_KDThreadStart(KDThreadModel model)
        {
            GKDThread.Instance.KDThreadRun(model);
        }

        /// <summary>
        /// Passes the cancel request straight to the GKDThread singleton.
        /// </summary>
        private void ActionsCallBack_KDThreadCancel(KDThreadModel model)
        {
            GKDThread.Instance.KDThreadCancel(model);
        }

        /// <summary>
        /// Creates a new KDCSUPGroupTableDB on every call and looks up the row by rowid. The stored
        /// kdxFileBytes are converted through Base64ToKDJson, and an empty string is returned when
        /// no row exists.
        /// </summary>
        private string ActionsCallBack_GetSupContentJsonByRowId(int id)
        {
            KDCSUPGroupTableDB db = new KDCSUPGroupTableDB();
            var model = db.FindByRowid(id);
            if (model != null)
            {
                return Base64ToKDJson(model.kdxFileBytes);
            }
            return "";
        }

        private void requestStruct2Name(string iuPacNameJsonString)
        {
        }

        /// <summary>
        /// Drains struct2NameCache into a single request. isRequesting is set first, each Kid/Json
        /// pair becomes a model, and the list is serialized once. The cache is cleared only after
        /// requestStruct2Name returns.
        /// </summary>
        private void next()
        {
            if (struct2NameCache.Count > 0)
            {
                isRequesting = true;
                List<StructuralFormulaJsonModel> nList = new List<StructuralFormulaJsonModel>();
                foreach (var item in struct2NameCache)
                {
                    StructuralFormulaJsonModel model = new StructuralFormulaJsonModel();
                    model.Kid = item.Key;
                    model.Json = item.Value;
                    nList.Add(model);
                }
                string jsonStr = JsonConvert.SerializeObject(nList);
                requestStruct2Name(jsonStr);
                struct2NameCache.Clear();
            }
        }

        /// <summary>
        /// Reports whether a watermark must be drawn, as decided by PermissionManager.
        /// </summary>
        private bool ActionsCallBack_NeedDrawMaskEventHandler()
        {
            return PermissionManager.NeedDrawWaterMark();
        }

        /// <summary>
        /// Returns the configured image mask file path.
        /// </summary>
        private string ActionsCallBack_MaskFileEventHandler()
        {
            return RalteTec.Config.PathConfig.ImgMaskFile;
        }
        #region private property

        /// <summary>
        /// 可以复制
        /// </summary>
        private bool IsCopyAvailable { get; set; }
        /// <summary>
        /// 可以特殊复制
        /// </summary>
        private bool IsCopySpecialAvailable { get; set; }
        /// <summary>
        /// 可以剪切
        /// </summary>
        private bool IsCutAvailable { get; set; }
        /// <summary>
        /// 可以粘贴
        /// </summary>
        private bool IsPasteAvailable { get; set; }
        /// <summary>
        /// 可以选择橡皮擦
        /// </summary>
        private bool IsEraserAvailable { get; set; }
        /// <summary>
        /// 可以后退
        /// </summary>
        private bool IsBackStepAvailable { get; set; }
        /// <summary>
        /// 可以前进
        /// </summary>
        private bool IsForwardStepAvailable { get; set; }
        /// <summary>
        /// 可以保存图片
        /// </summary>
        private bool IsSaveAvailable { get; set; }
        /// <summary>
        /// 可以整理格式
        /// </summary>
        private bool IsFormatAvailable { get; set; }
        /// <summary>
        /// 可以开启吸附
        /// </summary>
        private bool IsAlignAvailable { get; set; }
        /// <summary>
        /// 可以设置键自动连接键
        /// </summary>
        private bool IsStickAvailable { get; set; }
        /// <summary>
        /// 可以擦除全部
        /// </summary>
        private bool IsClearAvailable { get; set; }
        /// <summary>
        /// 可以选择全部
        /// </summary>
        private bool IsSelectAllAvailable { get; set; }

        #endregion

        /// <summary>
        /// 原子工具栏，被选中的只能是一个
        /// </summary>
        /// <param name="clickButton"></param>
        private void ChoseAElement(object clickButton)
        {
            // Only GElementButton and KDTempToolMenuSub are checked here. For any other type this
            // step is skipped, but the eraser reset and the current-button update below still run.
            if (clickButton is GElementButton)
            {
                (clickButton as GElementButton).IsChecked = true;
            }
            else if (clickButton is KDTempToolMenuSub)
            {
                (clickButton as KDTempToolMenuSub).IsChecked = true;
            }
            // Unchecks the eraser and the selected atom first, so that SetCurrentSelectedButton
            // records only the new button.
            btnErase.IsChecked = false;
            UnCheckSelectedAtom();
            SetCurrentSelectedButton(clickButton);
        }
        /// <summary>
        /// 内部编辑器工具栏状态改变
        /// </summary>
        /// <param name="toolName"></param>
        private void ChangeToolStatus(string toolName)
        {
            // The cursor is reset to the arrow first, so only the drag tool ends up with the hand
            // cursor.
            if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid))
            {
                allDrawPalettes[RalteTecPalette.Instance.Pid].Cursor = Cursors.Arrow;
            }
            // Tool names are matched exactly and case-sensitively. An unknown name changes nothing
            // beyond the cursor reset.
            if (toolName == "GDragTool")
            {
                if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid))
                {
                    allDrawPalettes[RalteTecPalette.Instance.Pid].Cursor = Config.FixedConfigData.KDCursors.HandCursor;
                }
                GElementButton btn = btnDragTool;
                ChoseAElement(btn);
            }
            else if (toolName == "GRecSelectTool")
            {
                GElementButton btn = btnSelectorTool;
                ChoseAElement(btn);
            }
            else if (toolName == "GLassoSelectTool")
            {
                GElementButton btn = btnLassoSelectTool;
                ChoseAElement(btn);
            }
            else if (toolName == "GSingleBondTool")
            {
                GElementButton btn = btnSingleBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GDoubleBondTool")
            {
                // Only GDoubleBondTool also marks the entry in the bond sub-list. The other bond
                // variants below check btnDoubleBond without touching that list.
                GElementButton btn = btnDoubleBond;
                ChoseAElement(btn);
                SelectElementInSubList(btnDoubleBondSub, bondToolList, true);
            }
            else if (toolName == "GBoldDoubleBondTool")
            {
                GElementButton btn = btnDoubleBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GDashedDoubleBondTool")
            {
                GElementButton btn = btnDoubleBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GAnyBondTool")
            {
                GElementButton btn = btnDoubleBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GSingleAromaticBondTool")
            {
                GElementButton btn = btnDoubleBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GDoubleEitherBondTool")
            {
                GElementButton btn = btnDoubleBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GSingleDoubleBondTool")
            {
                GElementButton btn = btnDoubleBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GHashBondTool")
            {
                GElementButton btn = btnDoubleBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GDashedBondTool")
            {
                GElementButton btn = btnDoubleBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GDoubleAromaticBondTool")
            {
                GElementButton btn = btnDoubleBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GIonBondTool")
            {
                GElementButton btn = btnDoubleBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GHydrogenBondTool")
            {
                GElementButton btn = btnDoubleBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GDativeBondTool")
            {
                GElementButton btn = btnDoubleBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GWavyBondTool")
            {
                GElementButton btn = btnDoubleBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GTripleBondTool")
            {
                GElementButton btn = btnTripleBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GHollowWedgeBondTool")
            {
                GElementButton btn = btnHollowWedgeBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GWedgeBondTool")
            {
                GElementButton btn = btnWedgeBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GHashWedgeBondTool")
            {
                GElementButton btn = btnHashWedgeBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GBoldBondTool")
            {
                // The bold bond tool is shown on btnUpBond.
                GElementButton btn = btnUpBond;
                ChoseAElement(btn);
            }
            else if (toolName == "GBenzeneTool")
            {
                GElementButton btn = btnBenzene;
                ChoseAElement(btn);
            }
            else if (toolName == "GCyclopropaneTool")
            {
                GElementButton btn = btnCyclopropane;
                ChoseAElement(btn);
            }
            else if (toolName == "GCyclopentadieneTool")
            {
                GElementButton btn = btnCyclopentadiene;
                ChoseAElement(btn);
            }
            else if (toolName == "GCyclobutaneTool")
            {
                GElementButton btn = btnCyclobutane;
                ChoseAElement(btn);
            }
            else if (toolName == "GCyclopentaneTool")
            {
                GElementButton btn = btnCyclopentane;
                ChoseAElement(btn);
            }
            else if (toolName == "GCyclohexaneTool")
            {
                GElementButton btn = btnCyclohexane;
                ChoseAElement(btn);
            }
            else if (toolName == "GCycloheptaneTool")
            {
                GElementButton btn = btnCycloheptane;
                ChoseAElement(btn);
            }
            else if (toolName == "GCyclooctaneTool")
            {
                GElementButton btn = btnCyclooctane;
                ChoseAElement(btn);
            }
            else if (toolName == "GTextTool")
            {
                GElementButton btn = btnText;
                ChoseAElement(btn);
            }
            else if (toolName == "GEraserTool")
            {
                // The eraser does not go through ChoseAElement. It clears the left structure list
                // and the selected atom itself, then checks btnErase directly.
                UnCheckLeftChemStructureElementList();
                UnCheckSelectedAtom();
                btnErase.IsChecked = true;
            }
        }
    }
}
