/*
 * Shows a group model's thumbnail and name inside an inner GElementButton. It reports clicks
 * through Click_Callback, passing the GElementButton that was hit. SetSupModel also marks the
 * inner button with the model as Tag and "GSUPTool" as its tool type. Callers can use those two
 * values to tell what the button represents.
 */
using RalteTec.Common;
using RalteTec.WpfForm.KDData;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using RalteTec.WpfForm;
using Image = System.Windows.Controls.Image;
using System.Windows.Media.Imaging;
using System.Windows.Input;

namespace RalteTec.WpfForm.UserControls
{
	/// <summary>
	/// SupEleButton.xaml 的交互逻辑
	/// </summary>
	public partial class SupEleButton : System.Windows.Controls.UserControl 
    {
        public event Action<GElementButton> Click_Callback;

        public SupEleButton()
        {
            InitializeComponent();
        }

        public void SetRelateParentSup(GElementButton obj)
        {
            SupButton.RelateParent = obj;
        }

        public void SetChecked(bool isChecked)
        {
            SupButton.IsChecked = isChecked;
        }

        public void SetSupModel(KDSUPGroupModel gSGroupModel)
        {
            StackPanel stackPanel = this.SupButton.Content as StackPanel;
            Image image = stackPanel.Children[0] as Image;
            TextBlock textBlock = stackPanel.Children[1] as TextBlock;

            // One try block covers both steps. A bad Base64 string that throws during decoding
            // therefore also skips the name, Tag and GBaseToolType assignments, and the exception
            // is swallowed.
            try
            {
                if (!string.IsNullOrEmpty(gSGroupModel.Base64String))
                {
                    byte[] imgByte = Convert.FromBase64String(gSGroupModel.Base64String.Replace("data:image/png;base64,", "").Replace("data:image/jgp;base64,", "").Replace("data:image/jpg;base64,", "").Replace("data:image/jpeg;base64,", ""));
                    BitmapImage bmpImage = new BitmapImage();
                    bmpImage.BeginInit();
                    bmpImage.CacheOption = BitmapCacheOption.OnLoad;
                    bmpImage.StreamSource = new MemoryStream(imgByte);
                    bmpImage.EndInit();
                    bmpImage.Freeze();
                    image.Source = bmpImage;
                    image.UseLayoutRounding = true;
                    RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.HighQuality);
                }
                // Tag and GBaseToolType are set only for a non-empty name, so a model without a
                // name leaves the inner button untagged.
                if (!string.IsNullOrEmpty(gSGroupModel.Name))
                {
                    textBlock.Text = gSGroupModel.Name;
                    string key = gSGroupModel.Name.Replace('-', '_');
                    SupButton.Tag = gSGroupModel;
                    SupButton.GBaseToolType = "GSUPTool";
                }
            }
            catch (Exception e)
            {
                string t = e.Message;
            }
        }

        private void SupButton_Click(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the element where the click began. The callback fires only when
            // that element is itself a GElementButton.
            var btn = e.OriginalSource as GElementButton;
            if (btn != null)
            {
                if (Click_Callback != null)
                {
                    Click_Callback(btn);
                }
            }
        }

        private void SupButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Here sender is the element the handler is attached to, so the check passes whenever
            // this handler is wired to a GElementButton.
            var btn = sender as GElementButton;
            if (btn != null)
            {
                if (Click_Callback != null)
                {
                    Click_Callback(btn);
                }
            }
        }
    }
}
