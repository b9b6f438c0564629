using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using KDCore;
using KDModel;

namespace TalleFen
{
    /// <summary>
    /// Layouts of the bridge's native-side objects that the Module1 thunks read: the GCHandle of
    /// the managed canvas sits at byte 108, that of the callback at byte 4, the density's two
    /// factors at bytes 4 and 8.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 116)]
    internal struct KDCanvasBase
    {
        [FieldOffset(108)] internal System.IntPtr Context;
    }

    [StructLayout(LayoutKind.Explicit, Size = 116)]
    internal struct KDImageCoreCanvas
    {
        [FieldOffset(108)] internal System.IntPtr Context;
    }

    [StructLayout(LayoutKind.Explicit, Size = 12)]
    internal struct CoreActionsCallBack
    {
        [FieldOffset(4)] internal System.IntPtr CallBack;
    }

    [StructLayout(LayoutKind.Explicit, Size = 12)]
    internal struct KDensityImpl
    {
    }

    /// <summary>
    /// The engine's canvas, drawing into the UI's DrawCanvasContext.
    /// </summary>
    internal sealed class CanvasAdapter : KDCanvas
    {
        internal DrawCanvasContext Context;

        public override void OnDrawStart() => Context.OnDrawStart();
        public override void OnDrawEnd() => Context.OnDrawEnd();

        public override void SetMatrix(float[] matrix, bool reset)
        {
            if (reset)
            {
                Context.SetMatrix(matrix);
                return;
            }
            Context.MatrixChanged(new Matrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]));
        }
    }

    /// <summary>
    /// The canvas of an image palette: like the native one, it draws nothing itself.
    /// </summary>
    internal sealed class ImageCanvasAdapter : KDCanvas
    {
        internal DrawImageCoreCanvas Canvas;

        public override void OnDrawStart() { }
        public override void OnDrawEnd() { }
        public override void SetMatrix(float[] matrix, bool reset) { }
    }

    /// <summary>
    /// The engine's callbacks, forwarded to the UI's GActionsCallBack.
    /// </summary>
    internal sealed unsafe class CallBackAdapter : KDActionsCallBack
    {
        internal GActionsCallBack Target;

        public override void PaletteChangedTool(string tool, string param) => Target.PaletteChangedTool(tool, param);
        public override void BackStep(bool available) => Target.BackStepCallBack(available);
        public override void ForwardStep(bool available) => Target.ForwardStepCallBack(available);
        public override void ElementChanged(bool isEmpty) => Target.OnElementChanged(isEmpty);
        public override void OleChanged(bool isEmpty) => Target.OnOleChanged(isEmpty);
        public override void SelectElementsChanged(bool selected) => Target.OnSelectElementsChanged(selected);
        public override void CopyAvailable(bool available) => Target.CopyAvailable(available);
        public override void CutAvailable(bool available) => Target.CutAvailable(available);
        public override void SaveAvailable(bool available) => Target.SaveAvailable(available);
        public override void ScaleChanged(float scale) => Target.OnScaleChanged(scale);
        public override void ConfigChanged(GKDConfigValue* config) => Target.ConfigChanged(CorePaletteUtil.ToConfig(*config));
    }

    /// <summary>
    /// Matrix maths for the engine through the UI's CoreMatrixUtil; the engine's matrices are six
    /// floats in the order of Matrix.Elements.
    /// </summary>
    internal sealed class MatrixAdapter : KDMatrix
    {
        internal CoreMatrixUtil Util;

        public override float[] Multiply(float[] m1, float[] m2) => Util.Multiply(ToMatrix(m1), ToMatrix(m2)).Elements;

        public override void TransformPoint(float[] m, float x, float y, out float rx, out float ry)
        {
            PointF point = (PointF)Util.TransformPoint(ToMatrix(m), x, y);
            rx = point.X;
            ry = point.Y;
        }

        static Matrix ToMatrix(float[] m) => new Matrix(m[0], m[1], m[2], m[3], m[4], m[5]);
    }
}
