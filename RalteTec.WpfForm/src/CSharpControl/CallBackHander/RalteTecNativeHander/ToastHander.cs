/*
 * Shows the page's text as a short message through ViewLogic.ShowMessage. The call is marshalled
 * to the browser's UI thread and given the browser's host window.
 */
using RalteTec.WpfForm.Logic;
using System.Windows;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander
{
    public class ToastHander : CallBackBaseHander
    {
        private RalteTecWebBrowser webBrowser;

        public ToastHander(RalteTecWebBrowser webBrowser)
        {
            this.webBrowser = webBrowser;
        }

        public override void action(string param)
        {
            if (webBrowser != null)
            {
                webBrowser.Dispatcher.Invoke(() =>
                {
                    ViewLogic.ShowMessage(Window.GetWindow(webBrowser), param);
                });
            }
        }

        public override string backAction(string param)
        {
            // There is no synchronous result; the message is only displayed.
            return null;
        }

        public override string HanderName()
        {
            return KDNativeHanderName.toast;
        }
    }
}
