/*
 * Builds a small black, rounded bar that holds a cancel button and an OK button side by side, and
 * re-raises their clicks as its own two events. The constructor sizes and colours the bar first,
 * then builds the buttons and makes them its content. Each button gets its own template built in
 * code. A mouse-over trigger in that template restyles the button's named inner border. A helper
 * also loads a 26×26 image from a URI.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

#pragma warning disable 169, 414, 649

namespace ImageAnnotationTool
{
    /// <summary>
    /// 画笔工具按钮条。
    /// </summary>
    internal class ToolButtonsBar : Border
    {
        /// <summary>
        /// 确认按钮单击事件。
        /// </summary>
        public event RoutedEventHandler BtnOKClick;
        /// <summary>
        /// 取消按钮单击事件。
        /// </summary>
        public event RoutedEventHandler BtnCancleClick;

        public ToolButtonsBar()
        {
            SetToolButtonBarStyle();
            InitToolBarContent();
        }

        private void InitToolBarContent()
        {
            Button btnOK = InitOperateButton("✔");
            Button btnCancle = InitOperateButton("✖");

            // Each call builds a separate template. The template's border has no Background
            // binding, so the buttons' black Background from InitOperateButton never shows; the
            // bar's black shows through until the mouse-over trigger fires.
            btnOK.Template = GetButtonControlTemplate();
            btnCancle.Template = GetButtonControlTemplate();

            btnOK.Click += BtnOK_Click;
            btnCancle.Click += BtnCancle_Click;

            StackPanel rootPanel = new StackPanel()
            {
                Background = Brushes.Transparent,
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            // List order sets left-to-right order in the horizontal panel: ✖ on the left, ✔ on the
            // right.
            List<Button> childrenButtons = new List<Button>
            {
                btnCancle,
                btnOK,
            };
            foreach (Button child in childrenButtons)
            {
                rootPanel.Children.Add(child);
            }
            Child = rootPanel;
        }

        private void SetToolButtonBarStyle()
        {
            // The 65-wide bar holds two 30-wide buttons (60) with 5 to spare, and the 35 height
            // leaves room around the 30-high buttons.
            Height = 35;
            Width = 65;
            this.Cursor = System.Windows.Input.Cursors.Arrow;
            Background = Brushes.Black;
            BorderBrush = Brushes.Black;
            BorderThickness = new Thickness(0);
            CornerRadius = new CornerRadius(5);
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // Passes on the clicked Button as sender, not the bar. If nobody has subscribed,
            // nothing happens.
            BtnOKClick?.Invoke(sender, e);
        }

        private void BtnCancle_Click(object sender, RoutedEventArgs e)
        {
            BtnCancleClick?.Invoke(sender, e);
        }

        /// <summary>
        /// 初始化操作按钮。
        /// </summary>
        public Button InitOperateButton(string imagePath)
        {
            // The string is used directly as text content, so "✔" or "✖" shows as a glyph in white
            // via the inherited Foreground.
            Button btn = new Button()
            {
                Width = 30,
                Height = 30,
                Content = imagePath,
                Background = Brushes.Black,
                Foreground = Brushes.White,
                BorderThickness = new Thickness(0),
            };
            return btn;
        }

        /// <summary>
        /// 初始化按钮背景。
        /// </summary>
        private Image InitButtonBackgroundImage(string imagePath)
        {
            Image img = new Image()
            {
                
            };
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            // RelativeOrAbsolute accepts either path form. The Uri constructor throws on a
            // malformed string. The bitmap is decoded only once EndInit closes the BeginInit
            // block.
            bitmap.UriSource = new Uri(imagePath, UriKind.RelativeOrAbsolute);
            bitmap.EndInit();
            img.Source = bitmap;
            // 26 fits inside the 30×30 button size used by InitOperateButton.
            img.Width = img.Height = 26;
            return img;
        }

        /// <summary>
        /// 获取按钮控件模板。
        /// </summary>
        public ControlTemplate GetButtonControlTemplate()
        {
            // The name "MainContent" is what the trigger setters below target through TargetName.
            FrameworkElementFactory btnMainContentBorder =
                new FrameworkElementFactory(typeof(Border), "MainContent");
            btnMainContentBorder.SetValue(Border.BorderThicknessProperty, new Thickness(0));
            btnMainContentBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(2));

            // The centred Grid keeps the ContentPresenter at its natural size in the middle of the
            // border.
            FrameworkElementFactory childFactory = new FrameworkElementFactory(typeof(Grid));
            childFactory.SetValue(Grid.VerticalAlignmentProperty, VerticalAlignment.Center);
            childFactory.SetValue(Grid.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            childFactory.SetValue(Grid.ShowGridLinesProperty, false);
            FrameworkElementFactory presenterFactory =
                new FrameworkElementFactory(typeof(ContentPresenter));
            childFactory.AppendChild(presenterFactory);
            btnMainContentBorder.AppendChild(childFactory);

            ControlTemplate btnTemplate = new ControlTemplate(typeof(Button));
            // While IsMouseOver is true, the setters apply. When it turns false, the border
            // returns to no background and a corner radius of 2.
            Trigger trigger = new Trigger
            {
                Property = UIElement.IsMouseOverProperty,
                Value = true,
            };
            trigger.Setters.Add(new Setter
            {
                TargetName = "MainContent",
                Property = Border.BackgroundProperty,
                Value = Config.MouseOverButtonBackgroundBrush,
            });
            trigger.Setters.Add(new Setter
            {
                TargetName = "MainContent",
                Property = Border.CornerRadiusProperty,
                Value = new CornerRadius(5),
            });
            // Opacity on the border also dims its content, giving the glyph and the grey
            // background a 0.8 look.
            trigger.Setters.Add(new Setter
            {
                TargetName = "MainContent",
                Property = UIElement.OpacityProperty,
                Value = 0.8,
            });
            btnTemplate.Triggers.Add(trigger);
            btnTemplate.VisualTree = btnMainContentBorder;
            return btnTemplate;
        }
    }
}
