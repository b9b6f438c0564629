/*
 * Adapts the core's abstract GActionsCallBack notifications into .NET events. Each override
 * forwards its arguments to one event through the null-conditional operator, so a call with no
 * subscriber does nothing. Overrides that return string then return null. Every availability
 * callback goes to the single FunctionAvailableStatusChanged event, tagged with which function
 * changed. Subscribers receive each call directly, on the thread the core uses to call.
 */
using RalteTec.WpfForm.Enums;
using TalleFen;

namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// For events that return a value, a multicast delegate with several handlers passes back only
    /// the last handler's result.
    /// </summary>
    public class GActionsCallBackImpl : GActionsCallBack
    {
        #region 事件
        public event PaletteToolChangedHandler PaletteToolChanged;
        public event FormatChangedHandler FormatChanged;
        public event ElementChangedHandler ElementChanged;
        public event OLEChangedHandler OLEChanged;
        public event BackStepCallBackHandler BackStep;
        public event ForwardStepCallBackHandler ForwardStep;
        public event SelectElementsChangedHandler SelectElementsChanged;
        public event ScaleChangedHandler ScaleChanged;
        public event ScaleZoomInAvailableHandler ScaleZoomInAvailableChanged;
        public event ScaleZoomOutAvailableHandler ScaleZoomOutAvailableChanged;
        public event CleanUpEventHandler CleanedUp;
        public event SUPContentParseEventHandler SUPContentParse;
        public event SUPFormulaParseEventHandler SUPFormulaParse;
        public event SUPKDXContentParseEventHandler SUPKDXContentParse;
        public event RichTextInputStartHandler RichTextInputStart;
        public event RichTextInputEndHandle RichTextInputEnd;
        /// <summary>
        /// Shared by all the availability overrides; subscribers tell the calls apart by the
        /// AvailableChangedFunctions value, for example Copy or Save.
        /// </summary>
        public event FunctionAvailableHandler FunctionAvailableStatusChanged;
        public event SelectRectPointHoverHandler SelectRectPointHovered;

        /// <summary>
        /// Raised by the Struct2Name override with the structure JSON. Whether the function is
        /// available is reported separately, through FunctionAvailableStatusChanged.
        /// </summary>
        public event Struct2NameEventHandler Struct2NameEventHandler;
        public event ConfigChangedEventHandler ConfigChangedHandler;
        public event GetPngPathForSVGPath GetPngPathForSVGPathHandler;
        public event FindChirlityEventHandler FindChirlityHandler;
        public event FindChirlityAsyncEventHandler FindChirlityAsyncHandler;
        public event OnBoundsChangedEventHandler OnBoundsChangedHandler;
        public event KDThreadStartEventHandler KDThreadStartHandler;
        public event KDThreadCancelEventHandler KDThreadCancelHandler;
        public event GetSupContentJsonByRowId GetSupContentJsonByRowIdHandler;
        public event KDNeedDrawMaskEventHandler NeedDrawMaskEventHandler;
        public event KDMaskFileEventHandler MaskFileEventHandler;
        #endregion

        /// <summary>
        /// Passes the tool name and its optional parameter through unchanged.
        /// </summary>
        public override void PaletteChangedTool(string toolName, string param)
        {
            PaletteToolChanged?.Invoke(toolName, param);
        }

        public override void BackStepCallBack(bool available)
        {
            BackStep?.Invoke(available);
        }

        public override void ForwardStepCallBack(bool available)
        {
            ForwardStep?.Invoke(available);
        }

        /// <summary>
        /// The result of the cleanup is the string returned by the handler. With no handler, the
        /// core receives null instead of the JSON.
        /// </summary>
        public override string CleanUp(string json, float bondLength, float radian)
        {
            return CleanedUp?.Invoke(json, bondLength, radian);
        }

        public override void OnScaleChanged(float value)
        {
            ScaleChanged?.Invoke(value);
        }

        public override void ScaleZoomInAvailable(bool available)
        {
            ScaleZoomInAvailableChanged?.Invoke(available);
        }

        public override void ScaleZoomOutAvailable(bool available)
        {
            ScaleZoomOutAvailableChanged?.Invoke(available);
        }

        public override void OnStartInput(bool isNode, string faceHtml, float x, float y)
        {
            RichTextInputStart?.Invoke(isNode, faceHtml, x, y);
        }

        /// <summary>
        /// Returns the handler's string for the finished input; with no handler, it returns null.
        /// </summary>
        public override string OnEndInput(bool hide)
        {
            return RichTextInputEnd?.Invoke(hide);
        }

        public override void OnSelectElementsChanged(bool isHasSelectedElement)
        {
            SelectElementsChanged?.Invoke(isHasSelectedElement);
        }

        // [3.0] NotifyChangedElement
        public override void OnElementChanged(bool isEmpty)
        {
            ElementChanged?.Invoke(isEmpty);
        }

        public override void OnOleChanged(bool isEmpty)
        {
            OLEChanged?.Invoke(isEmpty);
        }

        /// <summary>
        /// The parse methods that follow return whatever string the handler produces, and null when
        /// there is no handler.
        /// </summary>
        public override string ParseSUPContent(string protocolContent)
        {
            return SUPContentParse?.Invoke(protocolContent);
        }

        public override string ParseSUPKDXContent(string filePath)
        {
            return SUPKDXContentParse?.Invoke(filePath);
        }

        /// <summary>
        /// Each availability override below sends its own enum tag along with the flag through the
        /// same event.
        /// </summary>
        public override void EraserAvailable(bool available)
        {
            FunctionAvailableStatusChanged?.Invoke(Enums.AvailableChangedFunctions.Eraser, available);
        }

        public override void TrashAvailable(bool available)
        {
            FunctionAvailableStatusChanged?.Invoke(Enums.AvailableChangedFunctions.Trash, available);
        }

        public override void AlignAvailable(bool available)
        {
            FunctionAvailableStatusChanged?.Invoke(AvailableChangedFunctions.Align, available);
        }

        public override void MirrorAvailable(bool available)
        {
            FunctionAvailableStatusChanged?.Invoke(AvailableChangedFunctions.Mirror, available);
        }

        public override void StickAvailable(bool available)
        {
            FunctionAvailableStatusChanged?.Invoke(AvailableChangedFunctions.Stick, available);
        }

        public override void AnalysisAvailable(bool available)
        {
            FunctionAvailableStatusChanged?.Invoke(AvailableChangedFunctions.Analysis, available);
        }

        public override void CopyAvailable(bool available)
        {
            FunctionAvailableStatusChanged?.Invoke(AvailableChangedFunctions.Copy, available);
        }

        public override void CopyAsAvailable(bool available)
        {
            FunctionAvailableStatusChanged?.Invoke(AvailableChangedFunctions.CopyAs, available);
        }
        public override void CutAvailable(bool available)
        {
            FunctionAvailableStatusChanged?.Invoke(AvailableChangedFunctions.Cut, available);
        }

        public override void Struct2NameAvailable(bool available)
        {
            FunctionAvailableStatusChanged?.Invoke(AvailableChangedFunctions.Struct2Name, available);
        }

        public override void Struct2Name(string kdJson)
        {
            Struct2NameEventHandler?.Invoke(kdJson);
        }

        public override void KD3DAvailable(bool available)
        {
            FunctionAvailableStatusChanged?.Invoke(AvailableChangedFunctions.KD3D, available);
        }

        public override void CleanUpAvailable(bool available)
        {
            FunctionAvailableStatusChanged?.Invoke(AvailableChangedFunctions.CleanUp, available);
        }

        public override void SaveAvailable(bool available)
        {
            FunctionAvailableStatusChanged?.Invoke(AvailableChangedFunctions.Save, available);
        }

        public override void TiledAvailable(bool available)
        {
            FunctionAvailableStatusChanged?.Invoke(AvailableChangedFunctions.Tiled, available);
        }

        /// <summary>
        /// The int is cast to SelectRectHoverPointType without a range check, so a value outside
        /// the enum reaches handlers unchanged.
        /// </summary>
        public override void HoverSelectRectPoint(int point)
        {
            SelectRectPointHovered?.Invoke((SelectRectHoverPointType)point);
        }

        public override void PaletteChangeFormat(string format)
        {
            FormatChanged?.Invoke(format);
        }

        public override string ChemFormulaParse(string formula)
        {
            return SUPFormulaParse?.Invoke(formula);
        }

        public override void ConfigChanged(KDConfigValue config)
        {
            ConfigChangedHandler?.Invoke(config);
        }

        public override string GetPngFileForSVG(string svgPath, float width, float height)
        {
            return GetPngPathForSVGPathHandler?.Invoke(svgPath, width, height);
        }

        /// <summary>
        /// The synchronous form returns the handler's string. FindChirlityAsync only forwards the
        /// JSON and returns nothing, so its result must come back through some other path.
        /// </summary>
        public override string FindChirlity(string json)
        {
            return FindChirlityHandler?.Invoke(json);
        }

        public override void FindChirlityAsync(string json)
        {
            FindChirlityAsyncHandler?.Invoke(json);
        }

        public override void OnBoundsChanged(KDRectangle bounds)
        {
            OnBoundsChangedHandler?.Invoke(bounds);
        }

        public override void KDThreadStart(KDThreadModel threadModel)
        {
            KDThreadStartHandler?.Invoke(threadModel);
        }

        public override void KDThreadCancel(KDThreadModel threadModel)
        {
            KDThreadCancelHandler?.Invoke(threadModel);
        }

        /// <summary>
        /// Forwards the row id and returns the handler's JSON, or null when there is no handler.
        /// </summary>
        public override string GetSupContentJsonByRowId(int Rowid)
        {
            return GetSupContentJsonByRowIdHandler?.Invoke(Rowid);
        }

        public override bool NeedDrawMask()
        {
            // With no subscriber this is a null bool?, and Value then throws
            // InvalidOperationException, so a handler must be attached before the core calls this.
            bool? needDrawMask= NeedDrawMaskEventHandler?.Invoke();
            return needDrawMask.Value;
        }

        /// <summary>
        /// Returns the handler's path string, or null when there is no handler.
        /// </summary>
        public override string GetMaskFile()
        {
            return MaskFileEventHandler?.Invoke();
        }
    }
}
