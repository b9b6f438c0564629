// Stand-in for CefSharp.Example.Handlers (handlers from CefSharp's sample project), which no
// registry serves. Without a browser engine no download starts, so their events are never raised.
using System;

namespace CefSharp.Example.Handlers
{
    public class DownloadHandler : IDownloadHandler
    {
        public event EventHandler<DownloadItem> OnBeforeDownloadFired;

        public event EventHandler<DownloadItem> OnDownloadUpdatedFired;
    }

    public class RenderProcessMessageHandler : IRenderProcessMessageHandler
    {
    }
}
