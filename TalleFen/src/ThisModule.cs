/*
 * Bridges native objects to managed handlers. Native canvas, matrix-util, image-canvas and
 * action-callback objects each embed a root struct that holds a GCHandle pointer at a fixed byte
 * offset. The static methods here recover the managed object behind that handle and forward the
 * call to it. Each of the four roots has the same lifecycle: Alloc creates a handle with a null
 * target, Set attaches the managed object, Get reads it during callbacks, and Free releases the
 * handle and zeroes the field. Rectangle, option and config data are copied across the boundary,
 * and two density helpers convert between points and centimeters.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

/// <summary>
/// Holds the IntPtr form of a GCHandle so native memory can refer to a DrawCanvasContext; it is
/// read CanvasContextOffset bytes into a KDCanvasBase.
/// </summary>
internal struct DrawCanvasContextRoot
{
    internal IntPtr Handle;
}

/// <summary>
/// Same handle holder for a CoreMatrixUtil; only its Alloc, Free, Set and Get methods below use it.
/// </summary>
internal struct CoreMatrixUtilRoot
{
    internal IntPtr Handle;
}

/// <summary>
/// Same handle holder for a DrawImageCoreCanvas, read CanvasContextOffset bytes into a
/// KDImageCoreCanvas.
/// </summary>
internal struct DrawImageCoreCanvasRoot
{
    internal IntPtr Handle;
}

/// <summary>
/// Same handle holder for a GActionsCallBack, read CallBackOffset bytes into a CoreActionsCallBack.
/// </summary>
internal struct ActionsCallBackRoot
{
    internal IntPtr Handle;
}

internal static unsafe class Module1
{
    /// <summary>
    /// Byte offset of the handle root inside both KDCanvasBase and KDImageCoreCanvas; if it is
    /// changed, every canvas forwarder reads the handle from the wrong place.
    /// </summary>
    private const int CanvasContextOffset = 108;
    /// <summary>
    /// Byte offset of the ActionsCallBackRoot inside CoreActionsCallBack, used by every CallBack
    /// forwarder.
    /// </summary>
    private const int CallBackOffset = 4;

    internal static float KRectangleLeft(KDGraph.KRectangle* rect) => rect->left;

    internal static float KRectangleTop(KDGraph.KRectangle* rect) => rect->top;

    internal static float KRectangleRight(KDGraph.KRectangle* rect) => rect->right;

    internal static float KRectangleBottom(KDGraph.KRectangle* rect) => rect->bottom;

    /// <summary>
    /// Writes all four edges into caller-owned storage and returns the same pointer, so the
    /// MeasureTextBounds methods can fill their result argument in place.
    /// </summary>
    internal static KDGraph.KRectangle* ConstructKRectangle(KDGraph.KRectangle* rect, float left, float top, float right, float bottom)
    {
        *rect = new KDGraph.KRectangle { left = left, top = top, right = right, bottom = bottom };
        return rect;
    }

    // KDCanvasBase

    internal static void CanvasBaseOnDrawStart(TalleFen.KDCanvasBase* canvas)
    {
        // Steps CanvasContextOffset bytes into the native canvas, treats that address as the root,
        // and forwards to the managed context. If SetCanvasContext was never called, the target is
        // null and the call throws NullReferenceException.
        GetCanvasContext((DrawCanvasContextRoot*)((byte*)canvas + CanvasContextOffset)).OnDrawStart();
    }

    internal static void CanvasBaseOnDrawEnd(TalleFen.KDCanvasBase* canvas)
    {
        GetCanvasContext((DrawCanvasContextRoot*)((byte*)canvas + CanvasContextOffset)).OnDrawEnd();
    }

    /// <summary>
    /// Wraps the native option pointer in a KDOptionCLR and lets the managed context measure. It
    /// then copies the managed edges back into result, which is also returned.
    /// </summary>
    internal static KDGraph.KRectangle* CanvasBaseMeasureTextBounds(TalleFen.KDCanvasBase* canvas, KDGraph.KRectangle* result, KDCore.KDOption* opts)
    {
        TalleFen.KDRectangle bounds = GetCanvasContext((DrawCanvasContextRoot*)((byte*)canvas + CanvasContextOffset)).MeasureTextBounds(new TalleFen.KDOptionCLR(opts));
        ConstructKRectangle(result, bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
        return result;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static DrawCanvasContextRoot* AllocCanvasContextRoot(DrawCanvasContextRoot* root)
    {
        // Alloc(null) creates a normal handle with no target yet; SetCanvasContext fills it later.
        // The handle stays allocated until FreeCanvasContextRoot, so each Alloc needs exactly one
        // Free.
        root->Handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return root;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeCanvasContextRoot(DrawCanvasContextRoot* root)
    {
        // Frees the handle and zeroes the field. Calling this twice, or calling Get or Set
        // afterwards, passes IntPtr.Zero to FromIntPtr, which throws InvalidOperationException.
        GCHandle handle = GCHandle.FromIntPtr(root->Handle);
        handle.Free();
        root->Handle = IntPtr.Zero;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static DrawCanvasContextRoot* SetCanvasContext(DrawCanvasContextRoot* root, TalleFen.DrawCanvasContext context)
    {
        GCHandle handle = GCHandle.FromIntPtr(root->Handle);
        // Replaces the target in place, so the IntPtr stored in the root stays the same and native
        // copies of it remain valid. The normal handle keeps the context from being collected.
        handle.Target = context;
        return root;
    }

    [SecuritySafeCritical]
    internal static TalleFen.DrawCanvasContext GetCanvasContext(DrawCanvasContextRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(root->Handle);
        // Returns null if no context was set; the cast throws InvalidCastException if the target
        // is of another type.
        return (TalleFen.DrawCanvasContext)handle.Target;
    }

    // CoreMatrixUtil

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static CoreMatrixUtilRoot* AllocMatrixUtilRoot(CoreMatrixUtilRoot* root)
    {
        // Follows the same lifecycle as the canvas context root: the handle is created empty,
        // SetMatrixUtil attaches the target, and FreeMatrixUtilRoot releases it.
        root->Handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return root;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeMatrixUtilRoot(CoreMatrixUtilRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(root->Handle);
        handle.Free();
        root->Handle = IntPtr.Zero;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static CoreMatrixUtilRoot* SetMatrixUtil(CoreMatrixUtilRoot* root, TalleFen.CoreMatrixUtil util)
    {
        GCHandle handle = GCHandle.FromIntPtr(root->Handle);
        handle.Target = util;
        return root;
    }

    [SecuritySafeCritical]
    internal static TalleFen.CoreMatrixUtil GetMatrixUtil(CoreMatrixUtilRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(root->Handle);
        return (TalleFen.CoreMatrixUtil)handle.Target;
    }

    // KDensityImpl

    internal static float DensityGetPoints(TalleFen.KDensityImpl* density, float pt)
    {
        // Reads two consecutive floats starting 4 bytes into the density object and computes
        // fields[0] * pt / fields[1] / 10 in double before narrowing to float. For example, fields
        // 2 and 5 with pt 50 give 2*50/5/10 = 2.
        float* fields = (float*)((byte*)density + 4);
        return (float)((double)fields[0] * (double)pt / fields[1] / 10d);
    }

    internal static float DensityGetCentimeters(TalleFen.KDensityImpl* density, float cm)
    {
        float* fields = (float*)((byte*)density + 4);
        // Inverse of DensityGetPoints: cm * 10 / fields[0] * fields[1]. With fields 2 and 5, cm 2
        // gives 20/2*5 = 50, recovering the 50 above. A zero divisor yields infinity or NaN rather
        // than an exception, because the arithmetic is floating point.
        return (float)(cm * 10d / fields[0] * fields[1]);
    }

    // KDImageCoreCanvas

    internal static void ImageCoreCanvasOnGDIPaintStart(TalleFen.KDImageCoreCanvas* canvas)
    {
    }

    internal static void ImageCoreCanvasOnGDIPaintEnd(TalleFen.KDImageCoreCanvas* canvas)
    {
    }

    internal static void ImageCoreCanvasOnDrawStart(TalleFen.KDImageCoreCanvas* canvas)
    {
    }

    internal static void ImageCoreCanvasSetClipPolygon(TalleFen.KDImageCoreCanvas* canvas, KDCore.KDOption* pts)
    {
    }

    internal static KDGraph.KRectangle* ImageCoreCanvasMeasureTextBounds(TalleFen.KDImageCoreCanvas* canvas, KDGraph.KRectangle* result, KDCore.KDOption* opts)
    {
        // Uses the same CanvasContextOffset as KDCanvasBase but reinterprets the slot as a
        // DrawImageCoreCanvasRoot. The handle there must target a DrawImageCoreCanvas, or the cast
        // in GetImageCoreCanvas throws.
        TalleFen.KDRectangle bounds = GetImageCoreCanvas((DrawImageCoreCanvasRoot*)((byte*)canvas + CanvasContextOffset)).MeasureTextBounds(new TalleFen.KDOptionCLR(opts));
        ConstructKRectangle(result, bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
        return result;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static DrawImageCoreCanvasRoot* AllocImageCoreCanvasRoot(DrawImageCoreCanvasRoot* root)
    {
        // Same lifecycle as the other roots; SetImageCoreCanvas must run before any text is
        // measured, or GetImageCoreCanvas returns null.
        root->Handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return root;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeImageCoreCanvasRoot(DrawImageCoreCanvasRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(root->Handle);
        handle.Free();
        // Zeroing the field marks the root as released; a later Get on it throws instead of
        // reading a freed handle.
        root->Handle = IntPtr.Zero;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static DrawImageCoreCanvasRoot* SetImageCoreCanvas(DrawImageCoreCanvasRoot* root, TalleFen.DrawImageCoreCanvas canvas)
    {
        GCHandle handle = GCHandle.FromIntPtr(root->Handle);
        handle.Target = canvas;
        return root;
    }

    [SecuritySafeCritical]
    internal static TalleFen.DrawImageCoreCanvas GetImageCoreCanvas(DrawImageCoreCanvasRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(root->Handle);
        return (TalleFen.DrawImageCoreCanvas)handle.Target;
    }

    // CoreActionsCallBack

    internal static void CallBackForwardStep(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        // Every CallBack method follows this pattern: locate the root CallBackOffset bytes into
        // the native callback object, fetch the managed GActionsCallBack, and pass the argument
        // through unchanged. MarshalAs U1 means the native side passes each bool as one byte.
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).ForwardStepCallBack(available);
    }

    internal static void CallBackBackStep(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).BackStepCallBack(available);
    }

    internal static void CallBackSelectElementsChanged(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool selected)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).OnSelectElementsChanged(selected);
    }

    internal static void CallBackScaleChanged(TalleFen.CoreActionsCallBack* callback, float value)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).OnScaleChanged(value);
    }

    internal static void CallBackScaleZoomInAvailable(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).ScaleZoomInAvailable(available);
    }

    internal static void CallBackScaleZoomOutAvailable(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).ScaleZoomOutAvailable(available);
    }

    internal static void CallBackElementChanged(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool isEmpty)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).OnElementChanged(isEmpty);
    }

    internal static void CallBackOleChanged(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool isEmpty)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).OnOleChanged(isEmpty);
    }

    internal static void CallBackEraserAvailable(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).EraserAvailable(available);
    }

    internal static void CallBackTrashAvailable(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).TrashAvailable(available);
    }

    internal static void CallBackAlignAvailable(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).AlignAvailable(available);
    }

    internal static void CallBackMirrorAvailable(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).MirrorAvailable(available);
    }

    internal static void CallBackStickAvailable(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).StickAvailable(available);
    }

    internal static void CallBackAnalysisAvailable(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).AnalysisAvailable(available);
    }

    internal static void CallBackCopyAvailable(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).CopyAvailable(available);
    }

    internal static void CallBackCutAvailable(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).CutAvailable(available);
    }

    internal static void CallBackStruct2NameAvailable(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).Struct2NameAvailable(available);
    }

    internal static void CallBackKD3DAvailable(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).KD3DAvailable(available);
    }

    internal static void CallBackCleanUpAvailable(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).CleanUpAvailable(available);
    }

    internal static void CallBackSaveAvailable(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).SaveAvailable(available);
    }

    internal static void CallBackTiledAvailable(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).TiledAvailable(available);
    }

    /// <summary>
    /// The int is passed through as is, with no range check here.
    /// </summary>
    internal static void CallBackHoverSelectRectPoint(TalleFen.CoreActionsCallBack* callback, int point)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).HoverSelectRectPoint(point);
    }

    internal static void CallBackCopyAsAvailable(TalleFen.CoreActionsCallBack* callback, [MarshalAs(UnmanagedType.U1)] bool available)
    {
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).CopyAsAvailable(available);
    }

    internal static void CallBackConfigChanged(TalleFen.CoreActionsCallBack* callback, KDModel.GKDConfigValue* config)
    {
        // Unpacks the native config by layout: the int at offset 0 is cast to GCShowStyle, and any
        // nonzero byte at offset 4 means true. The enum cast does not check that the int is a
        // defined member.
        TalleFen.KDConfigValue value = new TalleFen.KDConfigValue();
        value.CShowStyle = (TalleFen.GCShowStyle)(*(int*)config);
        value.NormalColor = *((byte*)config + 4) != 0;
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).ConfigChanged(value);
    }

    internal static void CallBackBoundsChanged(TalleFen.CoreActionsCallBack* callback, KDGraph.KRectangle* bounds)
    {
        // Copies the edges into a managed KDRectangle, so the handler receives values rather than
        // the native pointer.
        TalleFen.KDRectangle rect = new TalleFen.KDRectangle(KRectangleLeft(bounds), KRectangleTop(bounds), KRectangleRight(bounds), KRectangleBottom(bounds));
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).OnBoundsChanged(rect);
    }

    internal static void CallBackThreadStart(TalleFen.CoreActionsCallBack* callback, KDModel.KDThreadModel* threadModel)
    {
        // Wraps the native thread model pointer in a new managed KDThreadModel on each call before
        // handing it to the handler.
        TalleFen.KDThreadModel model = new TalleFen.KDThreadModel(threadModel);
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).KDThreadStart(model);
    }

    internal static void CallBackThreadCancel(TalleFen.CoreActionsCallBack* callback, KDModel.KDThreadModel* threadModel)
    {
        TalleFen.KDThreadModel model = new TalleFen.KDThreadModel(threadModel);
        GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).KDThreadCancel(model);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CallBackNeedDrawMask(TalleFen.CoreActionsCallBack* callback)
    {
        // The managed result goes back to native code as a single byte because of the return
        // MarshalAs attribute.
        return GetActionsCallBack((ActionsCallBackRoot*)((byte*)callback + CallBackOffset)).NeedDrawMask();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static ActionsCallBackRoot* SetActionsCallBack(ActionsCallBackRoot* root, TalleFen.GActionsCallBack callBack)
    {
        GCHandle handle = GCHandle.FromIntPtr(root->Handle);
        // Set is declared before Alloc here, but the required order is still Alloc, then Set, then
        // any CallBack forwarder, then Free.
        handle.Target = callBack;
        return root;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static ActionsCallBackRoot* AllocActionsCallBackRoot(ActionsCallBackRoot* root)
    {
        root->Handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return root;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeActionsCallBackRoot(ActionsCallBackRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(root->Handle);
        handle.Free();
        root->Handle = IntPtr.Zero;
    }

    [SecuritySafeCritical]
    internal static TalleFen.GActionsCallBack GetActionsCallBack(ActionsCallBackRoot* root)
    {
        // Returns null when no callback was set, in which case every CallBack forwarder throws
        // NullReferenceException.
        GCHandle handle = GCHandle.FromIntPtr(root->Handle);
        return (TalleFen.GActionsCallBack)handle.Target;
    }
}
