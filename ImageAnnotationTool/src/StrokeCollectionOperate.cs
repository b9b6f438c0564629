using System;
using System.Windows.Ink;

#pragma warning disable 169, 414, 649

namespace ImageAnnotationTool
{
    /// <summary>
    /// 矢量操作信息载体。
    /// </summary>
    internal class StrokeCollectionOperate : IEquatable<StrokeCollectionOperate>
    {
        /// <summary>
        /// 记载当前矢量操作所影响到的矢量集合。
        /// </summary>
        public StrokeCollection Strokes { get; set; }
        /// <summary>
        /// 记载当前矢量操作的操作类型。
        /// </summary>
        public OperateType OperateType { get; set; }

        /// <summary>
        /// 均相等性判断。
        /// </summary>
        public bool Equals(StrokeCollectionOperate other) =>
            Strokes == other.Strokes && OperateType == other.OperateType;
    }
}
