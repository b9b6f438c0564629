using CefSharp;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RalteTec.WpfForm.HelpToolClass.CefSharpTool.Handlers
{
    /// <summary>
    /// Collects the areas a page marks as draggable (CSS -webkit-app-region) into one Region and
    /// hands it to RegionsChanged, so the owner can move its window by those areas.
    /// </summary>
    public class DragHandler : IDragHandler
    {
        public event Action<Region> RegionsChanged;

        public void OnDraggableRegionsChanged(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IList<DraggableRegion> regions)
        {
            // Only the main frame's regions count; a page without regions gives null.
            if (frame.IsMain)
            {
                Region region = null;
                if (regions != null && regions.Count > 0)
                {
                    region = new Region();
                    region.MakeEmpty();
                    foreach (var r in regions)
                    {
                        var rect = new Rectangle(r.X, r.Y, r.Width, r.Height);
                        if (r.Draggable)
                        {
                            region.Union(rect);
                        }
                        else
                        {
                            region.Exclude(rect);
                        }
                    }
                }
                RegionsChanged?.Invoke(region);
            }
        }
    }
}
