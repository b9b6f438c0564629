/*
 * Chromium browser control whose keyboard handler is replaced with WpfImeKeyboardHandler, so IME
 * text input reaches the page. It also offers a thin wrapper for calling a JavaScript function by
 * name with arguments.
 */
using System.Windows;
using System.Windows.Controls;
using CefSharp;
using CefSharp.Wpf;
using CefSharp.Wpf.Experimental;

namespace RalteTec.WpfForm.CSharpControl
{
    public class KDRichTextBrowser : ChromiumWebBrowser
    {
        public bool RichShow = false;
        public KDRichTextBrowser()
        : base("")
        {
            Init();
        }
        public KDRichTextBrowser(string a, IRequestContext context)
        {
            Init();
        }
        private void Init()
        {
            // Use new WpfImeKeyboardHandler
            WpfKeyboardHandler = new WpfImeKeyboardHandler(this);
        }
        public void ExecuteAsync(string methodName, params object[] args)
        {
            // ExecuteScriptAsync builds a call of the form name(arg1, arg2) from methodName and
            // the encoded args, and does not wait for it to finish.
            this.ExecuteScriptAsync(methodName, args);
        }
    }
}
