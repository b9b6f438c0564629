/*
 * Wraps an inner text box (txtInputValue) and a hint element (txtHintText) so that the hint shows
 * while the input is empty and is cleared once it holds text. The dependency properties declare
 * the control's settings, and Text is the only one this code writes to: it is copied from the
 * inner box on every text change. The inner box's focus and text-change handlers refresh the hint,
 * mostly through DecisionHintText. They then re-raise GetFocused, LoseFocused and TextChanged with
 * the inner box as sender and the original event args.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// HintTextTextBox.xaml 的交互逻辑
    /// </summary>
    public partial class HintTextTextBox : UserControl
    {
        /// <summary>
        /// Two-way by default, with LostFocus as the default source update trigger; the fifth
        /// metadata argument (true) prohibits animating the property. The default is WhiteSmoke.
        /// </summary>
        public static readonly DependencyProperty TextBoxBorderBrushProperty =
            DependencyProperty.Register("TextBoxBorderBrush",
                typeof(SolidColorBrush),
                typeof(HintTextTextBox),
                new FrameworkPropertyMetadata(Brushes.WhiteSmoke, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    null, null, true, UpdateSourceTrigger.LostFocus));

        /// <summary>
        /// Same metadata pattern as TextBoxBorderBrush: two-way, LostFocus trigger, not animatable,
        /// WhiteSmoke default.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty =
            DependencyProperty.Register("BackgroundColor", typeof(SolidColorBrush), typeof(HintTextTextBox),
                new FrameworkPropertyMetadata(Brushes.WhiteSmoke, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    null, null, true, UpdateSourceTrigger.LostFocus));

        /// <summary>
        /// Unlike the other properties, Text defaults to the PropertyChanged trigger, so a bound
        /// source gets each keystroke instead of waiting for focus loss; the default is the empty
        /// string.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(HintTextTextBox),
                new FrameworkPropertyMetadata("",
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    null, null, true, UpdateSourceTrigger.PropertyChanged));

        /// <summary>
        /// Read only when DecisionHintText runs, and there is no change callback, so setting
        /// HintText alone does not refresh a hint already on screen.
        /// </summary>
        public static readonly DependencyProperty HintTextProperty =
            DependencyProperty.Register("HintText", typeof(string), typeof(HintTextTextBox),
                new FrameworkPropertyMetadata("",
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    null, null, true, UpdateSourceTrigger.LostFocus));

        public static readonly DependencyProperty HintTextColorProperty =
            DependencyProperty.Register("HintTextColor", typeof(SolidColorBrush), typeof(HintTextTextBox),
                new FrameworkPropertyMetadata(Brushes.WhiteSmoke, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    null, null, true, UpdateSourceTrigger.LostFocus));

        /// <summary>
        /// An int, not a WPF CornerRadius struct, defaulting to 0.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(int), typeof(HintTextTextBox),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    null, null, true, UpdateSourceTrigger.LostFocus));

        /// <summary>
        /// Defaults to zero on all four sides.
        /// </summary>
        public static readonly DependencyProperty TextBoxBorderThicknessProperty =
            DependencyProperty.Register("TextBoxBorderThickness", typeof(Thickness),
                typeof(HintTextTextBox),
                new FrameworkPropertyMetadata(new Thickness(0, 0, 0, 0),
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    null, null, true, UpdateSourceTrigger.LostFocus));

        /// <summary>
        /// Defaults to 10000.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register("MaxLength", typeof(int), typeof(HintTextTextBox),
                new FrameworkPropertyMetadata(10000, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    null, null, true, UpdateSourceTrigger.LostFocus));

        public SolidColorBrush TextBoxBorderBrush
        {
            get { return (SolidColorBrush) GetValue(TextBoxBorderBrushProperty); }
            set { SetValue(TextBoxBorderBrushProperty, value); }
        }

        public SolidColorBrush BackgroundColor
        {
            get { return (SolidColorBrush) GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        public string Text
        {
            get { return (string) GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string HintText
        {
            get { return (string) GetValue(HintTextProperty); }
            set { SetValue(HintTextProperty, value); }
        }

        public SolidColorBrush HintTextColor
        {
            get { return (SolidColorBrush) GetValue(HintTextColorProperty); }
            set { SetValue(HintTextColorProperty, value); }
        }

        public int CornerRadius
        {
            get { return (int) GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Thickness TextBoxBorderThickness
        {
            get { return (Thickness) GetValue(TextBoxBorderThicknessProperty); }
            set { SetValue(TextBoxBorderThicknessProperty, value); }
        }

        public int MaxLength
        {
            get { return (int) GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        /// <summary>
        /// Forwards to the inner box, so the selection lives there, not on this UserControl.
        /// </summary>
        public void SelectAll()
        {
            txtInputValue.SelectAll();
        }

        /// <summary>
        /// Calls Focus on the inner box and discards its bool result.
        /// </summary>
        public void SetFocus()
        {
            txtInputValue.Focus();
        }

        /// <summary>
        /// All three are raised with the inner box as sender, not this control.
        /// </summary>
        public event TextChangedEventHandler TextChanged;
        public event EventHandler GetFocused;
        public event EventHandler LoseFocused;

        public HintTextTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears the hint only when the box already holds non-whitespace text; an empty or
        /// whitespace-only box keeps its current hint content while focused.
        /// </summary>
        private void TxtInputValue_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(txtInputValue.Text))
            {
                txtHintText.Content = "";
            }

            GetFocused?.Invoke(sender, e);
        }

        /// <summary>
        /// Recomputes the hint before notifying LoseFocused subscribers, so they see the final hint
        /// state.
        /// </summary>
        private void TxtInputValue_LostFocus(object sender, RoutedEventArgs e)
        {
            DecisionHintText();

            LoseFocused?.Invoke(sender, e);
        }

        /// <summary>
        /// The hint is refreshed and Text copied before TextChanged fires, so subscribers reading
        /// this control's Text get the new value; with the PropertyChanged trigger a bound source
        /// is also updated first.
        /// </summary>
        private void TxtInputValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            DecisionHintText();

            Text = ((TextBox) sender).Text;

            TextChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Uses IsNullOrEmpty, so whitespace counts as content here: "  " hides the hint, while the
        /// focus handler treats the same text as blank.
        /// </summary>
        private void DecisionHintText()
        {
            if (string.IsNullOrEmpty(txtInputValue.Text))
            {
                txtHintText.Content = HintText;
            }
            else
            {
                txtHintText.Content = "";
            }
        }

        /// <summary>
        /// Passes the index straight to TextBox.SelectionStart, which throws
        /// ArgumentOutOfRangeException for a negative value.
        /// </summary>
        public void SelectionStart(int index)
        {
            txtInputValue.SelectionStart = index;
        }
    }
}
