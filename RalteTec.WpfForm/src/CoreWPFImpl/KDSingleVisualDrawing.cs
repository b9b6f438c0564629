/*
 * Owns the three drawing implementations for one palette view: the chemistry canvas, the rulers
 * and auxiliary lines, and the page. It keeps the rulers and the page in step with the palette's
 * transform by forwarding every matrix reset or change from the palette drawing.
 */
using RalteTec.WpfForm.WPFCanvasCore;
using System.Windows.Media;

namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// Raltetec单个VisualDrawing绘制类
    /// </summary>
    public class KDSingleVisualDrawing
    {
        /// <summary>
        /// 画板绘制实现类
        /// </summary>
        public readonly KDPaletteVisualDrawing PaletteVisualDrawingImpl;

        /// <summary>
        /// Draws on the top and left ruler canvases.
        /// </summary>
        public readonly AuxiliaryLinesDrawingImpl AuxiliaryLinesDrawingImpl;

        /// <summary>
        /// Draws on the page canvas and follows the palette matrix.
        /// </summary>
        public readonly KDPageDrawingImpl PageDrawingImpl;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="chemDrawCanvas">画板绘制容器</param>
        /// <param name="topRulerCanvas">上部标尺栏绘制容器</param>
        /// <param name="leftRulerCanvas">左边标尺栏绘制容器</param>
        /// <param name="pageCanvas">页面绘制容器</param>
        public KDSingleVisualDrawing(KDDrawingCanvas chemDrawCanvas, KDDrawingCanvas topRulerCanvas, KDDrawingCanvas leftRulerCanvas,KDDrawingCanvas pageCanvas)
        {
            this.AuxiliaryLinesDrawingImpl = new AuxiliaryLinesDrawingImpl(topRulerCanvas, leftRulerCanvas);
            this.PageDrawingImpl = new KDPageDrawingImpl(pageCanvas);
            this.PaletteVisualDrawingImpl = new KDPaletteVisualDrawing(chemDrawCanvas);
            // The handlers are attached after the other two implementations exist, so they never
            // see a null field.
            this.PaletteVisualDrawingImpl.MatrixReseted += PaletteVisualDrawingImpl_MatrixReseted;
            this.PaletteVisualDrawingImpl.MatrixChaned += PaletteVisualDrawingImpl_MatrixChaned;
        }

        /// <summary>
        /// On a reset, only the matrix is stored and the auxiliary lines are not redrawn here.
        /// </summary>
        private void PaletteVisualDrawingImpl_MatrixReseted(Matrix matrix)
        {
            this.AuxiliaryLinesDrawingImpl.SetVisualTransformMatrix(matrix);
            this.PageDrawingImpl.SetVisualTransformMatrix(matrix);
        }

        private void PaletteVisualDrawingImpl_MatrixChaned(Matrix matrix)
        {
            // The matrix is set before the redraw so that the auxiliary lines use the new
            // transform. The page only takes the matrix and is not redrawn here.
            this.AuxiliaryLinesDrawingImpl.SetVisualTransformMatrix(matrix);
            this.AuxiliaryLinesDrawingImpl.DrawPaletteAuxiliaryLines();

            this.PageDrawingImpl.SetVisualTransformMatrix(matrix);

        }
    }
}
