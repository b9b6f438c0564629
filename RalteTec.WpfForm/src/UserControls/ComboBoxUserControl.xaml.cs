/*
 * Code-behind for a combo-box user control; it only loads the control's content from XAML.
 */
using System.Windows.Controls;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// ComboBoxUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class ComboBoxUserControl : UserControl
    {
        public ComboBoxUserControl()
        {
            InitializeComponent();
        }
    }
}
