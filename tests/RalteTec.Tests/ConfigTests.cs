using RalteTec.Config;
using Xunit;

namespace RalteTec.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void LocalFileUrlEncodesEachSegmentButTheDrive()
        {
            Assert.Equal("C:/my+dir/a%23b.kdx", PathConfig.GetLocalFileUrl(@"C:\my dir\a#b.kdx"));
        }
    }
}
