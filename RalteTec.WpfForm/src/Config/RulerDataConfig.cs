using RalteTec.WpfForm.WPFCanvasCore;
using System.Windows;
using System.Windows.Media;

namespace RalteTec.WpfForm.Config
{
    public static class RulerDataConfig
    {
        /// <summary>
        /// 空点表示坐标是{0,0}
        /// </summary>
        public static Point EmptyPoint => new Point(0, 0);

        /// <summary>
        /// 辅助线宽度
        /// </summary>
        public static double AuxiliaryLineWidth => 0.5f;

        /// <summary>
        /// 工作区间网格线间隔为1局长度
        /// </summary>
        public const float GridlineSpace = 1;

        /// <summary>
        /// 上部标尺栏高度
        /// </summary>
        public const float TopRulerHeight = 17;

        /// <summary>
        /// 左边标尺栏高度
        /// </summary>
        public const float LeftRulerWidth = 17;

        /// <summary>
        /// 标尺栏背景色
        /// </summary>
        public static Brush RulerBackgroundColor => new SolidColorBrush(Color.FromArgb(255, 245, 245, 245));

        /// <summary>
        /// 画板网格线画笔
        /// </summary>
        public static Brush GridlineBrush => new SolidColorBrush(Color.FromArgb(255, 217, 217, 217));
        /// <summary>
        /// 穿过基点线画笔
        /// </summary>
        public static Brush PassBasePointGridlineBrush => new SolidColorBrush(Color.FromArgb(255, 102, 102, 102));
        /// <summary>
        /// 标尺栏线画笔
        /// </summary>
        public static Brush RulerlineBrush => Brushes.Transparent;
        /// <summary>
        /// 标尺栏数字标志线画笔
        /// </summary>
        public static Brush SpecialRulerlineBrush => new SolidColorBrush(Color.FromArgb(255, 51, 51, 51));
        /// <summary>
        /// 标尺栏鼠标位置标志画笔
        /// </summary>
        public static Brush RulerMousePositionMarkBrush => new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));

        /// <summary>
        /// 标尺栏数字文字偏移量
        /// </summary>
        public const float RulerLineTextSpace = 3;
    }
}
