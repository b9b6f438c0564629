using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using RalteTec.Config;
using RalteTec.Model;
using RalteTec.WpfForm.FetchData;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using Xunit;
using static RalteTec.WpfForm.Logic.UserAccountLogic;

namespace RalteTec.Tests
{
    /// <summary>
    /// The program's web calls against the web service stand-in (stubs/WebService), started here on
    /// a free loopback port and reached through the program's proxy setting.
    /// </summary>
    public class WebServiceTests
    {
        static WebServiceTests()
        {
            Directory.CreateDirectory(PathConfig.ApplicationDataRootPath);
            int port = ((IPEndPoint)WebService.Program.Start(0).LocalEndpoint).Port;
            OtherUIConfigHelper.GetOtherUIConfigFromConfigFile().ProxyData = new ProxySetModel { ProxyEnable = true, Host = "127.0.0.1", Port = port };
            OtherUIConfigHelper.ApplyProxy();
            // HttpClient follows WebRequest.DefaultWebProxy on .NET Framework; Mono's takes http_proxy.
            Environment.SetEnvironmentVariable("http_proxy", WebRequest.DefaultWebProxy.GetProxy(new Uri(UrlConfig.RalteTecAPPWebApiUrl)).ToString());
        }

        /// <summary>
        /// Registers a new phone account with the code the stand-in prints, under the name the
        /// register page gives it ("86-13800000000"); Register keeps its token.
        /// </summary>
        private static async Task<string> SignUp()
        {
            string phone = "1" + ((uint)Guid.NewGuid().GetHashCode()).ToString("D10");
            var console = new StringWriter();
            Console.SetOut(console);
            Assert.True((await GetSendCodeNew(SendType.PHONE, WayType.REGISTER, phone, "86", "", "", "", "")).Item2.IsOk());
            string code = Regex.Match(console.ToString(), phone + @": (\d+)").Groups[1].Value;
            Assert.True((await Register(RegType.PHONE, "86-" + phone, "secret", code, "CN")).Item2.IsOk());
            return phone;
        }

        [Fact]
        public async Task AccountLogsInGetsItsUnpaidLevelAndIsLoggedOutWhenItsTokenIsRefused()
        {
            LogicTests.SystemConfigDatabase();
            APPUtils.SaveUUID(Guid.NewGuid().ToString("N"));
            // An account listed in the stand-in's accounts file.
            string mail = Guid.NewGuid().ToString("N") + "@lab.example";
            Directory.CreateDirectory(WebService.Service.DataFolder);
            File.WriteAllText(Path.Combine(WebService.Service.DataFolder, "accounts.json"), "{\"" + mail + "\": {\"password\": \"secret\", \"country\": \"US\"}}");

            var (_, wrong) = await Login(LoginType.EMAIL, mail, "wrong", "");
            Assert.False(wrong.IsOk());
            Assert.NotEmpty(wrong.Message);
            Assert.True((await Login(LoginType.EMAIL, mail, "secret", "")).Item2.IsOk());
            PermissionManager.ClearLoginStatusConfig();
            Assert.True((await GetUserInfo()).Item2.IsOk());
            Assert.Equal(mail, UserAccountMemoryHelper.GetUserAccount().eMail);

            // GetUserInfo asks for the level; the unpaid one (decoded with this device's key) puts
            // the watermark on exports, which the program's own defaults do not.
            for (int i = 0; i < 100 && PermissionManager.LoginPermissionConfig == null; i++)
            {
                await Task.Delay(50);
            }
            Assert.True(PermissionManager.NeedDrawWaterMark());

            await LoginOut();
            Assert.True(UserAccountMemoryHelper.IsLogin());
            await LocalFileHelper.CheckRepeatByFileNameUrl("Lab-a.kdx");
            Assert.False(UserAccountMemoryHelper.IsLogin());
            PermissionManager.ClearLoginStatusConfig();
        }

        [Fact]
        public async Task BackupOverwritesOrAddsUnderANewName()
        {
            await SignUp();
            string kdx = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".kdx"), png = kdx + ".png";
            File.WriteAllText(kdx, "{}");
            File.WriteAllBytes(png, new byte[] { 137, 80, 78, 71 });
            var file = new LocalFileInfoModel { Path = kdx, PicPath = png, Smiles = "C" };

            Assert.Equal(0, (await LocalFileHelper.CheckRepeatByFileNameUrl("Lab-a.kdx")).Item3.IsRepeat);
            Assert.Equal(200, (await LocalFileHelper.HttpSingleBackup(FileBackupMode.Overwrite, file, "Lab-a.kdx")).Item2.Code);
            Assert.Equal(200, (await LocalFileHelper.HttpSingleBackup(FileBackupMode.Overwrite, file, "Lab-a.kdx")).Item2.Code);
            Assert.Equal(1, (await LocalFileHelper.CheckRepeatByFileNameUrl("Lab-a.kdx")).Item3.IsRepeat);
            Assert.Equal(0, (await LocalFileHelper.CheckRepeatByFileNameUrl("Lab-a(2).kdx")).Item3.IsRepeat);
            Assert.Equal(200, (await LocalFileHelper.HttpSingleBackup(FileBackupMode.AutoReName, file, "Lab-a.kdx")).Item2.Code);
            Assert.Equal(1, (await LocalFileHelper.CheckRepeatByFileNameUrl("Lab-a(2).kdx")).Item3.IsRepeat);
        }
    }
}
