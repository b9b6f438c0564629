using System.Windows.Controls;

namespace ImageAnnotationTool
{
    /// <summary>
    /// 绘图画布：MainWindow 中位于墨迹层之下的面板。
    /// </summary>
    internal class DrawingImageCanvas : Canvas
    {
    }
}
