/*
 * Gives relative URIs for the undo/redo toolbar icons in their disabled and enabled forms, and for
 * the workstation full-screen toggle icons. Each property creates a new Uri that must be resolved
 * against the application's base.
 */
using System;

namespace RalteTec.WpfForm.Config
{
    /// <summary>
    /// The disabled icons come from Images/Toolbar and the enabled ones from Images/TopMenu.
    /// </summary>
    public static class ImageConfig
    {
        public static Uri UndoImgGray => new Uri("/Images/Toolbar/Prev_disable.svg", UriKind.Relative);
        public static Uri RedoImgGray => new Uri("/Images/Toolbar/Next_disable.svg", UriKind.Relative);
        public static Uri UndoImgRed => new Uri("/Images/TopMenu/Prev.svg", UriKind.Relative);
        public static Uri RedoImgRed => new Uri("/Images/TopMenu/next.svg", UriKind.Relative);
        public static Uri WorkStationNoFullScreen => new Uri("/Images/WorkStationBrowser/FullScreenBefore.svg", UriKind.Relative);
        public static Uri WorkStationFullScreen => new Uri("/Images/WorkStationBrowser/FullScreenAfter.svg", UriKind.Relative);
    }
}
