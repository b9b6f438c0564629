/*
 * Edits the proxy part of the UI configuration. The constructor loads the saved host, port and
 * enabled flag, Save validates and writes them back, and Test checks whether the entered host and
 * port can be reached. CheckProxyData is the shared gate for Save and Test. txtTestHint shows its
 * error or the test result until the host or port text changes or the proxy is turned off.
 */
using RalteTec.Common;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace RalteTec.WpfForm.Windows
{
    /// <summary>
    /// SettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingWindow : Window
    {

        public SettingWindow()
        {
            InitializeComponent();
            // If the config or its ProxyData is null, the fields keep their XAML defaults.
            OtherUIConfigModel otherConfig = OtherUIConfigHelper.GetOtherUIConfigFromConfigFile();
            if (otherConfig != null)
            {
                // 代理
                if (otherConfig.ProxyData != null)
                {
                    txtHost.Text = otherConfig.ProxyData.Host;
                    txtPort.Text = otherConfig.ProxyData.Port.ToString();

                    cbProxy.IsChecked = otherConfig.ProxyData.ProxyEnable;
                    // The panel is shown only when the proxy is enabled; otherwise it keeps its
                    // XAML visibility.
                    if (otherConfig.ProxyData.ProxyEnable)
                    {
                        ProxyPanel.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closing reports DialogResult true whether or not anything was saved.
            this.DialogResult = true;
            this.Close();
        }

        private void btnSure_Click(object sender, RoutedEventArgs e)
        {
            if (CheckProxyData())
            {
                string host = txtHost.Text;
                string port = txtPort.Text;
                // 代理
                OtherUIConfigModel writeConfig = OtherUIConfigHelper.GetOtherUIConfigFromConfigFile();
                ProxySetModel proxyModel = new ProxySetModel();
                proxyModel.Host = host;
                // This parse succeeds because CheckProxyData already parsed the same text.
                proxyModel.Port = int.Parse(port);
                proxyModel.ProxyEnable = (bool)cbProxy.IsChecked;
                writeConfig.ProxyData = proxyModel;
                OtherUIConfigHelper.WriteOtherUIConfigFromConfigFile(writeConfig);
                ViewLogic.ShowMessage(this, (string)FindResource("setting_successs"));
            }
        }

        private bool CheckProxyData()
        {
            string host = txtHost.Text;
            string port = txtPort.Text;
            // Both fields must be non-empty, and the port must parse as an int. For example,
            // "8080" passes, but "80.8" and "-" fail.
            if (string.IsNullOrEmpty(host) || string.IsNullOrEmpty(port))
            {
                ShowDataErrorMsg();
                return false;
            }
            try
            {
                // The parse is used only as a check, and any exception marks the port invalid.
                int.Parse(port);
            }
            catch (Exception)
            {
                ShowDataErrorMsg();
                return false;
            }
            return true;
        }

        private void ShowDataErrorMsg()
        {
            txtTestHint.Visibility = Visibility.Visible;
            // Sets red text so the hint reads as an error, since a successful test turns it green.
            txtTestHint.Foreground = new SolidColorBrush(Colors.Red);
            txtTestHint.Text = (string)FindResource("setting_proxy_input_hint");
        }

        private void BtnTest_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckProxyData())
            {
                return;
            }
            string host = txtHost.Text;
            int port = int.Parse(txtPort.Text);
            string platformInfo = host + ":" + port.ToString();
            // The result picks either the green success hint or the red error hint.
            bool result = InternetCheckHelper.PingServer(host, port);
            if (result)
            {
                string str = string.Format((string)FindResource("setting_proxy_test_success_hint"), platformInfo);
                txtTestHint.Foreground = new SolidColorBrush(Colors.Green);
                txtTestHint.Text = str;
            }
            else
            {
                string str = string.Format((string)FindResource("setting_proxy_test_error_hint"), platformInfo);
                txtTestHint.Foreground = new SolidColorBrush(Colors.Red);
                txtTestHint.Text = str;
            }
            txtTestHint.Visibility = Visibility.Visible;
        }

        private void txtHost_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Clears the hint on every host edit so an old test result is not shown for new input.
            txtTestHint.Visibility = Visibility.Hidden;
            txtTestHint.Text = "";
        }

        private void txtPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtTestHint.Visibility = Visibility.Hidden;
            txtTestHint.Text = "";
        }

        private void cbProxy_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)cbProxy.IsChecked)
            {
                ProxyPanel.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden keeps the panel's layout space while hiding the panel and its hint.
                ProxyPanel.Visibility = Visibility.Hidden;
                txtTestHint.Text = "";
                txtTestHint.Visibility = Visibility.Hidden;
            }
        }

        private void txtPort_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Blocks typed characters other than digits, dots and minus signs. Values such as
            // "80.8" can still be typed, but CheckProxyData rejects them.
            var reg = new Regex(@"[^0-9.-]+");
            e.Handled = reg.IsMatch(e.Text);
        }
    }
}
