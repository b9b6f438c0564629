using RalteTec.WpfForm.UserControls;
using System.Windows;

namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// Guide bubble under the work station's "manage company" button, telling the user that the
    /// company is managed there.
    /// </summary>
    public partial class UserComanyManagerPopup : PopupEx
    {
        public UserComanyManagerPopup()
        {
            InitializeComponent();
        }

        public void SetLanguage()
        {
            txtGuide.Text = (string)FindResource("comManageGuideTip");
            btnKnow.Content = (string)FindResource("comManageGuideKnow");
        }

        private void BtnKnow_Click(object sender, RoutedEventArgs e)
        {
            IsOpen = false;
        }
    }
}
