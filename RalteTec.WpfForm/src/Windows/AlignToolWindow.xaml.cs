using RalteTec.WpfForm.Model;
using System.Windows;
using System.Windows.Input;

namespace RalteTec.WpfForm.Windows
{
    /// <summary>
    /// Floating align tool (like ColorToolWindow): align, distribute and stack the selected
    /// objects. The main window switches its buttons on and off with the selection, and closing
    /// only hides it.
    /// </summary>
    public partial class AlignToolWindow : Window
    {
        private readonly OtherUIConfigModel otherUIConfig;

        public event ChemAttrCloseHandler CloseHandler;

        public AlignToolWindow(Window owner, OtherUIConfigModel otherUIConfig)
        {
            InitializeComponent();
            Owner = owner;
            this.otherUIConfig = otherUIConfig;
            // Closing is cancelled so the window is only hidden and can be shown again with its
            // state; CloseHandler still fires through HideWindow.
            Closing += (sender, e) =>
            {
                e.Cancel = true;
                HideWindow();
            };
        }

        public void ShowChemAttr()
        {
            Show();
        }

        public void HideWindow()
        {
            Hide();
            // Raised on every hide, whether it comes from the close button or from Closing.
            CloseHandler?.Invoke();
        }

        public void SetAlignFunctionStatus(bool available)
        {
            alignButtons.IsEnabled = available;
        }

        public void SetAutoDistributionFunctionStatus(bool available)
        {
            btnAutoDistribution.IsEnabled = available;
        }

        public void SetStickFunctionStatus(bool available)
        {
            stickButtons.IsEnabled = available;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Only the close button clears AlignToolStatus; a close request through Closing hides
            // the window but leaves the setting as it was.
            otherUIConfig.AlignToolStatus = false;
            HideWindow();
        }

        private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// Each button forwards to a static MainWindow method; whether it can be clicked is set
        /// from outside through the Set...FunctionStatus methods.
        /// </summary>
        private void BtnAlignTop_Click(object sender, RoutedEventArgs e) => MainWindow.SetAlignTop();
        private void BtnAlignBottom_Click(object sender, RoutedEventArgs e) => MainWindow.SetAlignBottom();
        private void BtnAlignMiddle_Click(object sender, RoutedEventArgs e) => MainWindow.SetTopBottomCenterAlign();
        private void BtnAlignLeft_Click(object sender, RoutedEventArgs e) => MainWindow.SetAlignLeft();
        private void BtnAlignRight_Click(object sender, RoutedEventArgs e) => MainWindow.SetAlignRight();
        private void BtnAlignCenter_Click(object sender, RoutedEventArgs e) => MainWindow.SetLeftRightMidAlign();
        private void BtnAutoDistribution_Click(object sender, RoutedEventArgs e) => MainWindow.SetAutoDistribution();
        private void BtnZTop_Click(object sender, RoutedEventArgs e) => MainWindow.SetZTop();
        private void BtnZBottom_Click(object sender, RoutedEventArgs e) => MainWindow.SetZBottom();
    }
}
