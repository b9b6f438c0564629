using CefSharp;
using CefSharp.Wpf;

namespace RalteTec.WpfForm.CSharpControl
{
    /// <summary>
    /// Browser of the structure file-search panel; the main window drives its page through
    /// window.* functions.
    /// </summary>
    public class FileSearchBrowser : ChromiumWebBrowser
    {
        public FileSearchBrowser(string url)
            : base(url)
        {
        }

        public void ExecuteJsScript(string methodName, params object[] args)
        {
            if (IsBrowserInitialized)
            {
                this.ExecuteScriptAsync(methodName, args);
            }
        }
    }
}
