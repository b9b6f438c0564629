/*
 * Asks the user to pick one of two confirming actions or cancel, with all button texts and the
 * prompt set through dependency properties. Clicking either confirm button sets DialogResult to
 * true and records which one in ClickedButton. Cancel and the close button record CancelButton and
 * close without setting DialogResult.
 */
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// ThreeButtonConfirmWindow
    /// </summary>
    public partial class ThreeButtonConfirmWindow
    {
        /// <summary>
        /// SureButton1TextProperty
        /// </summary>
        public static readonly DependencyProperty SureButton1TextProperty =
           DependencyProperty.Register("SureButton1Text", typeof(string), typeof(ThreeButtonConfirmWindow), new FrameworkPropertyMetadata(""));

        /// <summary>
        /// Gets or sets SureButton1Text.
        /// </summary>
        public string SureButton1Text
        {
            get { return (string)GetValue(SureButton1TextProperty); }
            set { SetValue(SureButton1TextProperty, value); }
        }

        /// <summary>
        /// SureButton2TextProperty
        /// </summary>
        public static readonly DependencyProperty SureButton2TextProperty =
         DependencyProperty.Register("SureButton2Text", typeof(string), typeof(ThreeButtonConfirmWindow), new FrameworkPropertyMetadata(""));

        /// <summary>
        /// Gets or sets SureButton2Text.
        /// </summary>
        public string SureButton2Text
        {
            get { return (string)GetValue(SureButton2TextProperty); }
            set { SetValue(SureButton2TextProperty, value); }
        }

        /// <summary>
        /// CancelTextProperty
        /// </summary>
        public static readonly DependencyProperty CancelTextProperty =
          DependencyProperty.Register("CancelText", typeof(string), typeof(ThreeButtonConfirmWindow), new FrameworkPropertyMetadata(""));

        /// <summary>
        /// Gets or sets CancelText.
        /// </summary>
        public string CancelText
        {
            get { return (string)GetValue(CancelTextProperty); }
            set { SetValue(CancelTextProperty, value); }
        }

        /// <summary>
        /// ConfirmTipTextProperty
        /// </summary>
        public static readonly DependencyProperty ConfirmTipTextProperty =
        DependencyProperty.Register("ConfirmTipText", typeof(string), typeof(ThreeButtonConfirmWindow), new FrameworkPropertyMetadata(""));

        /// <summary>
        /// Gets or sets ConfirmTipText.
        /// </summary>
        public string ConfirmTipText
        {
            get { return (string)GetValue(ConfirmTipTextProperty); }
            set { SetValue(ConfirmTipTextProperty, value); }
        }

        /// <summary>
        /// 获取点击的按钮
        /// </summary>
        public ThreeButtonWindowClickButton ClickedButton { get; private set; }

        /// <summary>
        /// constructor
        /// </summary>
        public ThreeButtonConfirmWindow()
        {
            this.InitializeComponent();
            // The cancel text comes from a resource after InitializeComponent, so a caller can
            // still replace it afterwards; the other texts default to empty.
            this.CancelText = this.FindResource("btnCancel").ToString();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // The close button counts as cancel, so callers need only check ClickedButton.
            this.ClickedButton = ThreeButtonWindowClickButton.CancelButton;
            this.Close();
        }

        /// <summary>
        /// One handler serves all three buttons; it tells them apart by comparing the clicked
        /// control's Name with each named button.
        /// </summary>
        private void ButtonFunc_Click(object sender, RoutedEventArgs e)
        {
            var button = e.OriginalSource as Button;
            if (button.Name == this.btnSure1.Name)
            {
                // Setting DialogResult closes a window shown with ShowDialog, so no Close call
                // follows here.
                this.DialogResult = true;
                this.ClickedButton = ThreeButtonWindowClickButton.Button1;
            }
            else if (button.Name == this.btnSure2.Name)
            {
                this.DialogResult = true;
                this.ClickedButton = ThreeButtonWindowClickButton.Button2;
            }
            else if (button.Name == this.btnCancel.Name)
            {
                // Cancel leaves DialogResult unset, so ShowDialog returns false.
                this.ClickedButton = ThreeButtonWindowClickButton.CancelButton;
                this.Close();
            }
        }
    }
}
