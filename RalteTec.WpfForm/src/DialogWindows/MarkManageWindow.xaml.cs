/*
 * Dialog that edits the marks of one file against a working list where each mark is Original,
 * Added or Deleted. Deleting an Original mark only flags it, while deleting an Added mark removes
 * it, so the caller can tell both kinds of change apart. BindingMarkedMarks rebuilds the displayed
 * list from the non-deleted entries and then clears the input and enforces a limit of six visible
 * marks. Typed text fills a suggestion popup through the FetchFilterMarksList event, and choosing
 * a suggestion or pressing Return adds a new mark. FinalMarksList returns copies of the result
 * once the dialog closes.
 */
using RalteTec.Common;
using RalteTec.Model;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.PublicClass;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// MarkManageWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MarkManageWindow
    {
        private readonly int fileId;

        /// <summary>
        /// Working list including Deleted entries. The second constructor replaces it with the
        /// caller's own list, so edits change that list and its items directly.
        /// </summary>
        private readonly List<FileMarkItemModel> fileMarksList = new List<FileMarkItemModel>();

        /// <summary>
        /// Subset of the working list shown in the UI, without Deleted entries. It is the same list
        /// object each time, so the view has to be refreshed after it is rebuilt.
        /// </summary>
        private readonly List<FileMarkItemModel> fileMarksViewList = new List<FileMarkItemModel>();

        /// <summary>
        /// Supplies suggestions for the typed text; with no subscriber, the popup stays closed.
        /// </summary>
        public event FetchFilterMarksListHandler FetchFilterMarksList;

        public MarkManageWindow()
        {
            this.InitializeComponent();
            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, this.CloseWindow));
        }

        public MarkManageWindow(int fileId, List<FileMarkItemModel> marksList)
            : this()
        {
            this.fileId = fileId;
            this.fileMarksList = marksList;
            // Caps typing at 20 characters, the same limit the Return handler checks after
            // normalising the text.
            this.txtNewMarkContent.MaxLength = 20;
        }

        /// <summary>
        /// New objects copying only MarkID, MarkContent and MarkKeepStatus, Deleted entries
        /// included, so the caller can apply additions and deletions.
        /// </summary>
        public List<FileMarkItemModel> FinalMarksList
        {
            get
            {
                var result = new List<FileMarkItemModel>();
                foreach (var model in fileMarksList)
                {
                    result.Add(new FileMarkItemModel
                    {
                        MarkID = model.MarkID,
                        MarkContent = model.MarkContent,
                        MarkKeepStatus = model.MarkKeepStatus
                    });
                }

                return result;
            }
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            txtNewMarkContent.txtInputValue.Focus();
            BindingMarkedMarks();
        }

        /// <summary>
        /// Matches on content rather than markId, so every entry with that text is affected.
        /// </summary>
        private void FileMarkItem_MarkDelete(string markId, string markContent)
        {
            for (var i = 0; i < fileMarksList.Count; i++)
            {
                if (fileMarksList[i].MarkContent != markContent) continue;
                if (fileMarksList[i].MarkKeepStatus == FileMarkKeepStatus.Original)
                {
                    fileMarksList[i].MarkKeepStatus = FileMarkKeepStatus.Deleted;
                }
                else if (fileMarksList[i].MarkKeepStatus == FileMarkKeepStatus.Added)
                {
                    fileMarksList.Remove(fileMarksList[i]);
                }
            }

            BindingMarkedMarks();
        }

        private void BindingMarkedMarks()
        {
            fileMarksViewList.Clear();
            foreach (var fileMarkItemModel in fileMarksList)
            {
                if (fileMarkItemModel.MarkKeepStatus != FileMarkKeepStatus.Deleted)
                {
                    fileMarksViewList.Add(fileMarkItemModel);
                }
            }

            // Items.Refresh is needed because the same List instance is reassigned and does not
            // report its own changes.
            fileMarkList.ItemsSource = fileMarksViewList;
            fileMarkList.Items.Refresh();
            ClearAndSetUnAddable();
        }

        /// <summary>
        /// Deleted entries are skipped, so a mark removed in this session can be added again as a
        /// new Added entry next to its Deleted original.
        /// </summary>
        private bool CheckMarkIsReduplicate(string newMarkText)
        {
            var isRedu = false;
            foreach (var markModel in this.fileMarksList)
            {
                //已删除内容不做比较
                if (markModel.MarkKeepStatus != FileMarkKeepStatus.Deleted && markModel.MarkContent == newMarkText)
                {
                    isRedu = true;
                    break;
                }
                isRedu = false;
            }

            return isRedu;
        }

        private void TxtNewMarkContent_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The key is handled for every outcome, including the error messages, so Return never
            // reaches other handlers.
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                var newMarkText = FileMarkLogic.GetFinalMarkText(txtNewMarkContent.Text);
                if (newMarkText.Length > 20)
                {
                    MessageDisplay.Show(this, FindResource("mkMgrMarkToLong").ToString());
                }
                else if (string.IsNullOrEmpty(newMarkText))
                {
                    MessageDisplay.Show(this, FindResource("mkMgrMarkNotEmpty").ToString());
                }
                else if (!CheckMarkIsReduplicate(newMarkText))
                {
                    // MarkID -1 marks typed text that has no existing id; suggestions instead keep
                    // the id from their button.
                    FileMarkItemModel newMark = new FileMarkItemModel
                    {
                        MarkID = -1,
                        MarkContent = newMarkText,
                        MarkKeepStatus = FileMarkKeepStatus.Added
                    };
                    fileMarksList.Add(newMark);
                    BindingMarkedMarks();
                }
                else
                {
                    MessageDisplay.Show(this, FindResource("mkMgrMarkNoRepetitionAllowed").ToString());
                }

                e.Handled = true;
            }
        }

        private void ClearAndSetUnAddable()
        {
            this.txtNewMarkContent.Text = string.Empty;
            // With six or more visible marks, the input is greyed out and disabled and the error
            // text is shown, so only the suggestion buttons can add more.
            if (fileMarksViewList.Count >= 6)
            {
                this.markTextContainer.Background = new SolidColorBrush(Color.FromRgb(229, 229, 229));
                this.txtNewMarkContent.BackgroundColor = new SolidColorBrush(Color.FromRgb(229, 229, 229));
                this.txtNewMarkContent.IsEnabled = false;
                this.ErrorText.Visibility = Visibility.Visible;
            }
            else
            {
                this.markTextContainer.Background = Brushes.White;
                this.txtNewMarkContent.BackgroundColor = Brushes.White;
                this.txtNewMarkContent.IsEnabled = true;
                this.ErrorText.Visibility = Visibility.Hidden;
            }
        }

        private void TxtNewMarkContent_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            var newMarkText = FileMarkLogic.GetFinalMarkText(txtNewMarkContent.Text);
            FilterMarksByInputText(newMarkText);
        }

        private void FilterMarksByInputText(string markContentText)
        {
            if (!string.IsNullOrEmpty(markContentText))
            {
                var filterList = FetchFilterMarksList?.Invoke(markContentText);
                if (filterList != null && filterList.Count > 0)
                {
                    this.FilterMarkListPop.IsOpen = true;
                    // Distinct uses the elements' default equality, and filtering is skipped
                    // entirely for empty normalised text.
                    var distinctList = filterList.Distinct();
                    filterMarkList.ItemsSource = distinctList;
                }
                else
                {
                    this.FilterMarkListPop.IsOpen = false;
                    filterMarkList.ItemsSource = null;
                }
            }
            else
            {
                this.FilterMarkListPop.IsOpen = false;
                filterMarkList.ItemsSource = null;
            }

            filterMarkList.Items.Refresh();
        }

        private void BtnSelectSpecMark_Click(object sender, RoutedEventArgs e)
        {
            var markContent = ((System.Windows.Controls.Button)sender).Content.ToString();
            // The button's Content gives the mark text and its Tag gives the id; the popup closes
            // only when the mark is added.
            var markId = ((System.Windows.Controls.Button)sender).Tag.ToString().ToInt();
            if (!this.CheckMarkIsReduplicate(markContent))
            {
                var newMark = new FileMarkItemModel
                {
                    MarkID = markId,
                    MarkContent = markContent,
                    MarkKeepStatus = FileMarkKeepStatus.Added
                };
                fileMarksList.Add(newMark);
                this.BindingMarkedMarks();
                this.FilterMarkListPop.IsOpen = false;
            }
            else
            {
                MessageDisplay.Show(this, FindResource("mkMgrMarkNoRepetitionAllowed").ToString());
            }
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseWindow(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }

        // 关闭窗体
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtnSure_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true is what tells the caller to read FinalMarksList; the
            // other close paths leave it unset.
            this.btnSure.IsEnabled = false;
            this.DialogResult = true;
            this.Close();
        }
    }
}
