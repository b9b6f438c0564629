/*
 * Asks the user to confirm and reports the answer through DialogResult, plus the public isChecked
 * field when the optional checkbox is shown. The constructors that take text chain to the
 * parameterless or the bool constructor. Both of those load the markup, set the checkbox
 * visibility and bind the system close command to a false result.
 */
using System.Windows;
using System.Windows.Input;

namespace RalteTec.WpfForm.DialogWindows {
  public partial class ConfirmWindow : Window {
    public ConfirmWindow() {
      InitializeComponent();
      noHitCheck.Visibility = Visibility.Hidden;
      this.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, CloseWindow));
    }

    /// <summary>
    /// True shows the noHitCheck box. False hides it with Hidden rather than Collapsed, so its
    /// layout space stays reserved.
    /// </summary>
    public ConfirmWindow(bool check) {
      InitializeComponent();
      if (check) {
        noHitCheck.Visibility = Visibility.Visible;
      } else {
        noHitCheck.Visibility = Visibility.Hidden;
      }
      this.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, CloseWindow));
    }

    private void CloseWindow(object sender, ExecutedRoutedEventArgs e) {
      this.DialogResult = false;
      SystemCommands.CloseWindow(this);
    }

    public ConfirmWindow(string contentText) : this() {
      // The title and content change only for non-blank text; otherwise the markup's own values
      // stay.
      if (!string.IsNullOrWhiteSpace(contentText)) {
        lblTitle.Content = this.FindResource("confirmTitle");
        tbConfirmContent.Text = contentText;
      }
    }
    public ConfirmWindow(string contentText, bool check) : this(check) {
      if (!string.IsNullOrWhiteSpace(contentText)) {
        lblTitle.Content = this.FindResource("confirmTitle");
        tbConfirmContent.Text = contentText;
      }
    }

    public static readonly DependencyProperty WindowTitleProperty
        = DependencyProperty.Register("WindowTitle", typeof(string), typeof(ConfirmWindow), new FrameworkPropertyMetadata(""));

    public string WindowTitle {
      get { return (string)this.GetValue(WindowTitleProperty); }
      set { this.SetValue(WindowTitleProperty, value); }
    }

    /// <summary>
    /// Written only when the sure button is pressed, so cancel or close leave it false.
    /// </summary>
    public bool isChecked = false;

    private void BtnClose_Click(object sender, RoutedEventArgs e) {
      this.DialogResult = false;
      SystemCommands.CloseWindow(this);
    }

    private void BtnSure_Click(object sender, RoutedEventArgs e) {
      this.DialogResult = true;
      isChecked = noHitCheck.IsChecked.Value;
      SystemCommands.CloseWindow(this);
    }

    public void SetCancelVisbility(Visibility visibility) {
      btnCancle.Visibility = visibility;
    }
    public void SetCloseVisbility(Visibility visibility) {
      btnClose.Visibility = visibility;
    }

    private void noHitCheck_Click(object sender, RoutedEventArgs e) {

    }
  }
}
