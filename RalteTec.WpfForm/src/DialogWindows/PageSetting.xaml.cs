/*
 * Edits a drawing page's layout in a dialog. The page is either an unbounded canvas or a fixed
 * paper size with four margins and a printable width and height, with the size text shown in
 * centimetres to three decimals. The caller passes the current model to SetOldData, which fills
 * the controls through FixedSizeChoose or InfiniteChoose; the mode buttons and the paper picker
 * replace the model and refill the controls the same way. Each text box is checked when it loses
 * focus and again by the confirm button, and each passing check writes its value back into the
 * shared PageModel. Confirming raises PageSettingChanged with that model and ends the dialog with
 * a true DialogResult.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RalteTec.WpfForm.Pages;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// PageSetting.xaml 的交互逻辑
    /// </summary>
    public partial class PageSetting : Window
    {
        #region - Data -

        /// <summary>
        /// Working page model that every handler reads. The mode buttons and the paper picker
        /// replace it outright, while the size and margin checks change its fields in place. It is
        /// null until SetOldData runs.
        /// </summary>
        private KDPageModel PageModel;

        #endregion - Data -

        #region - Constructor -

        public PageSetting()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Appends " - " and the document title to the title label's content; a null, empty or
        /// whitespace title leaves the label as it is.
        /// </summary>
        public PageSetting(string docTitle) : this()
        {
            if (!string.IsNullOrWhiteSpace(docTitle))
                this.lblTitle.Content +=(" - " + docTitle);

        }

        #endregion - Constructor -

        #region - Public Method -

        /// <summary>
        /// Must be called before the user touches the dialog, since every click and focus handler
        /// reads PageModel. The model's Infinite flag picks the view, and the fixed view also
        /// copies the model's sizes and margins into the boxes.
        /// </summary>
        public void SetOldData(KDPageModel pageModel)
        {
            PageModel = pageModel;

            if (PageModel.Infinite)
            {
                InfiniteChoose();
            }
            else
            {
                FixedSizeChoose();
            }
        }

        #endregion - Public Method -

        #region - Private Method -

        /// <summary>
        /// Shows a fixed-size page: it marks the fixed option, fills every box from PageModel, and
        /// enables the paper picker and margin boxes. The printable size boxes show the page size
        /// minus the margins; for example, a portrait page 21 wide with side margins of 2 and 2
        /// shows 17.000.
        /// </summary>
        private void FixedSizeChoose()
        {
            infiniteBtn.IsChecked = false;
            fixedBtn.IsChecked = true;

            // The printable width and height boxes are editable only when RawId is 256 or higher.
            // Below that they stay read-only and are recomputed from the page size whenever a
            // margin changes.
            if(PageModel.RawId >= 256)
            {
                pageRWidth.IsEnabled = true;
                pageRHeight.IsEnabled = true;
            }
            else
            {
                pageRWidth.IsEnabled = false;
                pageRHeight.IsEnabled = false;
            }

            // In landscape the model's Height runs horizontally, so the width box and the first
            // number of the size text use Height, and the height box uses Width.
            if(PageModel.LandScape)
            {
                pageRWidth.Text = (PageModel.Height - PageModel.LeftPadding - PageModel.RightPadding).ToString("f3");
                pageRHeight.Text = (PageModel.Width - PageModel.TopPadding - PageModel.BottomPadding).ToString("f3");

                pageSize.Text = PageModel.Height.ToString("f3") + " * " + PageModel.Width.ToString("f3") + " cm";
            }
            else
            {
                pageRWidth.Text = (PageModel.Width - PageModel.LeftPadding - PageModel.RightPadding).ToString("f3");
                pageRHeight.Text = (PageModel.Height - PageModel.TopPadding - PageModel.BottomPadding).ToString("f3");

                pageSize.Text = PageModel.Width.ToString("f3") + " * " + PageModel.Height.ToString("f3") + " cm";
            }

            // The paper picker is offered only in fixed mode; InfiniteChoose disables it again.
            pageSetupBtn.IsEnabled = true;

            pageName.Visibility = Visibility.Visible;
            pageName.Text = PageModel.PageName;
            pageSize.Visibility = Visibility.Visible;

            pageLMargin.IsEnabled = true;
            pageLMargin.Text = PageModel.LeftPadding.ToString("f3");

            pageRMargin.IsEnabled = true;
            pageRMargin.Text = PageModel.RightPadding.ToString("f3");

            pageTMargin.IsEnabled = true;
            pageTMargin.Text = PageModel.TopPadding.ToString("f3");

            pageBMargin.IsEnabled = true;
            pageBMargin.Text = PageModel.BottomPadding.ToString("f3");
        }
        /// <summary>
        /// Shows an unbounded canvas: both printable sizes read "∞", the paper name and size are
        /// hidden, and every margin box is disabled and set to the text "0". The model itself is
        /// not changed here.
        /// </summary>
        private void InfiniteChoose()
        {
            infiniteBtn.IsChecked = true;
            fixedBtn.IsChecked = false;

            pageRWidth.IsEnabled = false;
            pageRWidth.Text = "∞";

            pageRHeight.IsEnabled = false;
            pageRHeight.Text = "∞";

            pageSetupBtn.IsEnabled = false;

            pageName.Visibility = Visibility.Hidden;
            pageSize.Visibility = Visibility.Hidden;

            pageLMargin.IsEnabled = false;
            pageLMargin.Text = "0";

            pageRMargin.IsEnabled = false;
            pageRMargin.Text = "0";

            pageTMargin.IsEnabled = false;
            pageTMargin.Text = "0";

            pageBMargin.IsEnabled = false;
            pageBMargin.Text = "0";
        }

        #region - Event -

        /// <summary>
        /// 固定页面大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fixedBtn_Click(object sender, RoutedEventArgs e)
        {
            // Acts only when leaving infinite mode and replaces the model with the A4 preset.
            // Clicking the fixed option again while already fixed keeps the layout being edited.
            if (PageModel.Infinite)
            {
                PageModel = KDPageModel.A4Page();
                 
                FixedSizeChoose();
            }
        }
        /// <summary>
        /// 无限画布
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void infiniteBtn_Click(object sender, RoutedEventArgs e)
        {
            // Acts only when leaving fixed mode; the previous fixed model and its margins are
            // dropped for a fresh infinite one.
            if (!PageModel.Infinite)
            {
                PageModel = KDPageModel.InfinitePage();
                InfiniteChoose();
            }
        }
        /// <summary>
        /// 选择纸张
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pageSetupBtn_Click(object sender, RoutedEventArgs e)
        {
            // The picker starts from the current model. When it reports a choice, that model
            // replaces PageModel and the fixed view is refilled from it.
            var pageSetup = new KDPageSetup(PageModel);
            pageSetup.PageSettingChanged += (model) =>
            {
                PageModel = model;
                FixedSizeChoose();
            };
            pageSetup.PageSetup();
        }
        /// <summary>
        /// 数据确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSure_Click(object sender, RoutedEventArgs e)
        {
            // Runs the six checks in this order and stops at the first one that fails; that check
            // has already shown its message and reset its box. Each check that passes writes its
            // value into PageModel, so sizes and margins are re-applied from the boxes before the
            // model is sent.
            if(!CheckRWidthInput()||!CheckRHeightInput()||!CheckTMarginInput()||!CheckBMarginInput()||!CheckLMarginInput()||!CheckRMarginInput())
            {
                return;
            }
            // Subscribers receive the current PageModel. Setting DialogResult to true then ends a
            // modal ShowDialog call.
            PageSettingChanged(PageModel);
            DialogResult = true;
            Close();
        }
        /// <summary>
        /// 检查数值小数点之后的位数是否超过上限
        /// </summary>
        /// <param name="tempData"></param>
        /// <param name="maxDecimalDigits"></param>
        /// <returns></returns>
        private bool CheckDigitsValue(double tempData, int maxDecimalDigits = 6)
        {
            // Counts the digits after the decimal point in the invariant-culture text of the
            // value. For 12.3456 the text is "12.3456" and the point is at index 2, so the digits
            // start at index 3; 7 - 3 = 4 is more than 3, so the result is false. For 12 there is
            // no point, IndexOf returns -1, the start is 0, and the value passes.
            var tempStr = tempData.ToString(System.Globalization.CultureInfo.InvariantCulture);
            var decimalStartIndex = tempStr.IndexOf('.') + 1;
            if (decimalStartIndex > 0 && tempStr.Length - decimalStartIndex > maxDecimalDigits)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 计算宽度
        /// </summary>
        /// <param name="value"></param>
        private void CalcRWidth(double value)
        {
            // Turns a printable width into a page size by adding the left and right margins back;
            // for example, 17 plus 2 and 2 gives 21. The result goes into Height in landscape or
            // Width in portrait, and the size text is refreshed in the same order FixedSizeChoose
            // uses.
            if (PageModel.LandScape)
            {
                PageModel.Height = value + PageModel.LeftPadding + PageModel.RightPadding;
                pageSize.Text = PageModel.Height.ToString("f3") + " * " + PageModel.Width.ToString("f3") + " cm";
            }
            else
            {
                PageModel.Width = value + PageModel.LeftPadding + PageModel.RightPadding;
                pageSize.Text = PageModel.Width.ToString("f3") + " * " + PageModel.Height.ToString("f3") + " cm";
            }
        }
        /// <summary>
        /// 计算高度
        /// </summary>
        /// <param name="value"></param>
        private void CalcRHeight(double value)
        {
            // Height counterpart of CalcRWidth: it adds the top and bottom margins and writes
            // Width in landscape or Height in portrait.
            if (PageModel.LandScape)
            {
                PageModel.Width = value + PageModel.TopPadding + PageModel.BottomPadding;
                pageSize.Text = PageModel.Height.ToString("f3") + " * " + PageModel.Width.ToString("f3") + " cm";
            }
            else
            {
                PageModel.Height = value + PageModel.TopPadding + PageModel.BottomPadding;
                pageSize.Text = PageModel.Width.ToString("f3") + " * " + PageModel.Height.ToString("f3") + " cm";
            }
        }

        /// <summary>
        /// The result is ignored here; a failed check has already shown its message and restored
        /// the box.
        /// </summary>
        private void pageRHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckRHeightInput();
        }
       
        /// <summary>
        /// Validates the printable height box, and an infinite page always passes. The text must
        /// parse through the shared helper, be zero or more and have at most three decimals;
        /// CalcRHeight then resizes the page. On any failure a message resource is shown and the
        /// box is reset to the page height minus the top and bottom margins, so the model keeps its
        /// old size.
        /// </summary>
        private bool CheckRHeightInput()
        {
            if(PageModel.Infinite) return true;
            var (isNumberDigit,tempData) = PublicClass.HelpTool.CheckDrawSettingDoubleTextValue(pageRHeight.Text);
            // A negative number is rejected in the same way as text that fails to parse.
            if(tempData<0) isNumberDigit = false;
            if (isNumberDigit)
            {
                if (CheckDigitsValue(tempData,3))
                {
                    CalcRHeight(tempData);
                    return true;
                }
                else
                {
                    var messageTemp = this.FindResource("paperSetDigitsLengthMessage") as string;
                    PublicClass.MessageDisplay.Show(this, messageTemp);
                    if (PageModel.LandScape)
                    {
                        pageRHeight.Text = (PageModel.Width - PageModel.TopPadding - PageModel.BottomPadding).ToString("f3");
                    }
                    else
                    {
                        pageRHeight.Text = (PageModel.Height - PageModel.TopPadding - PageModel.BottomPadding).ToString("f3");
                    }
                    return false;
                }
            }
            else
            {
                var messageTemp = this.FindResource("paperSetErrorMessage") as string;
                PublicClass.MessageDisplay.Show(this, messageTemp);
                if (PageModel.LandScape)
                {
                    pageRHeight.Text = (PageModel.Width - PageModel.TopPadding - PageModel.BottomPadding).ToString("f3");
                }
                else
                {
                    pageRHeight.Text = (PageModel.Height - PageModel.TopPadding - PageModel.BottomPadding).ToString("f3");
                }
                return false;
            }
        }

        private void pageRWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckRWidthInput();
          
        }

        /// <summary>
        /// Same rules as CheckRHeightInput, applied to the printable width and the left and right
        /// margins. A failure restores the page width minus the side margins, using Height in
        /// landscape.
        /// </summary>
        private bool CheckRWidthInput()
        {
            if (PageModel.Infinite) return true;
            var (isNumberDigit, tempData) = PublicClass.HelpTool.CheckDrawSettingDoubleTextValue(pageRWidth.Text);
            if (tempData < 0) isNumberDigit = false;
            if (isNumberDigit)
            {
                if (CheckDigitsValue(tempData,3))
                {
                    CalcRWidth(tempData);
                    return true;
                }
                else
                {
                    var messageTemp = this.FindResource("paperSetDigitsLengthMessage") as string;
                    PublicClass.MessageDisplay.Show(this, messageTemp);
                    if (PageModel.LandScape)
                    {
                        pageRWidth.Text = (PageModel.Height - PageModel.LeftPadding - PageModel.RightPadding).ToString("f3");
                    }
                    else
                    {
                        pageRWidth.Text = (PageModel.Width - PageModel.LeftPadding - PageModel.RightPadding).ToString("f3");
                    }
                    return false;
                }
            }
            else
            {
                var messageTemp = this.FindResource("paperSetErrorMessage") as string;
                PublicClass.MessageDisplay.Show(this, messageTemp);
                if (PageModel.LandScape)
                {
                    pageRWidth.Text = (PageModel.Height - PageModel.LeftPadding - PageModel.RightPadding).ToString("f3");
                }
                else
                {
                    pageRWidth.Text = (PageModel.Width - PageModel.LeftPadding - PageModel.RightPadding).ToString("f3");
                }
                return false;
            }
        }

        private void pageTMargin_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckTMarginInput();
        }

        /// <summary>
        /// Validates the top margin with the same parse, sign and three-decimal rules, and a
        /// failure restores the box from TopPadding. Unlike the size checks, it has no early pass
        /// for infinite pages.
        /// </summary>
        private bool CheckTMarginInput()
        {
            var (isNumberDigit, tempData) = PublicClass.HelpTool.CheckDrawSettingDoubleTextValue(pageTMargin.Text);
            if (tempData < 0) isNumberDigit = false;
            if (isNumberDigit)
            {
                if (CheckDigitsValue(tempData,3))
                {
                    PageModel.TopPadding = tempData;
                    // When the printable sizes are editable (RawId 256 or higher), the typed
                    // printable height is kept and the page grows or shrinks instead: a portrait
                    // printable height of 15 with margins of 3 and 2 gives a page height of 20.
                    // Otherwise the page size stays fixed and the printable height box is
                    // recomputed; for example, 29.7 minus 3 and 2 shows 24.700.
                    if (PageModel.RawId >= 256)
                    {
                        CalcRHeight(double.Parse(pageRHeight.Text));
                    }
                    else
                    {
                        if (PageModel.LandScape)
                        {
                            pageRHeight.Text = (PageModel.Width - PageModel.TopPadding - PageModel.BottomPadding).ToString("f3");
                        }
                        else
                        {
                            pageRHeight.Text = (PageModel.Height - PageModel.TopPadding - PageModel.BottomPadding).ToString("f3");
                        }
                    }
                    return true;
                }
                else
                {
                    var messageTemp = this.FindResource("paperSetDigitsLengthMessage") as string;
                    PublicClass.MessageDisplay.Show(this, messageTemp);
                    pageTMargin.Text = PageModel.TopPadding.ToString("f3");
                    return false;
                }
            }
            else
            {
                var messageTemp = this.FindResource("paperSetErrorMessage") as string;
                PublicClass.MessageDisplay.Show(this, messageTemp);
                pageTMargin.Text = PageModel.TopPadding.ToString("f3");
                return false;
            }
        }

        private void pageBMargin_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckBMarginInput();
        }

        /// <summary>
        /// Bottom-margin counterpart of CheckTMarginInput. A valid value sets BottomPadding and
        /// then re-derives the height in the same two ways.
        /// </summary>
        private bool CheckBMarginInput()
        {
            var (isNumberDigit, tempData) = PublicClass.HelpTool.CheckDrawSettingDoubleTextValue(pageBMargin.Text);
            if (tempData < 0) isNumberDigit = false;
            if (isNumberDigit)
            {
                if (CheckDigitsValue(tempData,3))
                {
                    PageModel.BottomPadding = tempData;
                    if (PageModel.RawId >= 256)
                    {
                        CalcRHeight(double.Parse(pageRHeight.Text));
                    }
                    else
                    {
                        if (PageModel.LandScape)
                        {
                            pageRHeight.Text = (PageModel.Width - PageModel.TopPadding - PageModel.BottomPadding).ToString("f3");
                        }
                        else
                        {
                            pageRHeight.Text = (PageModel.Height - PageModel.TopPadding - PageModel.BottomPadding).ToString("f3");
                        }
                    }
                    return true;
                }
                else
                {
                    var messageTemp = this.FindResource("paperSetDigitsLengthMessage") as string;
                    PublicClass.MessageDisplay.Show(this, messageTemp);
                    pageBMargin.Text = PageModel.BottomPadding.ToString("f3");
                    return false;
                }
            }
            else
            {
                var messageTemp = this.FindResource("paperSetErrorMessage") as string;
                PublicClass.MessageDisplay.Show(this, messageTemp);
                pageBMargin.Text = PageModel.BottomPadding.ToString("f3");
                return false;
            }
        }

        private void pageLMargin_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckLMarginInput();
        }

        /// <summary>
        /// Left-margin check. After setting LeftPadding, it either keeps the typed printable width
        /// and resizes the page through CalcRWidth or, when RawId is below 256, recomputes the
        /// printable width from the unchanged page size.
        /// </summary>
        private bool CheckLMarginInput()
        {
            var (isNumberDigit, tempData) = PublicClass.HelpTool.CheckDrawSettingDoubleTextValue(pageLMargin.Text);
            if (tempData < 0) isNumberDigit = false;
            if (isNumberDigit)
            {
                if (CheckDigitsValue(tempData,3))
                {
                    PageModel.LeftPadding = tempData;
                    if (PageModel.RawId >= 256)
                    {
                        CalcRWidth(double.Parse(pageRWidth.Text));
                    }
                    else
                    {
                        if (PageModel.LandScape)
                        {
                            pageRWidth.Text = (PageModel.Height - PageModel.LeftPadding - PageModel.RightPadding).ToString("f3");
                        }
                        else
                        {
                            pageRWidth.Text = (PageModel.Width - PageModel.LeftPadding - PageModel.RightPadding).ToString("f3");
                        }
                    }
                    return true;
                }
                else
                {
                    var messageTemp = this.FindResource("paperSetDigitsLengthMessage") as string;
                    PublicClass.MessageDisplay.Show(this, messageTemp);
                    pageLMargin.Text = PageModel.LeftPadding.ToString("f3");
                    return false;
                }
            }
            else
            {
                var messageTemp = this.FindResource("paperSetErrorMessage") as string;
                PublicClass.MessageDisplay.Show(this, messageTemp);
                pageLMargin.Text = PageModel.LeftPadding.ToString("f3");
                return false;
            }
        }

        private void pageRMargin_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckRMarginInput();
        }

        /// <summary>
        /// Right-margin counterpart of CheckLMarginInput, updating RightPadding and then the width.
        /// </summary>
        private bool CheckRMarginInput()
        {
            var (isNumberDigit, tempData) = PublicClass.HelpTool.CheckDrawSettingDoubleTextValue(pageRMargin.Text);
            if (tempData < 0) isNumberDigit = false;
            if (isNumberDigit)
            {
                if (CheckDigitsValue(tempData,3))
                {
                    PageModel.RightPadding = tempData;
                    if (PageModel.RawId >= 256)
                    {
                        CalcRWidth(double.Parse(pageRWidth.Text));
                    }
                    else
                    {
                        if (PageModel.LandScape)
                        {
                            pageRWidth.Text = (PageModel.Height - PageModel.LeftPadding - PageModel.RightPadding).ToString("f3");
                        }
                        else
                        {
                            pageRWidth.Text = (PageModel.Width - PageModel.LeftPadding - PageModel.RightPadding).ToString("f3");
                        }
                    }
                    return true;
                }
                else
                {
                    var messageTemp = this.FindResource("paperSetDigitsLengthMessage") as string;
                    PublicClass.MessageDisplay.Show(this, messageTemp);
                    pageRMargin.Text = PageModel.RightPadding.ToString("f3");
                    return false;
                }
            }
            else
            {
                var messageTemp = this.FindResource("paperSetErrorMessage") as string;
                PublicClass.MessageDisplay.Show(this, messageTemp);
                pageRMargin.Text = PageModel.RightPadding.ToString("f3");
                return false;
            }
        }


        /// <summary>
        /// Cancelling sets DialogResult to false and raises no PageSettingChanged.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
        #endregion - Event -

        #region - 页面设置事件 -
        /// <summary>
        /// Raised only by btnSure_Click after every box passes its check, and carries the model to
        /// apply.
        /// </summary>
        public event Action<KDPageModel> PageSettingChanged;
        #endregion - 页面设置事件 -
        #endregion - Private Method -
    }
}
