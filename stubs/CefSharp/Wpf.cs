// Stand-in for CefSharp.Wpf (the WPF browser control of CefSharp), which NuGet does not serve here.
// The control is an empty WPF Control: it keeps the settings and handlers it is given, creates no
// browser, loads no page and raises no page event.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public interface IWpfWebBrowser : IWebBrowser
    {
    }

    public interface IWpfKeyboardHandler
    {
    }

    public class CefSettings
    {
        public string CachePath { get; set; }

        public string Locale { get; set; }

        /// <summary>
        /// Chromium switches, such as "proxy-server"; kept, nothing reads them.
        /// </summary>
        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
    }

    public class ChromiumWebBrowser : Control, IWpfWebBrowser
    {
        private readonly IBrowser browser = new NoPageBrowser();

        public ChromiumWebBrowser()
        {
        }

        public ChromiumWebBrowser(string initialAddress)
        {
            Address = initialAddress;
        }

        public event EventHandler<ConsoleMessageEventArgs> ConsoleMessage;

        public event EventHandler<StatusMessageEventArgs> StatusMessage;

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public event EventHandler<LoadErrorEventArgs> LoadError;

        public event DependencyPropertyChangedEventHandler TitleChanged;

        public IJavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        public IBrowserSettings BrowserSettings { get; set; }

        public string Address { get; set; }

        public string Title { get; }

        public bool IsDisposed { get; }

        /// <summary>No browser is ever created, so this stays false.</summary>
        public bool IsBrowserInitialized { get; }

        /// <summary>No page is loaded, so there is no history to go back in.</summary>
        public bool CanGoBack { get; }

        public IWebBrowser WebBrowser => this;

        public IWpfKeyboardHandler WpfKeyboardHandler { get; set; }

        public IContextMenuHandler MenuHandler { get; set; }

        public IRequestHandler RequestHandler { get; set; }

        public IDisplayHandler DisplayHandler { get; set; }

        public ILifeSpanHandler LifeSpanHandler { get; set; }

        public IDownloadHandler DownloadHandler { get; set; }

        public IDragHandler DragHandler { get; set; }

        public IRenderProcessMessageHandler RenderProcessMessageHandler { get; set; }

        public IBrowser GetBrowser()
        {
            return browser;
        }

        /// <summary>Creates no offscreen browser: there is no engine to host one.</summary>
        protected virtual bool CreateOffscreenBrowser(Size size)
        {
            return false;
        }
    }
}

namespace CefSharp.Wpf.Experimental
{
    public class WpfImeKeyboardHandler : IWpfKeyboardHandler
    {
        public WpfImeKeyboardHandler(ChromiumWebBrowser owner)
        {
        }
    }
}
