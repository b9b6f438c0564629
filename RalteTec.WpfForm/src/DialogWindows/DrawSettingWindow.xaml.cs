/*
 * Drawing-settings dialog: six numeric boxes (bond length, spacing, line width, bold width,
 * double-line margin, hash spacing), a reaction-angle combo, and font name, style and size combos
 * for text and atom labels. A caller fills the controls through SetOldData. Each numeric field is
 * checked when it loses focus, and all of them are checked again in a fixed order when OK is
 * pressed. Every check parses through CheckDataIsValid, limits decimals with CheckDigitsValue,
 * tests the limits from DrawSettingValueLimitConfig with CheckRangeValue, and writes back a
 * clamped, rounded value from GetReCorrectValue, even when it reports a failure. When all checks
 * pass, OK packs the control values into a GFormatValue, raises SettingChanged and closes with
 * DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RalteTec.Common;
using TalleFen;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// 绘图参数设置窗口
    /// </summary>
    public partial class DrawSettingWindow : Window
    {
        public DrawSettingWindow()
        {
            InitializeComponent();
            // The lists are filled in the constructor, so they are in place before any caller can
            // reach SetOldData. SetOldData picks font styles by index and needs these items.
            InitDataList();

            // Focus is set on Loaded rather than here, because an element can take keyboard focus
            // only once it is part of the shown window.
            Loaded += DrawSettingWindow_Loaded;
        }

        /// <summary>
        /// 绘图参数设置窗口
        /// </summary>
        /// <param name="docTitle">文档标题</param>
        public DrawSettingWindow(string docTitle) : this()
        {
            // A blank or whitespace title leaves the label as the XAML set it. Otherwise the title
            // goes after a dash: a label "Settings" with title "Doc1" becomes "Settings - Doc1".
            if (!string.IsNullOrWhiteSpace(docTitle))
            {
                lblTitle.Content = $"{lblTitle.Content} - {docTitle}";
            }
        }

        /// <summary>
        /// 窗口加载事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">路由事件参数</param>
        private void DrawSettingWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Because focus starts in the bond-length box, the first Tab or click away from it
            // runs TxtFixedLength_LostFocus.
            txtFixLength.Focus();
        }

        /// <summary>
        /// 初始化下拉列表
        /// </summary>
        private void InitDataList()
        {
            // 反应键角设置
            cmbAngle.ItemsSource = new List<int>() { 30, 60, 90, 120, 150 };
            // 文字字体设置
            cmbTextFont.ItemsSource = new List<string>() { "Arial", "Times New Roman", "Symbol" };
            // The style entries are ordered so that index + 1 is the numeric style code.
            // SetOldData subtracts 1 and BtnSure_Click adds 1, so code 1 is Regular and code 4 is
            // Bold Italic.
            cmbTextFontStyle.ItemsSource = new List<string>() { "Regular", "Bold", "Italic", "Bold Italic" };
            // These sizes only seed the drop-down. Typed sizes are checked against MinFontSize and
            // MaxFontSize in CheckLabelFontSize, not against this list.
            cmbTextFontSize.ItemsSource = new List<int>() { 8, 9, 10, 11, 12, 14, 16, 18, 24 };
            // 原子标记字体设置
            cmbAtomLabelFont.ItemsSource = new List<string>() { "Arial", "Times New Roman", "Symbol" };
            // This list uses the same order as the text style list, so the same index + 1 mapping
            // to style codes holds.
            cmbAtomLabelFontStyle.ItemsSource = new List<string>() { "Regular", "Bold", "Italic", "Bold Italic" };
            cmbAtomLabelFontSize.ItemsSource = new List<int>() { 8, 9, 10, 11, 12, 14, 16, 18, 24 };
        }

        /// <summary>
        /// 配置窗口当前数据
        /// </summary>
        /// <param name="fixLength">键长</param>
        /// <param name="spacing">键间距</param>
        /// <param name="lineWidth">线宽</param>
        /// <param name="boldWidth">加粗</param>
        /// <param name="marginWidth">双线间距</param>
        /// <param name="hashSpacing">实线键宽</param>
        /// <param name="angle">反应键角</param>
        /// <param name="textFont">文本字体名称</param>
        /// <param name="textStyle">文本字体风格</param>
        /// <param name="textFontSize">文本字体大小</param>
        /// <param name="atomFont">原子标记字体名称</param>
        /// <param name="atomStyle">原子标记字体风格</param>
        /// <param name="atomFontSize">原子标记字体大小</param>
        public void SetOldData(string fixLength, string spacing, string lineWidth, string boldWidth, string marginWidth, string hashSpacing, int angle,
            string textFont, int textStyle, int textFontSize, string atomFont, int atomStyle, int atomFontSize)
        {
            // Values are written exactly as given, with no validation. They are checked only when
            // a field loses focus or OK is pressed.
            txtFixLength.Text = fixLength;
            txtSpacing.Text = spacing;
            txtLineWidth.Text = lineWidth;
            txtBoldWidth.Text = boldWidth;
            txtMarginWidth.Text = marginWidth;
            txtHashSpacing.Text = hashSpacing;

            // The angle is written as the combo's text rather than by selecting an item, and
            // CheckAngle and BtnSure_Click read it back through Text.
            cmbAngle.Text = angle.ToString();

            cmbTextFont.Text = textFont;
            // Style code 1–4 becomes index 0–3, so code 1 (Regular) selects index 0.
            cmbTextFontStyle.SelectedIndex = textStyle - 1;
            cmbTextFontSize.Text = textFontSize.ToString();

            cmbAtomLabelFont.Text = atomFont;
            cmbAtomLabelFontStyle.SelectedIndex = atomStyle - 1;
            // The atom-label size also goes in as text and is later validated by
            // CheckLabelFontSize with the same limits as the text font size.
            cmbAtomLabelFontSize.Text = atomFontSize.ToString();
        }

        /// <summary>
        /// 关闭 点击事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">路由事件参数</param>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closing with false tells the caller that nothing was accepted. SettingChanged is not
            // raised on this path.
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// 反应键角的输入验证
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">文本参数</param>
        private void CmbAngle_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // PreviewTextInput fires for each chunk of typed text, usually one character. Marking
            // a non-digit chunk as handled swallows minus signs, decimal points and letters. The
            // regex does not cap the total length; CheckAngle bounds the value later through the
            // angle range.
            var regex = new Regex("^[0-9]{1,3}$");
            e.Handled = !regex.IsMatch(e.Text);
        }

        #region 键长 验证

        /// <summary>
        /// 键长文本框 失去焦点事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">路由事件参数</param>
        private void TxtFixedLength_LostFocus(object sender, RoutedEventArgs e)
        {
            // The returned flag is ignored here. The box is corrected in place and the message
            // shown, and BtnSure_Click repeats the check to decide acceptance.
            var textBox = sender as TextBox;
            CheckFixedLength(textBox);
        }

        /// <summary>
        /// 检查数据是否正确
        /// </summary>
        /// <param name="textBox"></param>
        /// <returns></returns>
        private bool CheckFixedLength(TextBox textBox)
        {
            // Returns false on any problem, but only unusable input clears the box; too many
            // decimals or an out-of-range value still leave a corrected number. With limits 10 and
            // 50, "60.1234567" shows the digits message, rounds to 60.123457, shows the range
            // message, and leaves 50 in the box, so the next OK sees 50 and passes.
            bool inputAccepted = true;
            // FindResource looks the message up through the window's resource chain and throws if
            // no resource has that key.
            string textError = (string)FindResource("dswInputFixedLengthDataRangeError");

            var result = CheckDataIsValid(textBox.Text);
            bool isValid = result.isValid;
            double inputData = result.outputData;
            // This is worked out before the validity test but is consulted only in the valid
            // branch.
            bool digitsLengthResult = CheckDigitsValue(inputData);
            if (!isValid)
            {
                PublicClass.MessageDisplay.Show(this, textError);
                // Unparsable text is cleared rather than clamped, since there is no number to
                // correct.
                textBox.Text = "";
                inputAccepted = false;
            }
            else
            {
                //检查数字有效位数是否满足6位
                if (!digitsLengthResult)
                {
                    PublicClass.MessageDisplay.Show(this, (string)FindResource("dswInputFixedLengthDigitsLengthError"));
                    // The round trip through the "0.######" format keeps at most six decimals, so
                    // 1.23456789 becomes 1.234568. The range test below then works on the rounded
                    // value.
                    inputData = double.Parse(inputData.ToString("0.######", CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture);
                    inputAccepted = false;
                }
                // A range failure only records the rejection. The clamp below still runs, so the
                // box always ends up within the limits.
                if (!CheckFixedLengthRangeValue(inputData))
                {
                    PublicClass.MessageDisplay.Show(this, textError);
                    inputAccepted = false;
                }
                double resultValue = GetReCorrectValue(inputData, Config.FixedConfigData.DrawSettingValueLimitConfig.MinFixedLength,
                    Config.FixedConfigData.DrawSettingValueLimitConfig.MaxFixedLength);
                // The invariant culture writes the number with "." as the decimal separator,
                // whatever the user's locale.
                textBox.Text = resultValue.ToString(CultureInfo.InvariantCulture);
            }
            return inputAccepted;
        }

        /// <summary>
        /// 检查范围值
        /// </summary>
        /// <param name="inputData">测试数据</param>
        /// <returns></returns>
        private bool CheckFixedLengthRangeValue(double inputData)
        {
            // The bounds are inclusive: a value equal to MinFixedLength or MaxFixedLength passes.
            return CheckRangeValue(inputData, Config.FixedConfigData.DrawSettingValueLimitConfig.MinFixedLength, Config.FixedConfigData.DrawSettingValueLimitConfig.MaxFixedLength);
        }
        #endregion

        #region 键间距 验证

        /// <summary>
        /// 键间距文本框 失去焦点事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">路由事件参数</param>
        private void TxtSpacing_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            CheckSpacing(textBox);
        }

        /// <summary>
        /// 检查数据是否正确
        /// </summary>
        /// <param name="textBox"></param>
        /// <returns></returns>
        private bool CheckSpacing(TextBox textBox)
        {
            bool inputAccepted = true;
            string textError = (string)FindResource("dswInputSpacingError");
            // Spacing goes through the integer parser, so there is no decimal-digits step here,
            // though the value still arrives as a double.
            var result = CheckDataIsValid(textBox.Text, isInteger: true);
            bool isValid = result.isValid;
            double inputData = result.outputData;

            if (!isValid)
            {
                PublicClass.MessageDisplay.Show(this, textError);
                textBox.Text = "";
                inputAccepted = false;
            }
            else
            {
                //检查范围值
                if (!CheckSpacingRangeValue(inputData))
                {
                    PublicClass.MessageDisplay.Show(this, textError);
                    inputAccepted = false;
                }
                // Out-of-range spacing is moved to the nearer limit. The six-decimal rounding
                // inside GetReCorrectValue leaves an integer unchanged.
                double resultValue = GetReCorrectValue(inputData, Config.FixedConfigData.DrawSettingValueLimitConfig.MinSpacing,
                   Config.FixedConfigData.DrawSettingValueLimitConfig.MaxSpacing);
                textBox.Text = resultValue.ToString(CultureInfo.InvariantCulture);
            }
            return inputAccepted;
        }

        /// <summary>
        /// 检查范围值
        /// </summary>
        /// <param name="inputData">测试数据</param>
        /// <returns></returns>
        private bool CheckSpacingRangeValue(double inputData)
        {
            return CheckRangeValue(inputData, Config.FixedConfigData.DrawSettingValueLimitConfig.MinSpacing,
                Config.FixedConfigData.DrawSettingValueLimitConfig.MaxSpacing);
        }
        #endregion

        #region 线宽 验证

        /// <summary>
        /// 线宽文本框 失去焦点事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">路由事件参数</param>
        private void TxtLineWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            CheckLineWidth(textBox);
        }

        /// <summary>
        /// 检查数据是否正确
        /// </summary>
        /// <param name="textBox"></param>
        /// <returns></returns>
        private bool CheckLineWidth(TextBox textBox)
        {
            // Same steps as CheckFixedLength, with MinLineWidth and MaxLineWidth and a separate
            // message for too many decimals.
            bool inputAccepted = true;
           
            var result = CheckDataIsValid(textBox.Text);
            bool isValid = result.isValid;
            double inputData = result.outputData;
            bool digitsLengthResult = CheckDigitsValue(inputData);
            string textError = (string)FindResource("dswInputLineWidthDataRangeError");
            if (!isValid)
            {
                PublicClass.MessageDisplay.Show(this, (string)FindResource("dswInputLineWidthDataRangeError"));
                textBox.Text = "";
                inputAccepted = false;
            }
            else
            {
                //检查数字有效位数是否满足6位
                if (!digitsLengthResult)
                {
                    PublicClass.MessageDisplay.Show(this, (string)FindResource("dswInputLineWidthDigitsLengthError"));
                    // Rounded to six decimals before the range test, as in CheckFixedLength.
                    inputData = double.Parse(inputData.ToString("0.######", CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture);
                    inputAccepted = false;
                }
                if (!CheckLineWidthRangeValue(inputData))
                {
                    PublicClass.MessageDisplay.Show(this, textError);
                    inputAccepted = false;
                }
                // With limits 0.1 and 5, an input of 0.05 shows the range message and leaves 0.1
                // in the box.
                double resultValue = GetReCorrectValue(inputData, Config.FixedConfigData.DrawSettingValueLimitConfig.MinLineWidth,
                    Config.FixedConfigData.DrawSettingValueLimitConfig.MaxLineWidth);
                textBox.Text = resultValue.ToString(CultureInfo.InvariantCulture);
            }
            return inputAccepted;
        }

        /// <summary>
        /// 检查范围值
        /// </summary>
        /// <param name="inputData">测试数据</param>
        /// <returns></returns>
        private bool CheckLineWidthRangeValue(double inputData)
        {
            return CheckRangeValue(inputData, Config.FixedConfigData.DrawSettingValueLimitConfig.MinLineWidth,
                 Config.FixedConfigData.DrawSettingValueLimitConfig.MaxLineWidth);
        }
        #endregion

        #region 加粗 验证

        /// <summary>
        /// 加粗文本框 失去焦点事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">路由事件参数</param>
        private void TxtBoldWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            CheckBoldWidth(textBox);
        }

        /// <summary>
        /// 检查数据是否正确
        /// </summary>
        /// <param name="textBox"></param>
        /// <returns></returns>
        private bool CheckBoldWidth(TextBox textBox)
        {
            // Same steps as CheckFixedLength, with MinBoldWidth and MaxBoldWidth.
            bool inputAccepted = true;
            var result = CheckDataIsValid(textBox.Text);
            bool isValid = result.isValid;
            double inputData = result.outputData;
            bool digitsLengthResult = CheckDigitsValue(inputData);
            string textError = (string)FindResource("dswInputBoldWidthDataRangeError");
            if (!isValid)
            {
                PublicClass.MessageDisplay.Show(this, textError);
                textBox.Text = "";
                inputAccepted = false;
            }
            else
            {
                //检查数字有效位数是否满足6位
                if (!digitsLengthResult)
                {
                    PublicClass.MessageDisplay.Show(this, (string)FindResource("dswInputBoldWidthDigitsLengthError"));
                    inputData = double.Parse(inputData.ToString("0.######", CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture);
                    inputAccepted = false;
                }
                if (!CheckBoldWidthRangeValue(inputData))
                {
                    PublicClass.MessageDisplay.Show(this, textError);
                    inputAccepted = false;
                }

                // The clamp uses the same bounds as CheckBoldWidthRangeValue, so a rejected value
                // is always replaced by the limit it crossed.
                double resultValue = GetReCorrectValue(inputData, Config.FixedConfigData.DrawSettingValueLimitConfig.MinBoldWidth,
                    Config.FixedConfigData.DrawSettingValueLimitConfig.MaxBoldWidth);
                textBox.Text = resultValue.ToString(CultureInfo.InvariantCulture);


            }
            return inputAccepted;
        }

        /// <summary>
        /// 检查范围值
        /// </summary>
        /// <param name="inputData">测试数据</param>
        /// <returns></returns>
        private bool CheckBoldWidthRangeValue(double inputData)
        {
            return CheckRangeValue(inputData, Config.FixedConfigData.DrawSettingValueLimitConfig.MinBoldWidth, Config.FixedConfigData.DrawSettingValueLimitConfig.MaxBoldWidth);
        }
        #endregion

        #region 双线间距 验证

        /// <summary>
        /// 双线间距文本框 失去焦点事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">路由事件参数</param>
        private void TxtMarginWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            CheckMarginWidth(textBox);
        }

        /// <summary>
        /// 检查数据是否正确
        /// </summary>
        /// <param name="textBox"></param>
        /// <returns></returns>
        private bool CheckMarginWidth(TextBox textBox)
        {
            // The margin limits depend on the bond length, so that box is parsed first. Only its
            // parse result matters here, not whether it lies within its own range. With a bond
            // length of 20 and limit factors 0.1 and 0.5, the allowed margin is 2 to 10.
            bool inputAccepted = true;
            // This reads txtFixLength's current text directly. When called from BtnSure_Click,
            // CheckFixedLength has already replaced that text with its clamped value.
            var fixedLengthResult = CheckDataIsValid(txtFixLength.Text);
            bool isFixedLengthResultValid = fixedLengthResult.isValid;
            double fixedLengthResultData = fixedLengthResult.outputData;
            string textError = (string)FindResource("dswInputMarginWidthDataRangeError");
            if (isFixedLengthResultValid)
            {
                var result = CheckDataIsValid(textBox.Text);
                bool isValid = result.isValid;
                double inputData = result.outputData;
                bool digitsLengthResult = CheckDigitsValue(inputData);
                if (!isValid)
                {
                    PublicClass.MessageDisplay.Show(this, textError);

                    textBox.Text = "";
                    inputAccepted = false;
                }
                else
                {
                    //检查数字有效位数是否满足6位
                    if (!digitsLengthResult)
                    {
                        PublicClass.MessageDisplay.Show(this, (string)FindResource("dswInputMarginWidthDigitsLengthError"));
                        // Rounded to six decimals before the length-scaled range test.
                        inputData = double.Parse(inputData.ToString("0.######", CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture);
                        inputAccepted = false;
                    }
                    if (!CheckMarginWidthRangeValue(inputData, fixedLengthResultData))
                    {
                        PublicClass.MessageDisplay.Show(this, textError);
                        inputAccepted = false;
                    }
                    // Both ends scale with the bond length: MinMarginWidth × length up to
                    // MaxMarginWidthTimes × length.
                    double resultValue = GetReCorrectValue(inputData, Config.FixedConfigData.DrawSettingValueLimitConfig.MinMarginWidth * fixedLengthResultData,
                        Config.FixedConfigData.DrawSettingValueLimitConfig.MaxMarginWidthTimes * fixedLengthResultData);
                    textBox.Text = resultValue.ToString(CultureInfo.InvariantCulture);
                }
            }
            else
            {
                // An unusable bond length means the margin cannot be checked. This box is cleared
                // and the bond-length message shown, while the bond-length box is left as it is.
                PublicClass.MessageDisplay.Show(this, (string)FindResource("dswInputFixedLengthError"));
                textBox.Text = "";
                inputAccepted = false;
            }
            return inputAccepted;
        }

        /// <summary>
        /// 检查范围值
        /// </summary>
        /// <param name="inputData">测试数据</param>
        /// <returns></returns>
        private bool CheckMarginWidthRangeValue(double inputData, double fixedLengthResultData)
        {
            // These must be the same two products as the clamp in CheckMarginWidth. Otherwise a
            // value could be clamped to a bound that this test then rejects.
            return CheckRangeValue(inputData, Config.FixedConfigData.DrawSettingValueLimitConfig.MinMarginWidth * fixedLengthResultData,
                Config.FixedConfigData.DrawSettingValueLimitConfig.MaxMarginWidthTimes * fixedLengthResultData);
        }
        #endregion

        #region 实线键宽 验证

        /// <summary>
        /// 实线键宽 失去焦点事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">路由事件参数</param>
        private void TxtHashSpacing_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            CheckHashSpacing(textBox);
        }

        /// <summary>
        /// 检查数据是否正确
        /// </summary>
        /// <param name="textBox"></param>
        /// <returns></returns>
        private bool CheckHashSpacing(TextBox textBox)
        {
            // Mirrors CheckMarginWidth, but only the upper limit scales with bond length. The
            // range is MinHashSpacing up to MaxHashSpacingTimes × length, for example 1 to 8 for a
            // length of 20 with a factor of 0.4 and a minimum of 1.
            bool inputAccepted = true;
            var fixedLengthResult = CheckDataIsValid(txtFixLength.Text);
            bool isFixedLengthResultValid = fixedLengthResult.isValid;
            double fixedLengthResultData = fixedLengthResult.outputData;
            string textError = (string)FindResource("dswInputHashSpacingDataRangeError");
            if (isFixedLengthResultValid)
            {
                var result = CheckDataIsValid(textBox.Text);
                bool isValid = result.isValid;
                double inputData = result.outputData;
                bool digitsLengthResult = CheckDigitsValue(inputData);
                if (!isValid)
                {
                    PublicClass.MessageDisplay.Show(this, textError);
                    textBox.Text = "";
                    inputAccepted = false;
                }
                else
                {
                    //检查数字有效位数是否满足6位
                    if (!digitsLengthResult)
                    {
                        PublicClass.MessageDisplay.Show(this, (string)FindResource("dswInputHashSpacingDigitsLengthError"));
                        // Rounded to six decimals before the range test, as in the other decimal
                        // fields.
                        inputData = double.Parse(inputData.ToString("0.######", CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture);
                        inputAccepted = false;
                    }
                    if (!CheckHashSpacingRangeValue(inputData, fixedLengthResultData))
                    {
                        PublicClass.MessageDisplay.Show(this, textError);
                        inputAccepted = false;
                    }
                    // The lower bound is the fixed MinHashSpacing, not multiplied by the bond
                    // length, unlike the margin check.
                    double resultValue = GetReCorrectValue(inputData, Config.FixedConfigData.DrawSettingValueLimitConfig.MinHashSpacing,
                        Config.FixedConfigData.DrawSettingValueLimitConfig.MaxHashSpacingTimes * fixedLengthResultData);
                    textBox.Text = resultValue.ToString(CultureInfo.InvariantCulture);
                }
            }
            else
            {
                PublicClass.MessageDisplay.Show(this, (string)FindResource("dswInputFixedLengthError"));
                textBox.Text = "";
                inputAccepted = false;
            }
            return inputAccepted;
        }

        /// <summary>
        /// 检查范围值
        /// </summary>
        /// <param name="inputData">测试数据</param>
        /// <returns></returns>
        private bool CheckHashSpacingRangeValue(double inputData, double fixedLengthResultData)
        {
            // Keep these bounds in step with the clamp in CheckHashSpacing.
            return CheckRangeValue(inputData, Config.FixedConfigData.DrawSettingValueLimitConfig.MinHashSpacing,
                Config.FixedConfigData.DrawSettingValueLimitConfig.MaxHashSpacingTimes * fixedLengthResultData);
        }
        #endregion

        #region 反应键角 验证
        /// <summary>
        /// 反应键角 失去焦点事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">路由事件参数</param>
        private void CmbAngle_LostFocus(object sender, RoutedEventArgs e)
        {
            // Unlike the font-size handlers, this one does not filter on OriginalSource, so it
            // runs for every LostFocus routed to the angle combo.
            var textBox = sender as ComboBox;
            CheckAngle(textBox);
        }

        /// <summary>
        /// 检查数据是否正确
        /// </summary>
        /// <param name="textBox"></param>
        /// <returns></returns>
        private bool CheckAngle(ComboBox textBox)
        {
            // The integer parser is used, so there is no decimal-digits step. With limits of, say,
            // 30 and 150, "200" shows the error and leaves 150 in the combo.
            bool inputAccepted = true;
            string textError = (string)FindResource("dswInputAngleError");
            var result = CheckDataIsValid(textBox.Text, isInteger: true);
            bool isValid = result.isValid;
            double inputData = result.outputData;
            if (!isValid)
            {
                PublicClass.MessageDisplay.Show(this, textError);
                textBox.Text = "";
                inputAccepted = false;
            }
            else
            {
                //检查范围值
                if (!CheckAngleRangeValue(inputData))
                {
                    PublicClass.MessageDisplay.Show(this, textError);
                    inputAccepted = false;
                }
                double resultValue = GetReCorrectValue(inputData, Config.FixedConfigData.DrawSettingValueLimitConfig.MinAngle,
                    Config.FixedConfigData.DrawSettingValueLimitConfig.MaxAngle);
                // The corrected angle is written back as text, and BtnSure_Click later converts
                // that text with ToInt.
                textBox.Text = resultValue.ToString(CultureInfo.InvariantCulture);
            }
            return inputAccepted;
        }


        /// <summary>
        /// 检查范围值
        /// </summary>
        /// <param name="inputData">测试数据</param>
        /// <returns></returns>
        private bool CheckAngleRangeValue(double inputData)
        {
            return CheckRangeValue(inputData, Config.FixedConfigData.DrawSettingValueLimitConfig.MinAngle, Config.FixedConfigData.DrawSettingValueLimitConfig.MaxAngle);
        }
        #endregion

        #region 字体大小 验证 - 公用方法
        /// <summary>
        /// 原子标记字体大小 失去焦点事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">路由事件参数</param>
        private void CmbAtomLabelFontSize_LostFocus(object sender, RoutedEventArgs e)
        {
            // LostFocus is a bubbling routed event, so it reaches the combo from its parts. The
            // check runs only when the typed-in TextBox part is the one losing focus; other
            // LostFocus events are ignored.
            if (e.OriginalSource is TextBox)
            {
                var textBox = sender as ComboBox;
                CheckAtomLabelFontSize(textBox);
            }
        }

        /// <summary>
        /// 验证原子标记字体大小是否正确
        /// </summary>
        /// <param name="textBox"></param>
        /// <returns></returns>
        private bool CheckAtomLabelFontSize(ComboBox textBox)
        {
            // Atom-label and text font sizes share one pair of limits, so both wrappers hand off
            // to CheckLabelFontSize.
            return CheckLabelFontSize(textBox);
        }

        /// <summary>
        /// 验证文本标记字体大小是否正确
        /// </summary>
        /// <param name="textBox"></param>
        /// <returns></returns>
        private bool CheckTextLabelFontSize(ComboBox textBox)
        {
            return CheckLabelFontSize(textBox);
        }

        /// <summary>
        /// 验证标记字体大小是否正确
        /// </summary>
        /// <param name="textBox"></param>
        /// <returns></returns>
        private bool CheckLabelFontSize(ComboBox textBox)
        {
            // Integer sizes are clamped to MinFontSize–MaxFontSize. For example, with limits 6 and
            // 72, "100" shows the error and leaves 72 in the combo.
            bool inputAccepted = true;
            string textError = (string)FindResource("dswInputFontSizeError");
            var result = CheckDataIsValid(textBox.Text, isInteger: true);
            bool isValid = result.isValid;
            double inputData = result.outputData;
            if (!isValid)
            {
                PublicClass.MessageDisplay.Show(this, textError);
                textBox.Text = "";
                inputAccepted = false;
            }
            else
            {
                //检查范围值
                if (!CheckLabelFontSizeRangeValue(inputData))
                {
                    PublicClass.MessageDisplay.Show(this, textError);
                    inputAccepted = false;
                }
                double resultValue = GetReCorrectValue(inputData, Config.FixedConfigData.DrawSettingValueLimitConfig.MinFontSize,
                    Config.FixedConfigData.DrawSettingValueLimitConfig.MaxFontSize);
                textBox.Text = resultValue.ToString(CultureInfo.InvariantCulture);
            }
            return inputAccepted;
        }

        /// <summary>
        /// 文本字体大小 失去焦点事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">路由事件参数</param>
        private void CmbTextFontSize_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same OriginalSource filter as the atom-label size handler.
            if (e.OriginalSource is TextBox)
            {
                var textBox = sender as ComboBox;
                CheckTextLabelFontSize(textBox);
            }
        }

        /// <summary>
        /// 检查范围值
        /// </summary>
        /// <param name="inputData">测试数据</param>
        /// <returns></returns>
        private bool CheckLabelFontSizeRangeValue(double inputData)
        {
            // Both font-size combos use this single range.
            return CheckRangeValue(inputData, Config.FixedConfigData.DrawSettingValueLimitConfig.MinFontSize,
                 Config.FixedConfigData.DrawSettingValueLimitConfig.MaxFontSize);
        }
        #endregion

        #region 公用方法
        /// <summary>
        /// 检测数据是否有效
        /// </summary>
        /// <param name="inputText"></param>
        /// <param name="isInteger"></param>
        /// <returns></returns>
        private (bool isValid, double outputData) CheckDataIsValid(string inputText, bool isInteger = false)
        {
            // Picks the HelpTool parser according to isInteger and returns its pair unchanged.
            // Integer results are carried in the same double slot, so every caller can use the
            // shared range and clamp helpers.
            bool isValid;
            double inputData;
            if (!isInteger)
            {
                (isValid, inputData) = PublicClass.HelpTool.CheckDrawSettingDoubleTextValue(inputText);
            }
            else
            {
                // The integer result's fields are copied out by name into the same
                // isValid/outputData shape the double path uses.
                var resultDataTuple = PublicClass.HelpTool.CheckDrawSettingIntegerTextValue(inputText);
                (isValid, inputData) = (resultDataTuple.isValid, resultDataTuple.outputData);
            }
            return (isValid, inputData);
        }


        /// <summary>
        /// 检查数据的有效位数
        /// </summary>
        /// <param name="tempData"></param>
        /// <param name="maxDecimalDigits">最大位数</param>
        /// <returns></returns>
        private bool CheckDigitsValue(double tempData, int maxDecimalDigits = 6)
        {
            // Counts the characters after "." in the invariant-culture text of the value. For
            // 3.1234567 the text is "3.1234567", the index is 2, and 9 − 2 = 7 > 6, so the result
            // is false. For a whole number there is no ".", so IndexOf gives −1, the index becomes
            // 0, and the result is true.
            string tempDataS = tempData.ToString(CultureInfo.InvariantCulture);
            int index = tempDataS.IndexOf('.') + 1;
            if (index > 0 && tempDataS.Length - index > maxDecimalDigits)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 检查范围值
        /// </summary>
        /// <param name="inputValue">测试数据</param>
        /// <param name="minValue">最小值</param>
        /// <param name="maxValue">最大值</param>
        /// <returns></returns>
        private bool CheckRangeValue(double inputValue, double minValue, double maxValue)
        {
            // Inclusive on both ends: false only when strictly above maxValue or strictly below
            // minValue. Each caller passes the same bounds to GetReCorrectValue, so a false result
            // here comes with a clamp to the bound that was crossed.
            bool result = true;
            //检查范围值
            if (inputValue > maxValue)
            {
                result = false;
            }
            else if (inputValue < minValue)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 修正在允许范围内的值
        /// </summary>
        /// <param name="inputValue"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        private double GetReCorrectValue(double inputValue, double minValue, double maxValue)
        {
            // Clamps first, then rounds to at most six decimals through the "0.######" format and
            // parses back. With bounds 0.5 and 5, 7 becomes 5 and 2.1234567 becomes 2.123457.
            double resultValue = inputValue;
            //检查范围值
            if (inputValue > maxValue)
            {
                resultValue = maxValue;
            }
            else if (inputValue < minValue)
            {
                resultValue = minValue;
            }
            // Because rounding comes after clamping, a bound with more than six decimals is itself
            // rounded before it is returned.
            return double.Parse(resultValue.ToString("0.######", CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        #endregion

        /// <summary>
        /// 确定按钮 触发事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">路由事件参数</param>
        private void BtnSure_Click(object sender, RoutedEventArgs e)
        {
            // && stops at the first failing check, so later fields are neither validated nor
            // corrected on that click. Order matters: bond length is checked and rewritten before
            // margin and hash spacing, which read txtFixLength, so their limits use the corrected
            // length. Failing checks still leave corrected values, so a second click can pass with
            // them.
            if (CheckFixedLength(txtFixLength) && CheckSpacing(txtSpacing) && CheckLineWidth(txtLineWidth) &&
                CheckBoldWidth(txtBoldWidth) && CheckMarginWidth(txtMarginWidth) && CheckHashSpacing(txtHashSpacing) &&
                CheckAngle(cmbAngle) && CheckAtomLabelFontSize(cmbAtomLabelFontSize) && CheckTextLabelFontSize(cmbTextFontSize))
            {
                // Lengths are passed on as the corrected box text, not as numbers. Angle and font
                // sizes are converted with ToInt, and style codes are SelectedIndex + 1, which
                // gives 0 when nothing is selected.
                GFormatValue formateData = new GFormatValue
                {
                    FixedLength = txtFixLength.Text,
                    Spacing = txtSpacing.Text,
                    LineWidth = txtLineWidth.Text,
                    BoldWidth = txtBoldWidth.Text,
                    MarginWidth = txtMarginWidth.Text,
                    HashSpacing = txtHashSpacing.Text,

                    ChainsAngle = cmbAngle.Text.ToInt(),

                    TextFontName = cmbTextFont.Text,
                    TextFontStyle = cmbTextFontStyle.SelectedIndex + 1,
                    TextFontSize = cmbTextFontSize.Text.ToInt(),
                    AtomFontName = cmbAtomLabelFont.Text,
                    AtomFontStyle = cmbAtomLabelFontStyle.SelectedIndex + 1,
                    AtomFontSize = cmbAtomLabelFontSize.Text.ToInt(),

                    DocumentType = (int)KDFormatType.KDUserDefined
                };

                //通知窗口列表更新数据
                try
                {
                    // Any exception from a subscriber is caught and dropped, so the window still
                    // closes with DialogResult true.
                    SettingChanged?.Invoke(formateData);
                }
                catch { }
                DialogResult = true;
                Close();
            }
        }

        #region 参考文献格式
        private void BtnMoreInfomation_Click(object sender, RoutedEventArgs e)
        {
            // Setting Owner ties the description window to this dialog. ShowDialog blocks here
            // until that window is closed.
            var t = new DrawSettingDescriptionWindow() { Owner = this };
            t.ShowDialog();
        }
        #endregion

        /// <summary>
        /// Raised only from BtnSure_Click after every check passes and before the dialog closes.
        /// Subscribers receive the values the controls show at that moment.
        /// </summary>
        public event Action<GFormatValue> SettingChanged;
    }
}
