using System.Windows;

namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// Saved window state and bounds. Unlike WindowStates, it holds no owner reference, only the
    /// state and numbers.
    /// </summary>
    public class WindowStatus
    {
        /// <summary>
        /// 窗体状态
        /// </summary>
        public CusWindowState WindowState { get; set; }
        /// <summary>
        /// 窗体顶部的值
        /// </summary>
        public double Top { get; set; }
        /// <summary>
        /// 窗体左部的值
        /// </summary>
        public double Left { get; set; }
        /// <summary>
        /// 窗体宽度
        /// </summary>
        public double Width { get; set; }
        /// <summary>
        /// 窗体长度
        /// </summary>
        public double Height { get; set; }
    }
}
