// Stand-in for the Xceed WPF toolkit's ColorCanvas (namespace Xceed.Wpf.Toolkit), which NuGet does
// not serve here. In place of the toolkit's colour spectrum it offers a text box holding the
// selected colour as #AARRGGBB; a colour typed there becomes SelectedColor when the box loses focus,
// and every change of SelectedColor raises SelectedColorChanged.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class ColorCanvas : Control
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(nameof(SelectedColor), typeof(Color?), typeof(ColorCanvas),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(nameof(SelectedColorChanged), RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<Color?>), typeof(ColorCanvas));

        private readonly TextBox colorText = new TextBox { MinWidth = 120 };

        public ColorCanvas()
        {
            colorText.Text = SelectedColor?.ToString();
            colorText.LostFocus += ColorText_LostFocus;
            AddVisualChild(colorText);
        }

        public event RoutedPropertyChangedEventHandler<Color?> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        public Color? SelectedColor
        {
            get => (Color?)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index)
        {
            return colorText;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            colorText.Measure(constraint);
            return colorText.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            colorText.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        private void ColorText_LostFocus(object sender, RoutedEventArgs e)
        {
            // Text that names no colour is replaced by the selected colour again.
            try
            {
                if (ColorConverter.ConvertFromString(colorText.Text) is Color color)
                {
                    SelectedColor = color;
                }
            }
            catch (FormatException)
            {
            }
            colorText.Text = SelectedColor?.ToString();
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorCanvas canvas = (ColorCanvas)d;
            canvas.colorText.Text = ((Color?)e.NewValue)?.ToString();
            canvas.RaiseEvent(new RoutedPropertyChangedEventArgs<Color?>((Color?)e.OldValue, (Color?)e.NewValue, SelectedColorChangedEvent));
        }
    }
}
