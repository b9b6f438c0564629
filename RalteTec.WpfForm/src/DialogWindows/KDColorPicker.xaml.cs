/*
 * Colour picker dialog that pairs a colour canvas with up to 20 swatch buttons. The constructor
 * fills the swatches from colour strings by position and checks the one equal to the given colour,
 * or otherwise the first. Clicking a swatch checks it and pushes its colour into the canvas.
 * Canvas changes repaint the checked swatch, store its string in tempColorList and update
 * ExSelectedColor. Callers read those after the dialog returns with DialogResult true or false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using RalteTec.WpfForm.UserControls;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// KDColorPicker.xaml 的交互逻辑
    /// </summary>
    public partial class KDColorPicker : Window
    {
        /// <summary>
        /// Indexed like the swatch children: the constructor copies input strings to the same
        /// index, and canvas edits overwrite the slot named by the checked swatch's Tag.
        /// </summary>
        public String[] tempColorList = new String[20];
        private GColorButton selectBtn;
        /// <summary>
        /// Set when a swatch without a colour is clicked and the canvas is not already black; it
        /// suppresses the next canvas change so that swatch stays unpainted.
        /// </summary>
        private Boolean emptyColor = false;
        public KDColorPicker()
        {
            InitializeComponent();
            this.DataContext = this;
        }
        public KDColorPicker(String selectColor, List<string> colorList) : this()
        {
            if (selectColor != null)
            {
                // ConvertFromString accepts named and hex colour strings and returns an object
                // that the cast unboxes.
                Color color = (Color)ColorConverter.ConvertFromString(selectColor);
                colorCanvas.SelectedColor = color;
            }
            GColorButton firstItem = null;
            // A null entry leaves its slot and swatch untouched, and only children that are
            // GColorButton get filled.
            for (int i = 0; i < colorList.Count; i++)
            {
                var item = colorList[i];
                if (item != null)
                {
                    tempColorList[i] = item;
                    if (this.TempColorList.Children[i] is GColorButton colorButton)
                    {
                        if (i == 0)
                        {
                            firstItem = colorButton;
                        }
                        Color c = (Color)ColorConverter.ConvertFromString(item);
                        colorButton.Color = new SolidColorBrush(c);
                        // Matching compares strings exactly, so the same colour written in another
                        // form does not count as a match; a match clears firstItem, so the first
                        // swatch is checked only when nothing matched.
                        if (item == selectColor)
                        {
                            colorButton.IsChecked = true;
                            selectBtn = colorButton;
                            firstItem = null;
                        }
                    }
                }

            }
            if (firstItem != null)
            {
                firstItem.IsChecked = true;
                selectBtn = firstItem;
            }
        }

        private void GColorButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var button = sender as GColorButton;
            // Only the clicked swatch stays checked and becomes the one that canvas edits repaint.
            foreach (GColorButton child in TempColorList.Children)
            {
                if (child == button)
                {
                    child.IsChecked = true;
                    selectBtn = child;
                }
                else
                {
                    child.IsChecked = false;
                }
            }
            if (button != null)
            {
                // A swatch without a brush is treated as opaque black.
                var baseColor = "#FF000000";
                if (button.Color != null)
                {
                    baseColor = button.Color.ToString();
                }
                else
                {
                    if (baseColor != colorCanvas.SelectedColor.ToString())
                    {
                        emptyColor = true;
                    }
                }
                Color color = (Color)ColorConverter.ConvertFromString(baseColor);
                colorCanvas.SelectedColor = color;
                ExSelectedColor = color;
            }
        }

        public static readonly DependencyProperty ExSelectedColorProperty = DependencyProperty.Register(nameof(ExSelectedColor), typeof(Color), typeof(MainWindow), new PropertyMetadata(Colors.Black));

        public Color ExSelectedColor
        {
            get => (Color)GetValue(ExSelectedColorProperty);
            set => SetValue(ExSelectedColorProperty, value);
        }

        private void Cpicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color?> e)
        {
            // Changes made before loading, such as the constructor setting SelectedColor, do not
            // repaint a swatch or set ExSelectedColor.
            if (!this.IsLoaded)
            {
                return;
            }
            if (!emptyColor)
            {
                if (selectBtn != null)
                {
                    selectBtn.Color = new SolidColorBrush(e.NewValue.Value);
                    // Tag holds the swatch's position as a string, which indexes tempColorList.
                    tempColorList[Int32.Parse(selectBtn.Tag as String)] = e.NewValue.Value.ToString();
                }
                ExSelectedColor = e.NewValue.Value;
            }
            else
            {
                emptyColor = false;
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void BtnSure_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
