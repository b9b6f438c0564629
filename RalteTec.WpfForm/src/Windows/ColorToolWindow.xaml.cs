/*
 * A floating colour palette owned by MainWindow that shows the strings in the shared
 * OtherUIConfigModel.TempColors as checkable buttons. Clicking a colour marks it as the only
 * checked button and copies it into MainWindow's colour button, where it is stored, painted and
 * recorded with KDPaletteUtil. Clicking the GNormalButton opens a KDColorPicker dialog. If the
 * dialog is accepted, its list replaces TempColors and the buttons are rebuilt. Closing only hides
 * the window and raises CloseHandler, so one instance is reused. The position after a drag is
 * saved back to the config.
 */
using RalteTec.Model;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.UserControls;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
namespace RalteTec.WpfForm.Windows
{
    /// <summary>
    /// ColorToolWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ColorToolWindow : Window
    {

        /// <summary>
        /// The caller's config object: TempColors supplies the buttons and is replaced by the
        /// picker, and ColorToolStatus and colorPoint are written here.
        /// </summary>
        OtherUIConfigModel otherUIConfig;
        public bool IsLoad { get; private set; }


        private MainWindow mainWindow;
        public ColorToolWindow(Window Owner, OtherUIConfigModel otherUIConfig)
        {
            InitializeComponent();
            this.Owner = Owner;
            this.Closing += ColorToolWindow_Closing;
            this.otherUIConfig = otherUIConfig;
            // Owner must be a MainWindow, or this cast throws InvalidCastException.
            mainWindow = (MainWindow)Owner;
            SetColorPopupColorBtn(null);
        }

        /// <summary>
        /// Rebuilds every button from TempColors and checks the one whose string exactly equals
        /// selectColor; null checks none. Null or empty entries are skipped, and a string
        /// ColorConverter cannot parse throws. Example: ["#FF0000", "", "#00FF00"] with "#00FF00"
        /// gives two buttons, the second checked.
        /// </summary>
        public void SetColorPopupColorBtn(string selectColor)
        {
            KDColorPopupWrap.Children.Clear();
            foreach (var item in otherUIConfig.TempColors)
            {
                if (item != null && item.Length > 0)
                {
                    Color c = (Color)ColorConverter.ConvertFromString(item);
                    GColorButton colorButton = new GColorButton();
                    // The original string is kept so a click passes it on unchanged.
                    colorButton.Tag = item;
                    colorButton.Color = new SolidColorBrush(c);
                    colorButton.Template = (ControlTemplate)this.FindResource("KDColorButtonTemp");
                    colorButton.Style = (Style)this.FindResource("KDColorButtonStyle");
                    if (selectColor != null && selectColor == item)
                    {
                        colorButton.IsChecked = true;
                    }
                    else
                    {
                        colorButton.IsChecked = false;
                    }

                    KDColorPopupWrap.Children.Add(colorButton);

                }
            }
        }


        /// <summary>
        /// A preview handler, so it runs before the child buttons handle the press. Every child is
        /// unchecked first, so at most one button ends up checked.
        /// </summary>
        private void KDColorPopupStackPanel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is GNormalButton)
            {
                openCustomColorPiker();
                return;
            }
            IEnumerator ie = KDColorPopupWrap.Children.GetEnumerator();
            while (ie.MoveNext())
            {
                (ie.Current as GColorButton).IsChecked = false;
            }
            GColorButton colorButton = e.Source as GColorButton;
            if (colorButton != null)
            {
                colorButton.IsChecked = true;
                string code = colorButton.Tag as string;
                if (code != null)
                {
                    mainWindow.btnColor.Tag = code;
                    Color c = (Color)ColorConverter.ConvertFromString(code);
                    // The picked colour is shown as a filled swatch in place of the button's SVG
                    // icon.
                    mainWindow.btnColorBackColor.Background = new SolidColorBrush(c);
                    mainWindow.btnColorBack.Visibility = Visibility.Visible;
                    mainWindow.btnColorSvgBox.Visibility = Visibility.Collapsed;
                    KDPaletteUtil.SetSelectedColor(code, "");
                }
            }
        }

        /// <summary>
        /// Repeats the MainWindow update on release but leaves check states alone.
        /// </summary>
        private void KDColorPopupStackPanel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is GNormalButton)
            {
                openCustomColorPiker();
                return;
            }

            GColorButton colorButton = e.Source as GColorButton;
            if (colorButton != null)
            {
                string code = colorButton.Tag as string;
                if (code != null)
                {
                    mainWindow.btnColor.Tag = code;
                    Color c = (Color)ColorConverter.ConvertFromString(code);
                    mainWindow.btnColorBackColor.Background = new SolidColorBrush(c);
                    mainWindow.btnColorBack.Visibility = Visibility.Visible;
                    mainWindow.btnColorSvgBox.Visibility = Visibility.Collapsed;
                    KDPaletteUtil.SetSelectedColor(code, "");
                }
            }
        }


        private void openCustomColorPiker()
        {
            // The dialog starts from the currently selected colour and the current list.
            KDColorPicker ChemDrawColColorPicker = new KDColorPicker(KDPaletteUtil.GetSelectedColor(""), otherUIConfig.TempColors);
            ChemDrawColColorPicker.Owner = this; //父窗口传递
            // Only an accepted dialog changes anything. TempColors becomes a new copy of the
            // picker's list, and the buttons are rebuilt with the colour stored in btnColor.Tag
            // checked again; a non-string Tag leaves none checked.
            if (ChemDrawColColorPicker.ShowDialog() == true)
            {
                otherUIConfig.TempColors = new List<string>(ChemDrawColColorPicker.tempColorList);
                string code = null;
                if (mainWindow.btnColor.Tag != null && mainWindow.btnColor.Tag is String)
                {
                    code = mainWindow.btnColor.Tag as string;
                }
                SetColorPopupColorBtn(code);
            }
        }




        private void ColorToolWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close keeps the instance alive so ShowChemAttr can show it again.
            e.Cancel = true;
            HideWindow();
        }

        /// <summary>
        /// 显示窗体方法
        /// </summary>
        public void ShowChemAttr()
        {
            this.Show();
        }

        public void HideWindow()
        {
            this.Hide();
            // Subscribers hear of every hide, whether it came from the close button or a system
            // close.
            this.CloseHandler?.Invoke();
        }

      public event ChemAttrCloseHandler CloseHandler;

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Only this button clears ColorToolStatus; a system close hides the window without
            // changing it.
            otherUIConfig.ColorToolStatus = false;
            this.HideWindow();
        }
        private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
                // DragMove returns only when the button is released, so Left and Top here are the
                // final position, truncated to int.
                otherUIConfig.colorPoint = new System.Drawing.Point((int)Left, (int)Top);
            }
        }
    }
}
