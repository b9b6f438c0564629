using System.Windows;

namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 存储界面上一次的Top、left、width、height值
    /// </summary>
    public class WindowStates
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="top">窗体top值</param>
        /// <param name="left">窗体left值</param>
        /// <param name="width">窗体width值</param>
        /// <param name="height">窗体height值</param>
        public WindowStates(double top, double left, double width, double height, Window owner)
        {
            Top = top;
            Left = left;
            Width = width;
            Height = height;
            Owner = owner;
        }
        /// <summary>
        /// 窗体top值
        /// </summary>
        public double Top { get; set; }
        /// <summary>
        /// 窗体left值
        /// </summary>
        public double Left { get; set; }
        /// <summary>
        /// 窗体width值
        /// </summary>
        public double Width { get; set; }
        /// <summary>
        /// 窗体height值
        /// </summary>
        public double Height { get; set; }
        /// <summary>
        /// The owner window is held as a live reference, so a stored WindowStates keeps that window
        /// object from being collected.
        /// </summary>
        public Window Owner { get; set; }
    }
}
