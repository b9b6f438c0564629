using RalteTec.WpfForm.HelpToolClass.CefSharpTool.Handlers;
using Xunit;

namespace RalteTec.Tests
{
    /// <summary>
    /// The work-station browser handlers that BrowserTabView wires up, and its allow-list.
    /// </summary>
    public class BrowserHandlerTests
    {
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
