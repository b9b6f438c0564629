using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace TalleFen
{
    /// <summary>
    /// The UI's canvas, which the engine draws into: a redraw is OnDrawStart, the Draw calls of
    /// every path, then OnDrawEnd.
    /// </summary>
    public abstract class DrawCanvasContext
    {
        /// <summary>
        /// Comes first in every redraw, before any Draw call for that frame. OnDrawEnd closes the
        /// frame after the last path.
        /// </summary>
        public abstract void OnDrawStart();
        public abstract void OnDrawEnd();
        public abstract void DrawSegmentLine(KDLineSegmentPath path, float sx, float sy, float ex, float ey);
        public abstract void DrawArc(KDArcLinePath path, float x, float y, float radius, float radian, float ex, float ey, bool isClockwise);
        public abstract void DrawEllipse(KDCirclePath path, float cx, float cy, float rx, float ry);
        public abstract void DrawRectangle(KDRectanglePath path, float x, float y, float width, float height);
        public abstract void DrawPolygon(KDPolygonPath path, List<KDPoint> points);
        public abstract void DrawOrbital(KDOrbitalPath path, List<KDPoint> points);
        public abstract void DrawKDText(KDTextPath path, float sx, float sy);
        public abstract void DrawText(KDTextPath path, float sx, float sy);
        public abstract void DrawImage(KDImagePath path, float x, float y, float width, float height);
        /// <summary>
        /// The result is read as left, top, right, bottom, so its Width is Right - Left and its
        /// Height is Bottom - Top.
        /// </summary>
        public abstract KDRectangle MeasureTextBounds(KDOptionCLR opts);
        public abstract void DeleteDraw(KDOptionCLR opts);
        /// <summary>
        /// The view matrix was reset: six values M11, M12, M21, M22, OffsetX, OffsetY.
        /// </summary>
        public abstract void SetMatrix(float[] value);
        /// <summary>
        /// The view matrix changed by a pan or zoom.
        /// </summary>
        public abstract void MatrixChanged(Matrix matrix);
    }

    /// <summary>
    /// The canvas of an off-screen image palette; the engine only asks it to measure text.
    /// </summary>
    public abstract class DrawImageCoreCanvas
    {
        /// <summary>
        /// This is the only member. ImageCanvasAdapter holds the canvas, and its own draw and
        /// matrix overrides do nothing.
        /// </summary>
        public abstract KDRectangle MeasureTextBounds(KDOptionCLR opts);
    }

    /// <summary>
    /// Matrix maths the engine asks of the UI. TransformPoint returns a boxed PointF.
    /// </summary>
    public abstract class CoreMatrixUtil
    {
        /// <summary>
        /// MatrixAdapter reads Elements of the result, so the result must not be null.
        /// </summary>
        public abstract Matrix Multiply(Matrix inMatrix1, Matrix inMatrix2);
        public abstract Matrix Invert(Matrix inMatrix);
        /// <summary>
        /// The result must be a boxed PointF. MatrixAdapter unboxes it with a cast, and any other
        /// value type throws InvalidCastException there.
        /// </summary>
        public abstract ValueType TransformPoint(Matrix inMatrix, float px, float py);
    }

    /// <summary>
    /// Engine to UI callbacks of one palette.
    /// </summary>
    public abstract class GActionsCallBack
    {
        public abstract void PaletteChangedTool(string toolName, string param);
        /// <summary>
        /// BackStepCallBack and ForwardStepCallBack are reached through CallBackAdapter's BackStep
        /// and ForwardStep.
        /// </summary>
        public abstract void BackStepCallBack(bool available);
        public abstract void ForwardStepCallBack(bool available);
        public abstract string CleanUp(string json, float bondLength, float radian);
        public abstract void OnScaleChanged(float value);
        public abstract void ScaleZoomInAvailable(bool available);
        public abstract void ScaleZoomOutAvailable(bool available);
        public abstract void OnStartInput(bool isNode, string faceHtml, float x, float y);
        public abstract string OnEndInput(bool hide);
        public abstract void OnSelectElementsChanged(bool isHasSelectedElement);
        public abstract void OnElementChanged(bool isEmpty);
        public abstract void OnOleChanged(bool isEmpty);
        public abstract string ParseSUPContent(string protocolContent);
        public abstract string ParseSUPKDXContent(string filePath);
        public abstract void EraserAvailable(bool available);
        public abstract void TrashAvailable(bool available);
        public abstract void AlignAvailable(bool available);
        public abstract void MirrorAvailable(bool available);
        public abstract void StickAvailable(bool available);
        public abstract void AnalysisAvailable(bool available);
        public abstract void CopyAvailable(bool available);
        public abstract void CopyAsAvailable(bool available);
        public abstract void CutAvailable(bool available);
        public abstract void Struct2NameAvailable(bool available);
        public abstract void Struct2Name(string kdJson);
        public abstract void KD3DAvailable(bool available);
        public abstract void CleanUpAvailable(bool available);
        public abstract void SaveAvailable(bool available);
        public abstract void TiledAvailable(bool available);
        public abstract void HoverSelectRectPoint(int point);
        public abstract void PaletteChangeFormat(string format);
        public abstract string ChemFormulaParse(string formula);
        /// <summary>
        /// Receives the value that CorePaletteUtil.ToConfig converts from the engine's
        /// GKDConfigValue, not the engine's struct itself.
        /// </summary>
        public abstract void ConfigChanged(KDConfigValue config);
        public abstract string GetPngFileForSVG(string svgPath, float width, float height);
        public abstract string FindChirlity(string json);
        public abstract void FindChirlityAsync(string json);
        public abstract void OnBoundsChanged(KDRectangle bounds);
        public abstract void KDThreadStart(KDThreadModel threadModel);
        public abstract void KDThreadCancel(KDThreadModel threadModel);
        public abstract string GetSupContentJsonByRowId(int Rowid);
        public abstract bool NeedDrawMask();
        public abstract string GetMaskFile();
    }
}
