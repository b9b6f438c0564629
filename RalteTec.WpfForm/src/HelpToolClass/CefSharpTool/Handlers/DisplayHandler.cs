using CefSharp;

namespace RalteTec.WpfForm.HelpToolClass.CefSharpTool.Handlers
{
    /// <summary>
    /// Display handler of the work-station browsers. It changes none of the browser's display
    /// behaviour (address, title, console and status messages keep their defaults).
    /// </summary>
    public class DisplayHandler : IDisplayHandler
    {
    }
}
