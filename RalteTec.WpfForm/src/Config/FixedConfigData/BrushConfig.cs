using System.Windows.Media;

namespace RalteTec.WpfForm.Config.FixedConfigData
{
    /// <summary>
    ///画板笔刷
    /// </summary>
    internal class BrushConfig
    {
        /// <summary>
        /// WorlFolderNormalPath颜色
        /// </summary>
        public static Brush WorlFolderNormalPathColor => new SolidColorBrush(Color.FromRgb(0x66, 0x66, 0x66));
        /// <summary>
        /// WorlFolderErrorPath颜色
        /// </summary>
        public static Brush WorlFolderErrorPathColor => new SolidColorBrush(Color.FromRgb(0xd7, 0x0c, 0x29));
        /// <summary>
        /// NormalStatusMsg颜色
        /// </summary>
        public static Brush NormalStatusMsgColor => new SolidColorBrush(Color.FromRgb(0xe2, 0xb1, 0x53));
        /// <summary>
        /// SuccessStatusMsg颜色
        /// </summary>
        public static Brush SuccessStatusMsgColor => new SolidColorBrush(Color.FromRgb(0x53, 0xa8, 0xde));
        /// <summary>
        /// ErrorStatus颜色
        /// </summary>
        public static Brush ErrorStatusColor => new SolidColorBrush(Color.FromRgb(0xd4, 0x0f, 0x23));
    }
}
