// Stand-in for CefSharp.WinForms (the Windows Forms browser control of CefSharp), which NuGet does
// not serve here. The control is an empty Windows Forms Control: it keeps the settings and handlers
// it is given, creates no browser, loads no page and raises no page event.
using System;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly IBrowser browser = new NoPageBrowser();

        public ChromiumWebBrowser(string address, IRequestContext requestContext = null)
        {
        }

        public event EventHandler<ConsoleMessageEventArgs> ConsoleMessage;

        public event EventHandler<StatusMessageEventArgs> StatusMessage;

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public event EventHandler<LoadErrorEventArgs> LoadError;

        public event EventHandler IsBrowserInitializedChanged;

        public IJavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        public IBrowserSettings BrowserSettings { get; set; }

        /// <summary>No browser is ever created, so this stays false.</summary>
        public bool IsBrowserInitialized { get; }

        public IContextMenuHandler MenuHandler { get; set; }

        public void Load(string url)
        {
        }

        public IBrowser GetBrowser()
        {
            return browser;
        }
    }
}
