using System.Windows;
using System.Windows.Media;

#pragma warning disable 169, 414, 649

namespace ImageAnnotationTool
{
    /// <summary>
    /// 控件全局配置。
    /// </summary>
    internal static class Config
    {
        /// <summary>
        /// 选择框边框Brush。
        /// </summary>
        public static Brush SelectionBorderBrush => new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

        /// <summary>
        /// 选择框边框厚度。
        /// </summary>
        public static Thickness SelectionBorderThickness => new Thickness(2);

        /// <summary>
        /// 遮罩背景Brush。
        /// </summary>
        public static Brush MaskWindowBackground => new SolidColorBrush(Color.FromArgb(120, 255, 255, 255));

        /// <summary>
        /// 鼠标悬浮触发按钮背景。
        /// </summary>
        public static Brush MouseOverButtonBackgroundBrush =>
            new SolidColorBrush(Color.FromArgb(255, 80, 80, 80));
    }
}
