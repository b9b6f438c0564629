/*
 * ComboBox subclass that adds a Watermark value and a WatermarkTemplate for presenting it. The
 * static constructor points the default style key at this type, so its look comes from a theme
 * style keyed to WatermarkComboBox and not from the standard ComboBox style.
 */
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.UserControls
{
    public class WatermarkComboBox : ComboBox
    {
        /// <summary>
        /// Typed as object so any content can serve as the watermark; there is no change callback.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark", typeof(object), typeof(WatermarkComboBox),
                new UIPropertyMetadata((PropertyChangedCallback) null));

        /// <summary>
        /// DataTemplate intended to present Watermark; null by default.
        /// </summary>
        public static readonly DependencyProperty WatermarkTemplateProperty =
            DependencyProperty.Register("WatermarkTemplate", typeof(DataTemplate), typeof(WatermarkComboBox),
                new UIPropertyMetadata((PropertyChangedCallback) null));

        /// <summary>
        /// Without a theme style keyed to this type the control gets no template and renders
        /// nothing.
        /// </summary>
        static WatermarkComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WatermarkComboBox),
                new FrameworkPropertyMetadata(typeof(WatermarkComboBox)));
        }

        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public DataTemplate WatermarkTemplate
        {
            get { return (DataTemplate) GetValue(WatermarkTemplateProperty); }
            set { SetValue(WatermarkTemplateProperty, value); }
        }
    }
}
