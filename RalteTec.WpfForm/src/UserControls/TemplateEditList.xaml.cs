/*
 * Code-behind for a section panel of template slots. spTempList holds StackPanel rows of
 * GElementButton slots, and each slot's content is a StackPanel whose first child is an Image
 * showing either a template logo or the add icon. The host sets the section with SetSectionModel,
 * fills the slots with ChangeData, and then hears about clicks, deletes, renames and show toggles
 * through events that always carry that section. currentBtn is the one selected slot. ChangeData
 * sets it, and TemplateButton_Click and ChangeCurrentData rely on it. Slot buttons hold their
 * index as a string Tag, which is parsed to an int before being reported.
 */
using RalteTec.WpfForm.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// TemplateEditList.xaml 的交互逻辑
    /// </summary>
    public partial class TemplateEditList : UserControl
    {
        /// <summary>
        /// Slot whose thumbnail ChangeCurrentData repaints; TemplateButton_Click
        /// dereferences it, so ChangeData must run first to set it.
        /// </summary>
        private GElementButton currentBtn;

        /// <summary>
        /// Passed as the first argument of every event. It stays null until SetSectionModel is
        /// called, and spTempListTitle_LostFocus reads its name, so it must be set before the title
        /// can lose focus.
        /// </summary>
        private KDTempSectionModel currentSectionModel;
        public TemplateEditList()
        {
            InitializeComponent();
            // InitMenu walks the children that InitializeComponent creates from XAML, so it has to
            // run after it.
            InitMenu();
        }

        /// <summary>
        /// Gives each slot button a one-item Delete context menu. The item copies the button's Tag
        /// at this point, so DeleteMenu_Click can report the slot index; a Tag changed later is not
        /// seen by the menu.
        /// </summary>
        void InitMenu()
        {
            for (int index = 0; index < spTempList.Children.Count; index++)
            {
                StackPanel spContent = spTempList.Children[index] as StackPanel;
                if (spContent == null)
                {
                    // A child of spTempList that is not a StackPanel stops the whole walk, so
                    // later rows get no menus.
                    return;
                }
                for (int contentIndex = 0; contentIndex < spContent.Children.Count; contentIndex++)
                {
                    GElementButton timerBtn = spContent.Children[contentIndex] as GElementButton;
                    if (timerBtn != null)
                    {
                        ContextMenu menu = new ContextMenu();
                        MenuItem deleteMenu = new MenuItem();
                        // FindResource throws if the "Delete" string or the "SupMenuItem" template
                        // resource is not found.
                        deleteMenu.Header = FindResource("Delete") as string;
                        deleteMenu.Template = FindResource("SupMenuItem") as ControlTemplate;
                        deleteMenu.Click += DeleteMenu_Click;
                        deleteMenu.Height = 20;
                        deleteMenu.MinWidth = 50;
                        deleteMenu.Tag = timerBtn.Tag;
                        menu.Items.Add(deleteMenu);
                        timerBtn.ContextMenu = menu;
                    }
                }
            }
        }

        /// <summary>
        /// Reports the deleted slot index from the menu item's Tag and repaints the right-clicked
        /// slot, the menu's PlacementTarget, with the add icon.
        /// </summary>
        private void DeleteMenu_Click(object sender, RoutedEventArgs e)
        {
            MenuItem currentItem = e.OriginalSource as MenuItem;
            if (DeleteMenuButton != null)
            {
                // The Tag must be a string holding an integer, or the cast or the parse throws
                // before the event is raised.
                var tagValue = int.Parse((string)currentItem.Tag);
                DeleteMenuButton?.Invoke(currentSectionModel,tagValue);
                // The menu item's parent is its ContextMenu, and PlacementTarget is the slot
                // button that was right-clicked, which need not be currentBtn.
                GElementButton clickedBtn = ((ContextMenu)currentItem.Parent).PlacementTarget as GElementButton;
                StackPanel spChildContent = clickedBtn.Content as StackPanel;
                if (spChildContent == null)
                {
                    return;
                }
                // As in ChangeData, the Image is taken to be the first child of the slot's content
                // panel.
                Image img = spChildContent.Children[0] as Image;
                img.Source = new BitmapImage(new Uri("../Images/Template/btn_add_nor.png", UriKind.Relative));
                RenderOptions.SetBitmapScalingMode(img, BitmapScalingMode.HighQuality);
            }
        }

        public void SetSectionModel(KDTempSectionModel model)
        {
            currentSectionModel = model;
        }

        public KDTempSectionModel GetSectionModel()
        {
            return currentSectionModel;
        }

        /// <summary>
        /// Expands or collapses the slot list. show_Btn's checked state follows it, and the edit
        /// and delete buttons are shown only while the list is visible.
        /// </summary>
        public void ChangeVisibility(Visibility visibility)
        {
            spTempList.Visibility = visibility;
            if (visibility == Visibility.Visible)
            {
                show_Btn.IsChecked = true;
                Edit_Btn.Visibility = Visibility.Visible;
                Template_Del_Btn.Visibility = Visibility.Visible;
            }
            else
            {
                show_Btn.IsChecked = false;
                Edit_Btn.Visibility = Visibility.Collapsed;
                Template_Del_Btn.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Repaints only the selected slot. addImage true puts back the add icon and ignores model;
        /// false shows model.Logo, so model must then be non-null. Nothing happens until ChangeData
        /// has set currentBtn.
        /// </summary>
        public void ChangeCurrentData(KDTemplateModel model, bool addImage)
        {
            if (currentBtn == null)
            {
                return;
            }
            StackPanel spChildContent = currentBtn.Content as StackPanel;
            if (spChildContent == null)
            {
                return;
            }
            Image img = spChildContent.Children[0] as Image;
            if (addImage)
            {
                img.Source = new BitmapImage(new Uri("../Images/Template/btn_add_nor.png", UriKind.Relative));
            }
            else
            {
                img.Source = model.Logo;
            }
            
            RenderOptions.SetBitmapScalingMode(img, BitmapScalingMode.HighQuality);
        }

        /// <summary>
        /// Paints the slots in row-major order from list. Example: with 2 models and 3 rows of 4
        /// buttons, index runs from 0 to 11; slots 0 and 1 get their logos (or the add icon if Logo
        /// is null), and slots 2 to 11 get the add icon.
        /// </summary>
        public void ChangeData(List<KDTemplateModel> list,bool refresh)
        {
            // index counts slots across all rows, so list[k] goes to the k-th button overall, not
            // the k-th in its row.
            int index = 0;
            for (int i = 0; i < spTempList.Children.Count; i++)
            {
                StackPanel spContent = spTempList.Children[i] as StackPanel;
                if (spContent == null)
                {
                    return;
                }
                for (int j = 0; j < spContent.Children.Count; j++)
                {
                    GElementButton timerBtn = spContent.Children[j] as GElementButton;
                    // Every child of a row is taken to be a GElementButton with a StackPanel as
                    // its content; a slot whose content is some other type ends the whole pass.
                    StackPanel spChildContent = timerBtn.Content as StackPanel;
                    if (spChildContent == null)
                    {
                        return;
                    }
                    Image img = spChildContent.Children[0] as Image;
                    // The non-short-circuit | evaluates both operands. Selection is reset to slot
                    // 0, and the other slots are unchecked, on the first fill or when refresh is
                    // true; otherwise the existing selection and checked states are kept.
                    if (currentBtn == null | refresh)
                    {
                        if (index == 0)
                        {
                            timerBtn.IsChecked = true;
                            currentBtn = timerBtn;
                        }
                        else
                        {
                            timerBtn.IsChecked = false;
                        }
                    } 
                    // A list shorter than the slot count leaves the remaining slots showing the
                    // add icon. Entries beyond the slot count are ignored.
                    if (index < list.Count)
                    {
                        var model = list[index];
                        if (model.Logo != null)
                        {
                            img.Source = model.Logo;
                        }
                        else
                        {
                            img.Source = new BitmapImage(new Uri("../Images/Template/btn_add_nor.png", UriKind.Relative));
                        }
                    }
                    else
                    {
                        img.Source = new BitmapImage(new Uri("../Images/Template/btn_add_nor.png", UriKind.Relative));
                    }
                    RenderOptions.SetBitmapScalingMode(img, BitmapScalingMode.HighQuality);
                    index++;
                }
            }
            
        }

        /// <summary>
        /// Sets the title text without raising TextKeyDown.
        /// </summary>
        public void ChangeText(string text)
        {
            spTempListTitle.Text = text;
        }

        /// <summary>
        /// Enters title editing in code. Focus and select-all are queued at Background priority, so
        /// they run after higher-priority dispatcher work on the TextBox that has just been
        /// enabled.
        /// </summary>
        public void ChangeFocus()
        {
            spTempListTitle.IsEnabled = true;
            Edit_Btn.Visibility = Visibility.Collapsed;
            Template_Del_Btn.Visibility = Visibility.Collapsed;
            show_Btn.IsChecked = true;
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,new Action(()=> {
                Keyboard.Focus(spTempListTitle);
                spTempListTitle.Select(0, spTempListTitle.Text.Length);
            }));
        }

        /// <summary>
        /// Moves the checked state from the previous slot to the clicked one and reports that
        /// slot's parsed Tag. currentBtn must already be set by ChangeData, because it is
        /// dereferenced first.
        /// </summary>
        private void TemplateButton_Click(object sender, RoutedEventArgs e)
        {
            currentBtn.IsChecked = false;
            // OriginalSource is the element that raised the Click, which is assumed to be the slot
            // button itself.
            GElementButton clickedBtn = e.OriginalSource as GElementButton;
            this.currentBtn = clickedBtn;
            this.currentBtn.IsChecked = true;
            if (ClickButton != null)
            {
                var tagValue = int.Parse((string)clickedBtn.Tag);
                ClickButton?.Invoke(currentSectionModel, tagValue);
            }
        }

        /// <summary>
        /// Asks the host to delete the whole section; the control itself changes nothing.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (DeleteButton != null)
            {
                DeleteButton?.Invoke(currentSectionModel);
            }
        }

        /// <summary>
        /// Raised with the section and the clicked slot index.
        /// </summary>
        public event Action<KDTempSectionModel, int> ClickButton;

        /// <summary>
        /// Raised with the section when the section delete button is clicked.
        /// </summary>
        public event Action<KDTempSectionModel> DeleteButton;

        /// <summary>
        /// Raised with the section and the slot index taken from the context menu item's Tag.
        /// </summary>
        public event Action<KDTempSectionModel, int> DeleteMenuButton;

        /// <summary>
        /// Edit button handler. It unchecks the edit toggle so it does not stay pressed, then
        /// enables the title and focuses it right away, unlike the deferred focus in ChangeFocus.
        /// </summary>
        private void TemplateEdit_Click(object sender, RoutedEventArgs e)
        {
            GElementButton currentBtn = e.OriginalSource as GElementButton;
            currentBtn.IsChecked = false;
            spTempListTitle.IsEnabled = true;
            Edit_Btn.Visibility = Visibility.Collapsed;
            Template_Del_Btn.Visibility = Visibility.Collapsed;
            Keyboard.Focus(spTempListTitle);
            spTempListTitle.Select(0, spTempListTitle.Text.Length);
        }

        /// <summary>
        /// Carries the edited title. Enter always raises it; losing focus raises it only when the
        /// text differs from the section's name.
        /// </summary>
        public event Action<KDTempSectionModel, string> TextKeyDown;

        /// <summary>
        /// Enter ends editing. The edit and delete buttons return only if the list is expanded. The
        /// title is disabled and focus is moved to XuNiBox before the event is raised.
        /// </summary>
        private void spTempListTitle_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            if (e.Key == Key.Return)
            {
                if (spTempList.Visibility == Visibility.Visible)
                {
                    Edit_Btn.Visibility = Visibility.Visible;
                    Template_Del_Btn.Visibility = Visibility.Visible;
                }
                spTempListTitle.IsEnabled = false;
                Keyboard.Focus(XuNiBox);
                if (TextKeyDown != null)
                {
                    TextKeyDown?.Invoke(currentSectionModel, textBox.Text);
                }
            }
        }

        private void TemplateShow_Click(object sender, RoutedEventArgs e)
        {
            ShowSectionCallback();
        }

        public event Action<KDTempSectionModel, bool> ShowCallback;

        /// <summary>
        /// Reports whether the list is visible now (true when expanded). It does not toggle
        /// anything, so any change of visibility is left to the handler.
        /// </summary>
        private void ShowSectionCallback()
        {
            bool visibility = false;
            if (spTempList.Visibility == Visibility.Visible)
            {
                visibility = true;
            }
            ShowCallback?.Invoke(currentSectionModel, visibility);
        }

        /// <summary>
        /// Unchecks the clicked toggle so it acts as a momentary button, then reports like
        /// TemplateShow_Click.
        /// </summary>
        private void TextBackground_Btn_Click(object sender, RoutedEventArgs e)
        {
            Console.WriteLine(e);
            GElementButton currentBtn = e.OriginalSource as GElementButton;
            currentBtn.IsChecked = false;
            ShowSectionCallback();
        }

        /// <summary>
        /// Ends editing when the title loses focus. Unlike the Enter path, it shows the edit and
        /// delete buttons whether or not the list is expanded.
        /// </summary>
        private void spTempListTitle_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            Edit_Btn.Visibility = Visibility.Visible;
            Template_Del_Btn.Visibility = Visibility.Visible;
            spTempListTitle.IsEnabled = false;
            if (textBox.Text != currentSectionModel.name)
            {
                if (TextKeyDown != null)
                {
                    TextKeyDown?.Invoke(currentSectionModel, textBox.Text);
                }
            }
        }

        /// <summary>
        /// Keeps the edit and delete buttons hidden for as long as the title has focus.
        /// </summary>
        private void spTempListTitle_GotFocus(object sender, RoutedEventArgs e)
        {
            Edit_Btn.Visibility = Visibility.Collapsed;
            Template_Del_Btn.Visibility = Visibility.Collapsed;
        }
    }
}
