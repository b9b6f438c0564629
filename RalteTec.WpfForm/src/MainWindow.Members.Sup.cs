using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.KDData;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.WPFCanvasCore;
using System.Linq;
using System.Windows;
using TalleFen;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// MainWindow members for the template tab and the abbreviation (SUP) editor.
    /// </summary>
    public partial class MainWindow
    {
        #region 模板
        /// <summary>
        /// Selects the template tab, or creates it when none is open.
        /// </summary>
        private void OpenTemplateTab()
        {
            var item = allDrawPalettes.FirstOrDefault(s => s.Value.PaletteType == PaletteWrapperType.TemplatePalette);
            if (item.Value != null)
            {
                GetTabByGPalette(item.Value).IsSelected = true;
            }
            else
            {
                CreateTabWidthUI(PaletteWrapperType.TemplatePalette, true);
            }
        }
        #endregion

        #region SUP
        /// <summary>
        /// Fills the abbreviation pop-up (popSup) with the starred abbreviations of the SUP
        /// database.
        /// </summary>
        private void InitSupToolData()
        {
            if (CSUPGroupTableDB == null)
            {
                CSUPGroupTableDB = new KDCSUPGroupTableDB();
            }
            SupListView.Children.Clear();
            foreach (KDSUPGroupModel model in CSUPGroupTableDB.FindAll().Where(s => s.IsDelete != 1 && s.IsCollection == 1))
            {
                var supButton = new SupEleButton();
                supButton.SetSupModel(model);
                supButton.SetRelateParentSup(btnSup);
                supButton.Click_Callback += SupEleButton_Click;
                SupListView.Children.Add(supButton);
            }
        }

        /// <summary>
        /// An abbreviation of the pop-up becomes the tool of btnSup.
        /// </summary>
        private void SupEleButton_Click(GElementButton button)
        {
            foreach (var child in SupListView.Children)
            {
                if (child is SupEleButton supButton)
                {
                    supButton.SetChecked(false);
                }
            }
            button.IsChecked = true;
            btnSup.Tag = button.Tag;
            ChoseElement(btnSup, null);
            popSup.IsOpen = false;
        }

        /// <summary>
        /// "Edit" in the abbreviation pop-up opens the SUP tab; selecting it shows the editor pane.
        /// </summary>
        private void BtnEditSup_Click(object sender, RoutedEventArgs e)
        {
            popSup.IsOpen = false;
            if (!PermissionManager.CheckEditSupPermission(this))
            {
                return;
            }
            var item = allDrawPalettes.FirstOrDefault(s => s.Value.PaletteType == PaletteWrapperType.SupPalette);
            if (item.Value != null)
            {
                GetTabByGPalette(item.Value).IsSelected = true;
            }
            else
            {
                CreateTabWidthUI(PaletteWrapperType.SupPalette, true);
            }
        }

        private void BtnSupAdd_Click(object sender, RoutedEventArgs e)
        {
            if (CheckChangSup())
            {
                addNewSup(false);
            }
        }

        private void btnSupClose_Click(object sender, RoutedEventArgs e)
        {
            GetSupTabDocument()?.Close();
        }

        /// <summary>
        /// 显示SUP右侧编辑界面
        /// </summary>
        private void ShowSupEditPanel()
        {
            if (CSUPGroupTableDB == null)
            {
                CSUPGroupTableDB = new KDCSUPGroupTableDB();
            }
            TemplateScroller.Visibility = Visibility.Collapsed;
            mainContentGridCol1.Width = new GridLength(60.0, GridUnitType.Star);
            mainContentGridCol2.Width = new GridLength(40.0, GridUnitType.Star);
            mainContentGridCol2.MinWidth = RightMinWidth;
            SupRightEditPane.Visibility = Visibility.Visible;
            if (SupEditListView.Children.Count == 0)
            {
                initSupEditListView();
            }
        }

        /// <summary>
        /// Hides the SUP pane. isClosing (the SUP tab closes) also ends the current edit.
        /// </summary>
        private void HideSupEditPanel(bool isClosing)
        {
            if (SupRightEditPane.Visibility == Visibility.Visible)
            {
                SupRightEditPane.Visibility = Visibility.Collapsed;
                if (structAndCloudPanel.Visibility != Visibility.Visible && TemplateScroller.Visibility != Visibility.Visible)
                {
                    mainContentGridCol1.Width = new GridLength(100, GridUnitType.Star);
                    mainContentGridCol2.Width = new GridLength(0, GridUnitType.Star);
                    mainContentGridCol2.MinWidth = 0;
                }
            }
            if (isClosing)
            {
                EditSupModel = null;
                SupEditListView.Children.Clear();
            }
        }

        /// <summary>
        /// A new, not yet stored abbreviation (Rowid -1): the rename dialog names it, and save
        /// stores the drawing on the palette at once.
        /// </summary>
        private void addNewSup(bool save)
        {
            var model = new KDSUPGroupModel
            {
                Rowid = -1,
                Name = "",
                IsCustomize = true,
                CanEdit = 1
            };
            EditSupName(model, true, save);
        }

        private bool SaveEnable()
        {
            return IsSaveAvailable;
        }

        /// <summary>
        /// An abbreviation needs a structure on the SUP palette.
        /// </summary>
        private bool SUPSaveEnable()
        {
            return KDPaletteUtil.HaveStruct(CurrentPalletePid);
        }

        /// <summary>
        /// Before another abbreviation is edited: unsaved changes are saved, dropped or the switch
        /// is cancelled (false).
        /// </summary>
        private bool CheckChangSup()
        {
            if (EditSupModel == null || !IsTabChanged(GetSupTabDocument()))
            {
                return true;
            }
            ThreeButtonConfirmWindow confirm = new ThreeButtonConfirmWindow
            {
                Owner = this,
                SureButton1Text = (string)FindResource("saveCloseButton1"),
                SureButton2Text = (string)FindResource("saveCloseButton2"),
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            confirm.ConfirmTipText = string.Format((string)FindResource("saveCloseConfirm"), EditSupModel.Name);
            confirm.ShowDialog();
            if (confirm.ClickedButton == ThreeButtonWindowClickButton.CancelButton)
            {
                return false;
            }
            if (confirm.ClickedButton == ThreeButtonWindowClickButton.Button1)
            {
                SupSave();
            }
            return true;
        }

        private KDLayoutDocument GetSupTabDocument()
        {
            var item = allDrawPalettes.FirstOrDefault(s => s.Value.PaletteType == PaletteWrapperType.SupPalette);
            return item.Value != null ? GetTabByGPalette(item.Value) : null;
        }

        /// <summary>
        /// The chosen abbreviation becomes the edited one and its drawing fills the SUP palette.
        /// </summary>
        private void SetEditSup(KDSUPGroupModel model)
        {
            EditSupModel = model;
            KDLayoutDocument document = GetSupTabDocument();
            if (document == null)
            {
                return;
            }
            string paletteId = GetPaletteByDocument(document).PaletteId;
            string json = string.IsNullOrEmpty(model.kdxFileBytes) ? "" : Base64ToKDJson(model.kdxFileBytes);
            KDPaletteUtil.UpdateFileContent(json, string.IsNullOrEmpty(json) ? "" : KDPaletteUtil.GetFormatValue(paletteId), paletteId);
            KDPaletteUtil.IsSaveFile(true, paletteId);
            SetTabChangedState(false);
        }

        /// <summary>
        /// After a language change the abbreviation lists are built again.
        /// </summary>
        private void SetCustomSupMenuLanguage()
        {
            InitSupToolData();
            if (SupRightEditPane.Visibility == Visibility.Visible)
            {
                initSupEditListView();
            }
        }
        #endregion
    }
}
