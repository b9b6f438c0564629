/*
 * A CefSharp context menu handler that replaces the browser's right-click menu with a single Copy
 * entry. The entry's label is looked up in the HTML language table for the current page language,
 * under ChemProperty and copy.
 */
using CefSharp;
using RalteTec.WpfForm.Config;
using RalteTec.WpfForm.PublicClass;

namespace RalteTec.WpfForm.EventHandlers
{
    class ChemAttributeRightMenuHandler : CefSharp.IContextMenuHandler
    {
        public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            model.Clear();
            // The lookup indexes three levels deep, so a missing language code or key throws here,
            // while the menu is being built.
            model.AddItem(CefMenuCommand.Copy, HtmlLanguageConfig.Language[ApplicationStatus.CurrentLanguagePage.LanguageShortCode]["ChemProperty"]["copy"]);

        }

        /// <summary>
        /// Returning false leaves the built-in Copy command to CefSharp, and RunContextMenu's false
        /// keeps the default menu display.
        /// </summary>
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
