/*
 * Shows a message in a window whose title and body come from two string dependency properties, so
 * the XAML can bind to them. Each public constructor chains to the private one. That one loads the
 * markup and handles the system close command by setting DialogResult to false before closing.
 */
using System.Windows;
using System.Windows.Input;

namespace RalteTec.WpfForm.DialogWindows {
  /// <summary>
  /// AlertWindow.xaml 的交互逻辑
  /// </summary>
  public partial class AlertWindow : Window {
    /// <summary>
    /// Shared setup for all constructors. Setting DialogResult in the close handler needs the
    /// window to have been opened with ShowDialog.
    /// </summary>
    private AlertWindow() {
      this.InitializeComponent();
      this.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, CloseWindow));
    }

    public AlertWindow(string title, string content)
        : this() {
      // A null or empty title leaves WindowTitle at its registered default, an empty string.
      if (!string.IsNullOrEmpty(title)) {
        this.WindowTitle = title;
      }

      this.AlertContent = content;
    }

    public AlertWindow(string content)
        : this(null, content) {

    }

    public static DependencyProperty WindowTitleProperty
        = DependencyProperty.Register("WindowTitle", typeof(string), typeof(AlertWindow), new FrameworkPropertyMetadata(""));

    public static DependencyProperty AlertContentProperty
        = DependencyProperty.Register("AlertContent", typeof(string), typeof(AlertWindow), new FrameworkPropertyMetadata(""));

    public string WindowTitle {
      get {
        return (string)this.GetValue(WindowTitleProperty);
      }
      set {
        this.SetValue(WindowTitleProperty, value);
      }
    }
    public string AlertContent {
      get {
        return (string)this.GetValue(AlertContentProperty);
      }
      set {
        this.SetValue(AlertContentProperty, value);
      }
    }

    private void CloseWindow(object sender, ExecutedRoutedEventArgs e) {
      this.DialogResult = false;
      SystemCommands.CloseWindow(this);
    }

    private void BtnClose_Click(object sender, RoutedEventArgs e) {
      this.Close();
    }

    private void GNormalButton_Click(object sender, RoutedEventArgs e) {
      this.Close();
    }
  }
}
