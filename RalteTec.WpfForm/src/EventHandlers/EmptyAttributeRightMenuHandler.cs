/*
 * A CefSharp context menu handler that removes every menu item, so a right-click shows no menu.
 * The other callbacks return false or do nothing, which leaves CefSharp's default handling in
 * place.
 */
using CefSharp;
using RalteTec.WpfForm.Config;

namespace RalteTec.WpfForm.EventHandlers
{
    class EmptyAttributeRightMenuHandler : CefSharp.IContextMenuHandler
    {
        public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            // CEF does not display a context menu whose model is empty.
            model.Clear();
        }

        public bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            return false;
        }
        public void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame)
        {

        }
        public bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {
            return false;
        }



    }
}
