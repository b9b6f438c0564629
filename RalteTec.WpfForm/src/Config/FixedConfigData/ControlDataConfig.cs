/*
 * Holds fixed UI values: the opacity for disabled controls, the coordinates used to hide the rich
 * text box, and the default decimal digits for chemistry paste.
 */
using RalteTec.WpfForm.WPFCanvasCore;
using System.Windows;

namespace RalteTec.WpfForm.Config.FixedConfigData
{
    /// <summary>
    /// 内部控件的其他选项值
    /// </summary>
    internal class ControlDataConfig
    {
        /// <summary>
        /// 不可编辑控件的不透明度
        /// </summary>
        public static double ControlDisabledOpacity => 0.6;

        public const int RichTextHideLeft = -10000;
        public const int RichTextHideTop = -10000;

        public const int ChemistryPasteDefaultDecimalDigit = 5;
    }
}
