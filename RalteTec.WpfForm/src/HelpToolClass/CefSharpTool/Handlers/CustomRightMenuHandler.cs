using RalteTec.WpfForm.EventHandlers;

namespace RalteTec.WpfForm.HelpToolClass.CefSharpTool.Handlers
{
    /// <summary>
    /// Clears every item so the browser's own context menu does not appear over work-station
    /// pages; the pages draw their own right-click menus.
    /// </summary>
    class CustomRightMenuHandler : EmptyAttributeRightMenuHandler
    {
    }
}
