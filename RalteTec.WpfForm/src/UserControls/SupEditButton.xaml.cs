/*
 * Shows one group model as a card with a thumbnail, a name and a star for its collected state. It
 * also attaches a right-click menu whose entries raise events carrying this control and the stored
 * model. Callers pass the model to SetSupModel, which fills the image, text and star and keeps the
 * model for later events. SetCollect and SetChecked switch which menu entries are visible. The
 * control's own handlers never change the model or the star.
 */
using RalteTec.WpfForm.KDData;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MessageBox = System.Windows.MessageBox;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// SupEditButton.xaml 的交互逻辑
    /// </summary>
    public partial class SupEditButton : UserControl 
    {
        /// <summary>
        /// Each event passes this control and the model last given to SetSupModel; before that call
        /// the model argument is null.
        /// </summary>
        public event Action<SupEditButton, KDSUPGroupModel> DeleteClick_Callback;
        public event Action<SupEditButton, KDSUPGroupModel> EditClick_Callback;
        public event Action<SupEditButton, KDSUPGroupModel> RenameClick_Callback;
        public event Action<SupEditButton, KDSUPGroupModel> StarClick_Callback;

        KDSUPGroupModel supModel;

        /// <summary>
        /// SetCollect writes this value. The star menu entries never change it themselves, so a
        /// StarClick_Callback handler must call SetCollect to update the star and the menu.
        /// </summary>
        public bool IsCollect
        {
            get { return (bool)GetValue(IsCollectProperty); }
            set { SetValue(IsCollectProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsCollect.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsCollectProperty =
            DependencyProperty.RegisterAttached("IsCollect", typeof(bool), typeof(SupEditButton), new FrameworkPropertyMetadata(false));
        
        public SupEditButton()
        {
            InitializeComponent();
            // The menu is built once per control. FindResource throws when a header or template
            // key cannot be resolved, so a missing resource makes construction fail.
            initMenu();
        }

        ContextMenu ContextMenuRight;
        MenuItem EditMenu;
        MenuItem DeleteMenu;
        MenuItem CollectMenu;
        MenuItem CollectCancelMenu;
        MenuItem RenameMenu;

        /// <summary>
        /// Both collect entries route to BtnStar_Click, so the event alone does not say whether to
        /// set or cancel. SetCollect keeps exactly one of them visible, and IsCollect tells which
        /// action the click meant.
        /// </summary>
        private void initMenu()
        {
            ContextMenuRight = new System.Windows.Controls.ContextMenu();

            EditMenu = new MenuItem();
            EditMenu.Header = (string)FindResource("sup_menu_edit");
            EditMenu.Template = (ControlTemplate)FindResource("SupMenuItem");
            EditMenu.Click += BtnEdit_Click;
            EditMenu.Height = 20;
            ContextMenuRight.Items.Add(EditMenu);

            RenameMenu = new MenuItem();
            RenameMenu.Header = (string)FindResource("sup_menu_rename");
            RenameMenu.Click += BtnRename_Click;
            RenameMenu.Height = 20;
            RenameMenu.Template = (ControlTemplate)FindResource("SupMenuItem");
            ContextMenuRight.Items.Add(RenameMenu);

            CollectMenu = new MenuItem();
            CollectMenu.Header = (string)FindResource("sup_menu_collect_set");
            CollectMenu.Click += BtnStar_Click;
            CollectMenu.Height = 20;
            CollectMenu.Template = (ControlTemplate)FindResource("SupMenuItem");
            ContextMenuRight.Items.Add(CollectMenu);

            CollectCancelMenu = new MenuItem();
            CollectCancelMenu.Header = (string)FindResource("sup_menu_collect_cancel");
            CollectCancelMenu.Click += BtnStar_Click;
            CollectCancelMenu.Height = 20;
            CollectCancelMenu.Template = (ControlTemplate)FindResource("SupMenuItem");
            ContextMenuRight.Items.Add(CollectCancelMenu);

            DeleteMenu = new MenuItem();
            DeleteMenu.Header = (string)FindResource("sup_menu_delate");
            DeleteMenu.Click += BtnDelete_Click;
            DeleteMenu.Height = 20;
            DeleteMenu.Template = (ControlTemplate)FindResource("SupMenuItem");
            ContextMenuRight.Items.Add(DeleteMenu);

            this.ContextMenu = ContextMenuRight;
        }

        /// <summary>
        /// Checking collapses the edit panel and hides Edit from the menu. Unchecking restores only
        /// the Edit entry; the panel stays as it was until other code shows it.
        /// </summary>
        public void SetChecked(bool isChecked)
        {
            if (isChecked)
            {
                SupButton.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1698FF"));
                SupEditPanel.Visibility = Visibility.Collapsed;
                EditMenu.Visibility = Visibility.Collapsed;
            }
            else
            {
                SupButton.BorderBrush = new SolidColorBrush(Colors.Transparent);
                EditMenu.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The model is kept both in a field and in Tag. An IsCollection of 1 marks the card
        /// collected, and any other value, such as 0 or 2, clears the star.
        /// </summary>
        public void SetSupModel(KDSUPGroupModel gSGroupModel)
        {
            supModel = gSGroupModel;
            this.Tag = gSGroupModel;
            SetThumImage(gSGroupModel.Base64String);
            SetName(gSGroupModel.Name);
            SetCollect(gSGroupModel.IsCollection == 1 ? true : false);
        }

        /// <summary>
        /// Null or empty input leaves the current thumbnail unchanged. The listed data-URI prefixes
        /// are stripped first. Any remaining text that is not valid Base64 makes
        /// Convert.FromBase64String throw FormatException, and nothing here catches it.
        /// </summary>
        public void SetThumImage(string Base64String)
        {
            if (!string.IsNullOrEmpty(Base64String))
            {
                // This assumes the button content is a StackPanel with the Image at index 0; any
                // other layout gives null here and a NullReferenceException below.
                Image image = (this.SupButton.Content as StackPanel).Children[0] as Image;
                byte[] imgByte = Convert.FromBase64String(Base64String.Replace("data:image/png;base64,", "").Replace("data:image/jgp;base64,", "").Replace("data:image/jpg;base64,", "").Replace("data:image/jpeg;base64,", ""));
                BitmapImage bmpImage = new BitmapImage();
                bmpImage.BeginInit();
                // OnLoad reads the whole stream during EndInit. Freeze then makes the bitmap
                // read-only, so it can be used from other threads.
                bmpImage.CacheOption = BitmapCacheOption.OnLoad;
                bmpImage.StreamSource = new MemoryStream(imgByte);
                bmpImage.EndInit();
                bmpImage.Freeze();
                image.Source = bmpImage;

                image.UseLayoutRounding = true;
                RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.HighQuality);
            }
        }

        public void SetCollect(bool isCollect)
        {
            IsCollect = isCollect;
            if (isCollect)
            {
                SupStarImg.Visibility = Visibility.Visible;
                CollectCancelMenu.Visibility = Visibility.Visible;
                CollectMenu.Visibility = Visibility.Collapsed;
            }
            else
            {
                SupStarImg.Visibility = Visibility.Collapsed;
                CollectCancelMenu.Visibility = Visibility.Collapsed;
                CollectMenu.Visibility = Visibility.Visible;
            }
        }


        public void SetName(string name)
        {
            // Same layout assumption as SetThumImage, with the TextBlock at index 1.
            TextBlock textBlock = (this.SupButton.Content as StackPanel).Children[1] as TextBlock;
            textBlock.Text = name;
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (EditClick_Callback != null)
            {
                EditClick_Callback(this, this.supModel);
            }
        }

        private void BtnRename_Click(object sender, RoutedEventArgs e)
        {
            if (RenameClick_Callback != null)
            {
                RenameClick_Callback(this, this.supModel);
            }
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (DeleteClick_Callback != null)
            {
                DeleteClick_Callback(this, this.supModel);
            }
        }

        private void SupButton_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void SupEditPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            SupEditPanel.Visibility = Visibility.Collapsed;
        }

        private void BtnStar_Click(object sender, RoutedEventArgs e)
        {
            if (StarClick_Callback != null)
            {
                StarClick_Callback(this, this.supModel);
            }
        }
    }
}
