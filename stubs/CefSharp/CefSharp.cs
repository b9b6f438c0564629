// Stand-in for the CefSharp library (namespace CefSharp), which NuGet does not serve here.
// It holds only the types and members the project calls. No browser engine runs behind it:
// no page is loaded, no script is run and no event of a page is raised.
using System;
using System.Threading.Tasks;
using CefSharp.JavascriptBinding;

namespace CefSharp
{
    public enum CefState
    {
        Default,
        Enabled,
        Disabled
    }

    public enum CefMenuCommand
    {
        Copy
    }

    [Flags]
    public enum CefEventFlags
    {
        None = 0
    }

    public enum WindowOpenDisposition
    {
        Unknown
    }

    public enum CefErrorCode
    {
        None
    }

    public interface IBrowserSettings
    {
    }

    public class BrowserSettings : IBrowserSettings
    {
        public BrowserSettings(bool autoDispose = false)
        {
        }

        public CefState FileAccessFromFileUrls { get; set; }

        public CefState UniversalAccessFromFileUrls { get; set; }

        public CefState WebSecurity { get; set; }

        public CefState LocalStorage { get; set; }
    }

    public interface IRequestContext
    {
    }

    public interface IWindowInfo
    {
    }

    public interface IPopupFeatures
    {
    }

    public interface IContextMenuParams
    {
    }

    public interface IRunContextMenuCallback
    {
    }

    public interface IRequestHandler
    {
    }

    public interface IDisplayHandler
    {
    }

    public interface IDownloadHandler
    {
    }

    public interface IDragHandler
    {
        void OnDraggableRegionsChanged(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, System.Collections.Generic.IList<DraggableRegion> regions);
    }

    /// <summary>An area of a page, marked by CSS as draggable or not.</summary>
    public struct DraggableRegion
    {
        public DraggableRegion(int width, int height, int x, int y, bool draggable)
        {
            Width = width;
            Height = height;
            X = x;
            Y = y;
            Draggable = draggable;
        }

        public int Width { get; }

        public int Height { get; }

        public int X { get; }

        public int Y { get; }

        public bool Draggable { get; }
    }

    public interface IRenderProcessMessageHandler
    {
    }

    public interface IWebBrowser
    {
        event EventHandler<ConsoleMessageEventArgs> ConsoleMessage;

        event EventHandler<StatusMessageEventArgs> StatusMessage;

        event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        IBrowser GetBrowser();
    }

    public interface IBrowser
    {
        IFrame MainFrame { get; }

        void Reload(bool ignoreCache = false);

        void CloseBrowser(bool forceClose);
    }

    public interface IFrame
    {
        bool IsMain { get; }

        string Name { get; }

        void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1);
    }

    public interface IMenuModel
    {
        bool Clear();

        bool AddItem(CefMenuCommand commandId, string label);
    }

    public interface ILifeSpanHandler
    {
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition,
            bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser);

        void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser);

        bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser);

        void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);

        bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);

        void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame);

        bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    public class BindingOptions
    {
    }

    public interface IJavascriptObjectRepository
    {
        JavascriptBindingSettings Settings { get; }

        void Register(string name, object objectToBind, bool isAsync, BindingOptions options = null);
    }

    public class JavascriptResponse
    {
        public bool Success { get; set; }

        public object Result { get; set; }

        public string Message { get; set; }
    }

    public interface IJavascriptCallback
    {
        Task<JavascriptResponse> ExecuteAsync(params object[] parms);
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public IBrowser Browser { get; }

        public IFrame Frame { get; }
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public IBrowser Browser { get; }

        public IFrame Frame { get; }

        public CefErrorCode ErrorCode { get; }

        public string ErrorText { get; }

        public string FailedUrl { get; }
    }

    public class ConsoleMessageEventArgs : EventArgs
    {
        public string Message { get; }
    }

    public class StatusMessageEventArgs : EventArgs
    {
        public string Value { get; }
    }

    public sealed class DownloadItem
    {
    }

    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>Starts no engine; it only records that the application has initialised.</summary>
        public static bool Initialize(CefSharp.Wpf.CefSettings settings)
        {
            // Initialize can run again after Shutdown here, while CefSharp allows CEF to be
            // initialised only once per process.
            IsInitialized = true;
            return true;
        }

        public static void Shutdown()
        {
            IsInitialized = false;
        }

        /// <summary>
        /// Fixed strings here, where CefSharp reports the versions of the binaries it loaded.
        /// </summary>
        public static string CefSharpVersion => "stand-in";

        public static string CefVersion => "none";

        public static string ChromiumVersion => "none";
    }

    /// <summary>
    /// Without an engine every script call is dropped, an evaluation answers as failed and
    /// LoadHtml reports that nothing was loaded.
    /// </summary>
    public static class WebBrowserExtensions
    {
        public static void ExecuteScriptAsync(this IWebBrowser browser, string script)
        {
        }

        public static void ExecuteScriptAsync(this IWebBrowser browser, string methodName, params object[] args)
        {
        }

        public static Task<JavascriptResponse> EvaluateScriptAsync(this IWebBrowser browser, string script, TimeSpan? timeout = null, bool useImmediatelyInvokedFuncExpression = false)
        {
            return Task.FromResult(new JavascriptResponse { Success = false, Message = "No browser engine is present." });
        }

        public static bool LoadHtml(this IWebBrowser browser, string html, string url)
        {
            return false;
        }

        public static void Back(this IWebBrowser browser)
        {
        }

        public static void Forward(this IWebBrowser browser)
        {
        }

        public static void Reload(this IWebBrowser browser)
        {
        }

        public static void ShowDevTools(this IWebBrowser browser, IWindowInfo windowInfo = null, int inspectElementAtX = 0, int inspectElementAtY = 0)
        {
        }
    }

    /// <summary>
    /// The browser object handed out by GetBrowser: it has no page, so closing, reloading and
    /// running script do nothing.
    /// </summary>
    internal sealed class NoPageBrowser : IBrowser, IFrame
    {
        public IFrame MainFrame => this;

        public bool IsMain => true;

        public string Name => string.Empty;

        public void Reload(bool ignoreCache = false)
        {
        }

        public void CloseBrowser(bool forceClose)
        {
        }

        public void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1)
        {
        }
    }

    internal sealed class JavascriptObjectRepository : IJavascriptObjectRepository
    {
        public JavascriptBindingSettings Settings { get; } = new JavascriptBindingSettings();

        /// <summary>
        /// The object is dropped here. CefSharp's repository makes it reachable from page script
        /// under the given name.
        /// </summary>
        public void Register(string name, object objectToBind, bool isAsync, BindingOptions options = null)
        {
        }
    }
}

namespace CefSharp.JavascriptBinding
{
    public class JavascriptBindingSettings
    {
        public bool LegacyBindingEnabled { get; set; }
    }
}
