using System.Linq;
using RalteTec.Common;
using RalteTec.WpfForm;
using Xunit;

namespace RalteTec.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartDataTravelsAsAsciiJsonAndComesBackWhole()
        {
            // A second instance sends this JSON as an ANSI string (WM_COPYDATA, LPStr), so it must
            // hold no non-ASCII character even for a Chinese path.
            var sent = new StartDataModel { DataType = 2 };
            sent.Files.Add(@"C:\化学\苯.king");

            string json = JsonHelper.Serializer(sent);
            Assert.True(json.All(c => c < 128), json);

            StartDataModel received = JsonHelper.Deserializer<StartDataModel>(json);
            Assert.Equal(2, received.DataType);
            Assert.Equal(new[] { @"C:\化学\苯.king" }, received.Files);
        }
    }
}
