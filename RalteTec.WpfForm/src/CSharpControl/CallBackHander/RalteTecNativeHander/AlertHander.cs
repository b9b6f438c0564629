/*
 * Shows text sent by the web page as a modal confirm window with its cancel and close buttons
 * hidden, owned by the window that hosts the browser. Nothing is shown when no browser was given.
 */
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.Logic;
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander
{
    public class AlertHander : CallBackBaseHander
    {
        private RalteTecWebBrowser webBrowser;

        public AlertHander(RalteTecWebBrowser webBrowser)
        {
            this.webBrowser = webBrowser;
        }

        public override void action(string param)
        {
            if (webBrowser != null)
            {
                // Dispatcher.Invoke is synchronous and ShowDialog runs inside it, so the calling
                // thread waits until the user dismisses the window.
                webBrowser.Dispatcher.Invoke(() =>
                {
                    var win = new ConfirmWindow(param);
                    win.SetCancelVisbility(Visibility.Collapsed);
                    win.SetCloseVisbility(Visibility.Collapsed);
                    win.Owner = Window.GetWindow(webBrowser);
                    win.ShowDialog();
                });
            }
        }


        public override string backAction(string param)
        {
            return null;
        }

        public override string HanderName()
        {
            return KDNativeHanderName.alert;
        }
    }
}
