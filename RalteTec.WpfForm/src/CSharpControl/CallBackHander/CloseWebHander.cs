/*
 * Closes the window passed to the constructor when the page sends the close-web callback; the
 * param is ignored.
 */
using System.Windows;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander
{
    public class CloseWebHander: CallBackBaseHander
    {
        private Window window;
        public CloseWebHander(Window _window)
        {
            window = _window;
        }
        public override string HanderName()
        {
            return JsHanderName.HANDER_CLOSEWEB;
        }

        public override void action(string param)
        {
            if (window != null)
            {
                // Close has to run on the window's own thread, so it goes through
                // Dispatcher.Invoke; a null window turns the call into a no-op.
                window.Dispatcher.Invoke(() =>
                {
                    window.Close();
                });
            }
        }

        public override string backAction(string param)
        {
            return "";
        }

     
    }
}
