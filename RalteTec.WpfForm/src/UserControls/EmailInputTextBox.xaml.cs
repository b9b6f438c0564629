using System.Windows.Controls;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// E-mail field of the account forms; txtInputValue is the HintTextBox it wraps.
    /// </summary>
    public partial class EmailInputTextBox : UserControl
    {
        public event TextChangedEventHandler TextChanged;

        public EmailInputTextBox()
        {
            InitializeComponent();
        }

        public string InputText
        {
            get { return txtInputValue.InputText; }
            set { txtInputValue.InputText = value; }
        }

        public void InputFocus()
        {
            txtInputValue.InputFocus();
        }

        private void TxtInputValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Re-raised with this control as sender, so handlers see the wrapper, not the inner
            // box. The event args pass through unchanged.
            TextChanged?.Invoke(this, e);
        }
    }
}
