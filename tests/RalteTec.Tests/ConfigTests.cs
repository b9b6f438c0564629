using System;
using System.IO;
using RalteTec.Config;
using Xunit;

namespace RalteTec.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void DatabasePathsFollowTheFileNamesSet()
        {
            PathConfig.SetDbFileName("Sup.db", "Atom.db");
            Assert.Equal("Atom.db", Path.GetFileName(PathConfig.AppDataAtomDBPath45));
            Assert.Equal("Sup.db", Path.GetFileName(PathConfig.AppDataRalteTecSUPDBPath));
            Assert.StartsWith(PathConfig.AppDataPath, PathConfig.AppDataAtomDBPath45);
            Assert.Contains(PathConfig.AppDataAtomDBPath45, DBConfig.AtomDB);
        }

        [Fact]
        public void LocalFileUrlEncodesEachSegmentButTheDrive()
        {
            Assert.Equal("C:/my+dir/a%23b.kdx", PathConfig.GetLocalFileUrl(@"C:\my dir\a#b.kdx"));
        }

        [Fact]
        public void LanguageSpellingsNameOneLanguage()
        {
            Assert.Equal(LanguageCode.Zh_cn, LanguageCode.zh_CN);
            Assert.Equal(LanguageCode.En_us, LanguageCode.English);
            Assert.NotEqual(LanguageCode.Zh_cn, LanguageCode.zh_TW);
            Assert.Equal("zh-cn", LanguagePageConfig.LanguageCodePage[LanguageCode.ZH].LanguageShortCode);
        }
    }
}
