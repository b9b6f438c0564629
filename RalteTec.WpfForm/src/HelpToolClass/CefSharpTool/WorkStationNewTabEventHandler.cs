/*
 * Three tab-event delegate types in the sender-plus-argument style; only the app-tab close variant
 * adds an app ID string and a CloseWhoEnum target.
 */
namespace RalteTec.WpfForm.HelpToolClass.CefSharpTool
{
    public delegate void WorkStationCloseAPPTabEventHandler(object sender, RalteTec.WpfForm.Model.BrowserTabViewModel e, string AppID, RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander.CloseWhoEnum whoEnum);

    public delegate void WorkStationCloseTabEventHandler(object sender, RalteTec.WpfForm.Model.BrowserTabViewModel e);

    public delegate void WorkStationNewTabEventHandler(object sender, WorkStationRoutedEventArgs e);
}
