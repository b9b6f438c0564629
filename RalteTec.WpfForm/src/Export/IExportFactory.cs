using System.Collections;
using System.Windows;
using System.Windows.Media;

namespace RalteTec.WpfForm.Export
{
    /// <summary>
    /// Call Draw and SetBackgroud before Close; Close finishes the output and returns a string
    /// result.
    /// </summary>
    public interface IExportFactory
    {
        /// <summary>
        /// 绘制。
        /// </summary>
        /// <param name="s">绘制区域大小。</param>
        /// <param name="os">矢量对象集合。</param>
        void Draw(Size s, ArrayList os, bool drawMask = false);

        /// <summary>
        /// 设置背景色
        /// </summary>
        /// <param name="brush">画刷</param>
        void SetBackgroud(Brush brush);

        /// <summary>
        /// 关闭输出的流
        /// </summary>
        /// <param name="size">文档大小</param>
        /// <param name="dpi">输出的DPI</param>
        /// <param name="filePath">输出文件地址</param>
        /// <param name="type">保存类型</param>
        /// <returns></returns>
        string Close(Size size, int dpi, string filePath, int type);
    }
}
