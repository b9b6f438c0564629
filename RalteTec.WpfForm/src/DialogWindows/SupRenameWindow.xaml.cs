/*
 * Renames a SUP group in a dialog. SetGroupModel fills the name box and decodes the group's base64
 * thumbnail into the image view. The save button trims the name and rejects it when it is empty or
 * when the group table's name check fails; otherwise it stores the name in NewName and ends the
 * dialog with a true result. Cancel and close leave NewName as SetGroupModel set it.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RalteTec.WpfForm.KDData;
using RalteTec.WpfForm.Logic;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// SUP重命名弹窗
    /// </summary>
    public partial class SupRenameWindow : Window
    {
        private KDCSUPGroupTableDB GroupTableDB;//SUP数据分组表
        private KDSUPGroupModel GroupModel;
        public string NewName { get; set; }
        public SupRenameWindow()
        {
            InitializeComponent();
            GroupTableDB = new KDCSUPGroupTableDB();
        }
        /// <summary>
        /// A null model is ignored and leaves the fields unset; save reads GroupModel.Rowid, so a
        /// model should be set before the user saves.
        /// </summary>
        public void SetGroupModel(KDSUPGroupModel model)
        {
            if (model != null)
            {
                GroupModel = model;
                SetSupName(model.Name);
                SetThumImage(model.Base64String);
            }
        }
        private void SetSupName(string name)
        {
            txtNewFileName.Text = name;
            NewName = name;
        }
        /// <summary>
        /// Strips any of the listed data-URI prefixes before decoding. The OnLoad cache option
        /// reads the whole stream during EndInit, and Freeze makes the loaded image read-only.
        /// </summary>
        private void SetThumImage(string Base64String)
        {
            if (!string.IsNullOrEmpty(Base64String))
            {
                byte[] bytes = Convert.FromBase64String(Base64String
                    .Replace("data:image/png;base64,", "")
                    .Replace("data:image/jgp;base64,", "")
                    .Replace("data:image/jpg;base64,", "")
                    .Replace("data:image/jpeg;base64,", ""));
                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.StreamSource = new MemoryStream(bytes);
                bi.EndInit();
                bi.Freeze();
                SupImageView.Source = bi;
                SupImageView.UseLayoutRounding = true;
                RenderOptions.SetBitmapScalingMode(SupImageView, BitmapScalingMode.HighQuality);
            }
        }
        /// <summary>
        /// SUP重命名弹窗保存按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSure_Click(object sender, RoutedEventArgs e)
        {
            // Trims both ends and writes the trimmed text back, so the box shows exactly the name
            // that is checked.
            var name = txtNewFileName.Text.TrimEnd().TrimStart();
            txtNewFileName.Text = name;
            if (string.IsNullOrEmpty(name))
            {
                ViewLogic.ShowMessage(this, (string)FindResource("sup_name_input_hint"));
                return;
            }
            // The group's own Rowid goes to the name check. A true result accepts the name; false
            // shows the repeat hint and keeps the dialog open.
            if (GroupTableDB.CheckSupName(name, GroupModel.Rowid))
            {
                NewName = name;
                DialogResult = true;
            }
            else
            {
                ViewLogic.ShowMessage(this, (string)FindResource("sup_name_repeat_hint"));
            }
        }
        /// <summary>
        /// SUP重命名窗口取消事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
