/*
 * Wraps System.Drawing 2D affine matrices for CoreMatrixUtil's multiply, invert and
 * point-transform operations. Each method first copies the six elements of its input into a new
 * Matrix, so the caller's matrices are never changed. TransformPoint maps a point through the
 * inverse matrix, giving canvas coordinates; TransformRealPoint applies the matrix forward.
 */
using TalleFen;

namespace RalteTec.WpfForm.KDMathHelper
{
    public class KDMatrixUtil : CoreMatrixUtil
    {
        public override System.Drawing.Drawing2D.Matrix Multiply(System.Drawing.Drawing2D.Matrix inMatrix1, System.Drawing.Drawing2D.Matrix inMatrix2)
        {
            var elements1 = inMatrix1.Elements;
            var elements2 = inMatrix2.Elements;
            var m1 = new System.Drawing.Drawing2D.Matrix(elements1[0], elements1[1], elements1[2], elements1[3], elements1[4], elements1[5]);
            var m2 = new System.Drawing.Drawing2D.Matrix(elements2[0], elements2[1], elements2[2], elements2[3], elements2[4], elements2[5]);
            // Matrix.Multiply defaults to prepend order, so the result applies m2 to a point first
            // and then m1.
            m1.Multiply(m2);
            return m1;
        }

        public override System.Drawing.Drawing2D.Matrix Invert(System.Drawing.Drawing2D.Matrix inMatrix)
        {
            var elements = inMatrix.Elements;
            var m = new System.Drawing.Drawing2D.Matrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
            // Only the copy is inverted; inMatrix keeps its original elements.
            m.Invert();
            return m;
        }

        public override System.ValueType TransformPoint(System.Drawing.Drawing2D.Matrix inMatrix, float px, float py)
        {
            // The overridden transform is the inverse mapping, and the PointF is returned boxed as
            // a ValueType.
            return TransformCanvasPoint(inMatrix, px, py);
        }

        /// <summary>
        /// 将inMatrix的逆矩阵与点（px,py）相乘，得到画布原始的坐标点
        /// </summary>
        /// <param name="inMatrix"></param>
        /// <param name="px"></param>
        /// <param name="py"></param>
        /// <returns></returns>
        public static System.Drawing.PointF TransformCanvasPoint(System.Drawing.Drawing2D.Matrix inMatrix, float px, float py)
        {
            var elements = inMatrix.Elements;
            // Inverting a copy leaves inMatrix intact; for the translation (1,0,0,1,10,20), the
            // point (15,25) maps back to (5,5).
            var m = new System.Drawing.Drawing2D.Matrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
            m.Invert();
            System.Drawing.PointF[] points =
            {
                new System.Drawing.PointF(px, py)
            };
            m.TransformPoints(points);
            return points[0];
        }


        /// <summary>
        /// 将inMatrix与点（px,py）相乘，得到变换后的坐标点
        /// </summary>
        /// <param name="inMatrix">方阵</param>
        /// <param name="px">横坐标</param>
        /// <param name="py">纵坐标</param>
        /// <returns></returns>
        public static System.Drawing.PointF TransformRealPoint(System.Drawing.Drawing2D.Matrix inMatrix, float px, float py)
        {
            var elements = inMatrix.Elements;
            var m = new System.Drawing.Drawing2D.Matrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
            System.Drawing.PointF[] points =
            {
                new System.Drawing.PointF(px, py)
            };
            // Forward mapping with the same translation sends (5,5) to (15,25), the reverse of
            // TransformCanvasPoint.
            m.TransformPoints(points);
            return points[0];
        }
    }
}
