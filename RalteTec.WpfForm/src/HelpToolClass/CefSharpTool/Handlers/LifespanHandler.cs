using CefSharp;
using System;

namespace RalteTec.WpfForm.HelpToolClass.CefSharpTool.Handlers
{
    /// <summary>
    /// Life-span handler of the work-station browsers: a page's request for a new window opens
    /// no popup; its address is handed to NewWindowCallback, whose owner decides where it loads.
    /// </summary>
    public class LifespanHandler : ILifeSpanHandler
    {
        public event Action<IWindowInfo, string> NewWindowCallback;

        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition,
            bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            newBrowser = null;
            NewWindowCallback?.Invoke(windowInfo, targetUrl);
            // True cancels the popup window.
            return true;
        }

        public void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        public bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            // False lets the browser close as usual.
            return false;
        }

        public void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }
    }
}
