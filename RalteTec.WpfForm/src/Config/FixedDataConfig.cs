/*
 * Fixed constants and drawing resources for the editor: zoom limits and step, ruler sizes and
 * spacing, default coordinates, database table names, and the brushes for rulers, boundaries and
 * debug lines. Every value is a constant or a getter with no stored state. Each brush getter
 * builds a new SolidColorBrush on each read (except the transparent one), so a caller can change
 * the brush it gets without affecting other callers.
 */
using System.Windows;

using System.Windows.Media;



namespace RalteTec.WpfForm.Config
{
    /// <summary>

    /// 与编辑器紧密相关的固定数据配置(直尺、窗口边界线)

    /// </summary>
    public static class FixedDataConfig
    {
        #region-----最大最小缩放值-----
        /// <summary>
        /// RichTextBox拷贝粘贴隐藏左边界
        /// </summary>
        public const int RichTextHideLeft = -10000;

        /// <summary>
        /// RichTextBox拷贝粘贴隐藏上边界
        /// </summary>
        public const int RichTextHideTop = -10000;



        /// <summary>

        /// 最大缩放值

        /// </summary>

        public const float MaxScaleValue = 4.0f;



        /// <summary>

        /// 最小缩放值

        /// </summary>

        public const float MinScaleValue = 0.1f;



        /// <summary>

        /// 缩放步长

        /// </summary>

        public const float ScaleStep = 0.2f;

        #endregion



        #region-----默认坐标-----

        /// <summary>

        /// 自动定义单位坐标间隔(像素)

        /// </summary>

        public const float GridlineSpace = 1;



        /// <summary>

        /// 空坐标(0,0 0,0)

        /// </summary>

        public static Point EmptyPoint

        {

            get

            {

                // Point is a value type, so each read hands back an independent origin that a
                // caller can change without side effects.
                return new Point(0, 0);

            }

        }



        /// <summary>

        /// KDAtom表名(在数据库中)

        /// </summary>

        public const string AtomTableName = "GAtom";

        /// <summary>

        /// KDSupAtom表名(在数据库中)

        /// </summary>

        public const string SupTableName = "GSGroupModel";



        #endregion



        #region-----辅助参考线、调试线-----

        /// <summary>

        /// 辅助参考线宽度

        /// </summary>

        public static double AuxiliaryLineWidth

        {

            get

            {

                // Half a unit thick, so reference lines stay thinner than regular strokes at 1:1
                // zoom.
                return 0.5d;

            }

        }



        /// <summary>

        /// 直尺颜色

        /// </summary>

        public static Brush RulerBackgroundColor

        {

            get

            {

                // A new opaque light-grey brush (RGB 245,245,245) on every read; cache the result
                // if it is used inside a tight render loop.
                return new SolidColorBrush(Color.FromArgb(255, 245, 245, 245));

            }

        }



        /// <summary>

        /// 窗口边界线(调试线,矩形边界线)

        /// </summary>

        public static Brush GridlineBrush

        {

            get

            {

                // A new opaque grey brush (RGB 217,217,217) on every read, used for boundary and
                // rectangle debug lines.
                return new SolidColorBrush(Color.FromArgb(255, 217, 217, 217));

            }

        }



        /// <summary>

        /// 原点(0,0)调试线

        /// </summary>

        public static Brush PassBasePointGridlineBrush

        {

            get

            {

                // A darker grey (RGB 102,102,102) than the general gridline brush, so lines
                // through the origin stand out from other boundary lines.
                return new SolidColorBrush(Color.FromArgb(255, 102, 102, 102));

            }

        }



        /// <summary>

        /// 普通直尺线

        /// </summary>

        public static Brush RulerlineBrush

        {

            get

            {

                // Brushes.Transparent is a shared library brush, not a new instance, so anything
                // drawn with it is invisible.
                return Brushes.Transparent;

            }

        }



        /// <summary>

        /// 特殊直尺线

        /// </summary>

        public static Brush SpecialRulerlineBrush

        {

            get

            {

                // A new opaque dark grey (RGB 51,51,51) brush on every read, visible in contrast
                // to the transparent ordinary ruler brush.
                return new SolidColorBrush(Color.FromArgb(255, 51, 51, 51));

            }

        }



        /// <summary>

        /// 直尺移动鼠标标记

        /// </summary>

        public static Brush RulerMousePositionMarkBrush

        {

            get

            {

                // A new opaque black brush on every read, for the marker that follows the mouse
                // along the ruler.
                return new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));

            }

        }

        #endregion



        /// <summary>

        /// 水平直尺的高度

        /// </summary>

        public const float TopRulerHeight = 25;



        /// <summary>

        /// 竖直直尺的宽度

        /// </summary>

        public const float LeftRulerWidth = 25;



        //直尺与Text、最后一个直尺与编辑区域的间距

        public const float RulerLineTextSpace = 3;

        /// <summary>
        /// 化学粘贴操作，原子属性小数保留位数，默认值
        /// </summary>
        public const int ChemistryPasteDefaultDecimalDigit = 5;
    }
}
