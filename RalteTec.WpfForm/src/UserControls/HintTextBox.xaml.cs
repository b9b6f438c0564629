using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// Text box of the account forms: a hint while it is empty and a clear button while it is not.
    /// </summary>
    public partial class HintTextBox : UserControl
    {
        public static readonly DependencyProperty HintTextProperty =
            DependencyProperty.Register("HintText", typeof(string), typeof(HintTextBox), new PropertyMetadata(""));

        public event TextChangedEventHandler TextChanged;

        public HintTextBox()
        {
            InitializeComponent();
        }

        public string HintText
        {
            get { return (string)GetValue(HintTextProperty); }
            set { SetValue(HintTextProperty, value); }
        }

        public string InputText
        {
            get { return txtInputValue.Text; }
            set { txtInputValue.Text = value; }
        }

        /// <summary>
        /// An alias for InputText. Both read and write the inner TextBox.
        /// </summary>
        public string Text
        {
            get { return InputText; }
            set { InputText = value; }
        }

        public void InputFocus()
        {
            txtInputValue.Focus();
        }

        public void SelectionStart(int index)
        {
            txtInputValue.SelectionStart = index;
        }

        private void TxtInputValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool empty = string.IsNullOrEmpty(txtInputValue.Text);
            txtHintText.Visibility = empty ? Visibility.Visible : Visibility.Hidden;
            // Collapsed, so the clear button takes no space while the box is empty. The hint is
            // only Hidden.
            btnClear.Visibility = empty ? Visibility.Collapsed : Visibility.Visible;
            // The inner TextBox's args are forwarded unchanged, with this control as the sender.
            TextChanged?.Invoke(this, e);
        }

        private void BtnClear_Click(object sender, RoutedEventArgs e)
        {
            // Clear raises TextChanged, so the hint and the clear button update through the
            // handler above.
            txtInputValue.Clear();
            txtInputValue.Focus();
        }
    }
}
