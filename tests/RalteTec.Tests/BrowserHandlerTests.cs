using System.Collections.Generic;
using System.Drawing;
using CefSharp;
using RalteTec.WpfForm.HelpToolClass.CefSharpTool.Handlers;
using Xunit;

namespace RalteTec.Tests
{
    /// <summary>
    /// The work-station browser handlers that BrowserTabView wires up, and its allow-list.
    /// </summary>
    public class BrowserHandlerTests
    {
        private sealed class Frame : IFrame
        {
            public bool IsMain { get; set; }

            public string Name => "";

            public void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1)
            {
            }
        }

        [Fact]
        public void DragRegionIsTheDraggableAreasLessTheNonDraggableOnesOfTheMainFrameOnly()
        {
            var handler = new DragHandler();
            var raised = new List<Region>();
            handler.RegionsChanged += raised.Add;
            var regions = new List<DraggableRegion>
            {
                new DraggableRegion(400, 40, 0, 0, true),
                new DraggableRegion(60, 40, 340, 0, false)
            };

            handler.OnDraggableRegionsChanged(null, null, new Frame { IsMain = false }, regions);
            Assert.Empty(raised);

            handler.OnDraggableRegionsChanged(null, null, new Frame { IsMain = true }, regions);
            Region region = Assert.Single(raised);
            Assert.True(region.IsVisible(10f, 10f));
            Assert.False(region.IsVisible(350f, 10f));
            Assert.False(region.IsVisible(10f, 60f));

            handler.OnDraggableRegionsChanged(null, null, new Frame { IsMain = true }, new List<DraggableRegion>());
            Assert.Null(raised[1]);
        }

        [Fact]
        public void PopupIsCancelledAndItsAddressHandedToTheTab()
        {
            var handler = new LifespanHandler();
            string opened = null;
            handler.NewWindowCallback += (info, url) => opened = url;
            bool noJavascriptAccess = false;

            bool cancelled = handler.OnBeforePopup(null, null, null, "https://example.org/a", "", WindowOpenDisposition.Unknown,
                true, null, null, null, ref noJavascriptAccess, out IWebBrowser newBrowser);

            Assert.True(cancelled);
            Assert.Null(newBrowser);
            Assert.Equal("https://example.org/a", opened);
        }

        // Pages a work-station tab or a message asks to open stay in the program only when their
        // host is on the allow-list; any other address goes to the system browser.
        [Fact]
        public void AllowListTakesListedHostsAndTheirSubdomainsOnly()
        {
            Assert.True(WorkStationRequestHandler.checkUrlWhiteList("https://vendor-cn.example/app?id=1"));
            Assert.True(WorkStationRequestHandler.checkUrlWhiteList("http://shop.vendor-com.example/"));
            Assert.False(WorkStationRequestHandler.checkUrlWhiteList("https://vendor-cn.example.other.example/"));
            Assert.False(WorkStationRequestHandler.checkUrlWhiteList("https://other.example/"));
            Assert.False(WorkStationRequestHandler.checkUrlWhiteList("not a url"));
        }
    }
}
