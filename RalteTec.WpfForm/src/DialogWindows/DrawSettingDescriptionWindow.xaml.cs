/*
 * Plain information dialog that closes when its close button is clicked or any mouse button is
 * pressed on its picture.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// DrawSettingDescriptionWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DrawSettingDescriptionWindow : Window
    {
        public DrawSettingDescriptionWindow()
        {
            InitializeComponent();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void imgBigPicture_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
