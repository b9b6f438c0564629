// Stand-in for the maker's web service: what it answers, written from the program's callers
// (RalteTec.WpfForm: Logic/UserAccountLogic, PermissionManager, AppDataIniter, WorkComponyLogic,
// FetchData/LocalFileHelper, CloudFileResultHelper, Html/common/files.js, the update check and
// the upload helpers). Accounts, tokens and cloud file records live in memory; uploaded bytes are
// kept as files in DataFolder beside the exe, which may also list accounts, the country and the
// builds on offer. Sign-in is plain (the "sent" codes are printed on the console) and billing
// answers unpaid: every user gets the level of an account that has not paid. Name-to-structure and
// image recognition can't be computed here and answer failure.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalteTec.Common;
using RalteTec.Config;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace WebService
{
    public static class Service
    {
        public static readonly string DataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebServiceData");

        /// <summary>
        /// The builds on offer, named by their version ("2.1.0.exe"), and unavailable.txt, the
        /// versions no longer allowed (one a line, as the program sends it: "2.0.0").
        /// </summary>
        private static readonly string UpdateFolder = Path.Combine(DataFolder, "update");

        /// <summary>
        /// The level of an account that has not paid, in the fields of the program's
        /// PermissionConfigModel: its own guest defaults (PermissionManager.InitDefaultConfig)
        /// with a small cloud quota and the watermark on exported pictures.
        /// </summary>
        private static readonly Dictionary<string, int> Unpaid = new Dictionary<string, int>
        {
            ["LocalFileStoreNum"] = 20, ["CloudFileStoreNum"] = 10, ["ExportImageSetting"] = 0, ["AllowImagesExported"] = 1,
            ["FileRetrievalService"] = 1, ["PrintSetting"] = 1, ["CustomGroups"] = 1, ["CustomizeTemplate"] = 1,
            ["GroupUnfolds"] = 1, ["DimensionalSetting"] = 1, ["EncyclopediaAvailable"] = 1,
        };

        private static readonly Dictionary<string, User> Users = new Dictionary<string, User>();
        private static readonly Dictionary<string, User> Tokens = new Dictionary<string, User>();
        private static readonly Dictionary<string, string> Codes = new Dictionary<string, string>();
        private static readonly HashSet<string> Visited = new HashSet<string>();
        private static readonly Random Random = new Random();
        private static int lastId;

        private class User
        {
            public int id;
            public string nickName, headImgs = "", sex = "", industry = "", suffix = "", phone, eMail, uuid, countryArea, CountryName, userCode = "", userType = "", vipExpiryTime = "";
            public int VipState;
            [JsonIgnore] public string Name, Password;
            [JsonIgnore] public List<CloudFile> Files = new List<CloudFile>();
        }

        private class CloudFile
        {
            public string id, fileName, fileExtension, modifyTime, smiles, thumbnailOSSID;
            public long fileLength;
            public List<string> marksArray = new List<string>();
            [JsonIgnore] public string Oss;
        }

        private static string PathOf(string url) => new Uri(url.Replace("{0}", "")).AbsolutePath;

        private static readonly Dictionary<string, Func<Request, object>> Routes = new Dictionary<string, Func<Request, object>>(StringComparer.OrdinalIgnoreCase)
        {
            [PathOf(UrlConfig.GetUDIDUrl)] = r => Ok(new { udid = Guid.NewGuid().ToString("N") }),
            [PathOf(UrlConfig.RecordAppStartWithConfig)] = Keep,
            // The request carries nothing to place it by but the loopback address: the country in
            // WebServiceData/country.txt ("US"), or else the region of this machine.
            [PathOf(UrlConfig.GetCountryCodeByIP)] = r => Ok(File.Exists(Path.Combine(DataFolder, "country.txt"))
                ? File.ReadAllText(Path.Combine(DataFolder, "country.txt")).Trim() : RegionInfo.CurrentRegion.TwoLetterISORegionName),
            [PathOf(UrlConfig.GetApplyBgSetting)] = Permissions,
            [PathOf(UrlConfig.SendCodeNew)] = SendCode,
            [PathOf(UrlConfig.SendCode)] = SendCode,
            [PathOf(UrlConfig.ResultCodeNext)] = r => CodeMatches(r, "code") ? Ok(null) : Fail(500, L(r, "验证码错误", "Wrong verification code")),
            [PathOf(UrlConfig.Register)] = Register,
            [PathOf(UrlConfig.UserLogin)] = r => Account(NameOf(r)) is User u && u.Password == r.Field("password")
                ? Ok(new { token = NewToken(u) }) : Fail(500, L(r, "账号或密码错误", "Wrong account or password")),
            [PathOf(UrlConfig.ForgetPassword)] = r =>
            {
                if (!CodeMatches(r, "smsCode") || !(Account(NameOf(r)) is User u))
                {
                    return Fail(500, L(r, "验证码错误", "Wrong verification code"));
                }
                u.Password = r.Field("password");
                return Ok(null);
            },
            [PathOf(UrlConfig.GetUserInfo)] = r => Signed(r, u => Ok(u)),
            [PathOf(UrlConfig.UserInfoUpdate)] = r => Signed(r, u =>
            {
                (u.nickName, u.headImgs, u.sex, u.industry) = (r.Field("nickName"), r.Field("headImgs"), r.Field("sex"), r.Field("industry"));
                return Ok(u);
            }),
            [PathOf(UrlConfig.Logout)] = r => Ok(Tokens.Remove(r.Header("token") ?? "") ? "" : null),
            [PathOf(UrlConfig.GetApplyData)] = r => Ok(new[] { "化学|Chemistry", "医药|Pharmaceuticals", "材料|Materials", "教育|Education", "其他|Other" }
                .SelectMany(i => new[] { new { apply_key = r.Query("applyKey"), values = i.Split('|')[0], lang = "zh-cn" }, new { apply_key = r.Query("applyKey"), values = i.Split('|')[1], lang = "en-us" } })),
            [PathOf(UrlConfig.UploadHeadImg)] = r => Ok(new { imgs = Store(r.Parts["files"].Data) }),
            [PathOf(UrlConfig.CloudImageDownloadUrl)] = r => Load(r.Query("ossId")),
            [PathOf(UrlConfig.CloudFileDownloadUrl)] = r => Tokens.TryGetValue(r.Header("token") ?? "", out User u) ? Load(u.Files.FirstOrDefault(f => f.id == r.Query("fileName"))?.Oss) : null,
            [PathOf(UrlConfig.CheckRepeatByFileNameUrl)] = r => Signed(r, u => Ok(new { IsRepeat = u.Files.Count(f => f.fileName == r.Field("FileName")) })),
            [PathOf(UrlConfig.LocalFileBackupAddUrl)] = r => Signed(r, u => Backup(r, u, false)),
            [PathOf(UrlConfig.LocalFileBackupReNameUrl)] = r => Signed(r, u => Backup(r, u, true)),
            [PathOf(UrlConfig.GetRepeatFileInfomationByFileNameUrl)] = r => Signed(r, u => Ok(u.Files.Where(f => r.Json["fileNameList"].Values<string>().Contains(f.fileName)))),
            [PathOf(UrlConfig.GetAllMarksUrl)] = r => Signed(r, u => Ok(u.Files.SelectMany(f => f.marksArray).GroupBy(m => m)
                .Select((g, i) => new { id = i + 1, mark = g.Key, referCount = g.Count() }))),
            [PathOf(UrlConfig.GetCloudFileListUrl)] = r => Signed(r, u =>
            {
                int size = (int)r.Json["PageSize"];
                return Ok(u.Files.Where(f => f.fileName.IndexOf(r.Field("FileName") ?? "", StringComparison.OrdinalIgnoreCase) >= 0
                        && (string.IsNullOrEmpty(r.Field("Marks")) || f.marksArray.Contains(r.Field("Marks")))
                        && (string.IsNullOrEmpty(r.Field("Smiles")) || f.smiles == r.Field("Smiles")))
                    .Skip(((int)r.Json["PageIndex"] - 1) * size).Take(size));
            }),
            [PathOf(UrlConfig.GetCloudFileTotalCountUrl)] = r => Signed(r, u => Ok(u.Files.Count)),
            [PathOf(UrlConfig.CloudFileRenameUrl)] = r => Signed(r, u => Edit(r, u, f => (f.fileName, f.fileExtension) = (r.Field("FileName"), r.Field("FileExtension")))),
            [PathOf(UrlConfig.SetMarksListUrl)] = r => Signed(r, u => Edit(r, u, f => f.marksArray = r.Json["Marks"].Values<string>().ToList())),
            [PathOf(UrlConfig.DeleteCloudFileUrl)] = r => Signed(r, u => Edit(r, u, f => u.Files.Remove(f))),
            [PathOf(UrlConfig.CheckVersionIsNotAvailable)] = r => File.Exists(Path.Combine(UpdateFolder, "unavailable.txt"))
                && File.ReadAllLines(Path.Combine(UpdateFolder, "unavailable.txt")).Any(v => v.Trim() == r.Header("appVersion"))
                ? new { code = 200, data = new { checkResult = true }, message = L(r, "此版本已停止使用，请安装新版本", "This version is no longer available; please install the new one") }
                : Ok(new { checkResult = false }),
            [PathOf(UrlConfig.WindowUpdateUrl)] = Newest,
            ["/Service/Update/File"] = r => File.ReadAllBytes(Path.Combine(UpdateFolder, Path.GetFileName(r.Query("name")))),
            [PathOf(UrlConfig.PostErrorLogUrl)] = Keep,
            [PathOf(UrlConfig.Name2Struct)] = r => Fail(500, L(r, "无法解析该名称", "The name can't be converted here")),
            [PathOf(UrlConfig.UploadAppUnrecognisedImage)] = Keep,
            [PathOf(UrlConfig.RalteTecOcrRecognitionRecordUrl)] = Keep,
            // Recognises nothing: the program then offers to upload the picture.
            [PathOf(UrlConfig.StructureRecognitionUrl)] = r => new { code = 500, data = "" },
            [PathOf(UrlConfig.WhitelistUrl)] = r => Ok(new[] { UrlConfig.RalteTecAPPWebApiUrl, UrlConfig.RalteTecUserWebUrl, UrlConfig.RalteTecUrl, UrlConfig.KDPWebApiUrl, UrlConfig.WorkStationUrl }
                .Select(u => new { url = new Uri(u).Host })),
            // A user's companies are listed by user name in WebServiceData/groups.json; none otherwise.
            [PathOf(UrlConfig.GetUserGroupsList)] = r => Signed(r, u => Ok(File.Exists(Path.Combine(DataFolder, "groups.json"))
                ? JObject.Parse(File.ReadAllText(Path.Combine(DataFolder, "groups.json")))[u.Name] : null)),
            [PathOf(UrlConfig.GetUserIsVisited)] = r => Ok(Visited.Contains(r.Field("UUID") + "/" + r.Field("ModuleState"))),
            [PathOf(UrlConfig.AddCheckUserVisited)] = r => Ok(new { added = Visited.Add(r.Field("UUID") + "/" + r.Field("ModuleState")) }),
        };

        /// <summary>
        /// Status, content type and body for a request: JSON for the API calls, the bytes for
        /// downloads, 404 for what the service does not know.
        /// </summary>
        public static (int, string, byte[]) Answer(Request request)
        {
            try
            {
                object result = null;
                lock (Routes)
                {
                    if (Routes.TryGetValue(request.Url.AbsolutePath, out var route))
                    {
                        result = route(request);
                    }
                }
                if (result is byte[] bytes)
                {
                    return (200, "application/octet-stream", bytes);
                }
                return result == null ? (404, "text/plain", new byte[0]) : (200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result)));
            }
            catch (Exception e)
            {
                Console.WriteLine(request.Url + ": " + e.Message);
                return (500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
            }
        }

        private static object Ok(object data) => new { code = 200, data, message = "" };

        private static object Fail(int code, string message) => new { code, data = (object)null, message };

        private static string L(Request r, string zh, string en) => (r.Header("lang") ?? "").StartsWith("zh") ? zh : en;

        /// <summary>
        /// The user of the request's token; code 401 (the program logs out) without one.
        /// </summary>
        private static object Signed(Request r, Func<User, object> action) =>
            Tokens.TryGetValue(r.Header("token") ?? "", out User user) ? action(user) : Fail(401, L(r, "请重新登录", "Please log in again"));

        private static string NewToken(User user)
        {
            string token = Guid.NewGuid().ToString("N");
            Tokens[token] = user;
            return token;
        }

        /// <summary>
        /// The permission level, encoded as PermissionManager decodes it: AES twice with the
        /// device id's characters in sorted order as the key.
        /// </summary>
        private static object Permissions(Request r)
        {
            string key = new string((r.Header("udid") ?? "").OrderBy(c => c).ToArray());
            return Ok(AESUtils.Encrypt(AESUtils.Encrypt(JsonConvert.SerializeObject(Unpaid), key), key));
        }

        /// <summary>
        /// The user name without the area code that the phone register and reset pages put before
        /// it ("86-13800000000"); the other calls send the number alone.
        /// </summary>
        private static string NameOf(Request r) => Regex.Replace(r.Field("userName") ?? "", @"^\d+-(\d+)$", "$1");

        /// <summary>
        /// The user of that name: one made here, or one listed in WebServiceData/accounts.json
        /// (<c>{"user name": {"password": "as typed", "country": "US"}}</c>), kept from then on.
        /// </summary>
        private static User Account(string name)
        {
            string path = Path.Combine(DataFolder, "accounts.json");
            JToken listed = !Users.ContainsKey(name) && File.Exists(path) ? JObject.Parse(File.ReadAllText(path))[name] : null;
            if (listed != null)
            {
                string password = Convert.ToBase64String(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes((string)listed["password"])));
                NewUser(name, password, (string)listed["country"], name.Contains("@"), "");
            }
            return Users.TryGetValue(name, out User user) ? user : null;
        }

        private static User NewUser(string name, string password, string country, bool email, string suffix)
        {
            return Users[name] = new User
            {
                id = ++lastId, Name = name, Password = password, nickName = name, uuid = Guid.NewGuid().ToString("N"),
                phone = email ? "" : name, eMail = email ? name : "", suffix = suffix, countryArea = country, CountryName = new RegionInfo(country).EnglishName,
            };
        }

        private static object SendCode(Request r)
        {
            string name = NameOf(r);
            bool register = r.Field("wayType") == "0";
            if (register == (Account(name) != null))
            {
                return Fail(500, register ? L(r, "该账号已注册", "This account is already registered") : L(r, "该账号未注册", "This account is not registered"));
            }
            Codes[name] = Random.Next(100000, 1000000).ToString();
            Console.WriteLine("Code for " + name + ": " + Codes[name]);
            return Ok(null);
        }

        private static bool CodeMatches(Request r, string field) => Codes.TryGetValue(NameOf(r), out string code) && code == r.Field(field);

        private static object Register(Request r)
        {
            string name = NameOf(r);
            if (!CodeMatches(r, "smsCode") || Account(name) != null)
            {
                return Fail(500, L(r, "验证码错误", "Wrong verification code"));
            }
            User user = NewUser(name, r.Field("password"), r.Field("CountryArea"), r.Field("regType") == "email", Regex.Match(r.Field("userName"), @"^(\d+)-\d+$").Groups[1].Value);
            return Ok(new { token = NewToken(user), accountResume = 0 });
        }

        /// <summary>
        /// The newest build in UpdateFolder, with a URL here to fetch it and its MD5; with none, the
        /// version of the one asking, so no update is offered.
        /// </summary>
        private static object Newest(Request r)
        {
            string build = Directory.Exists(UpdateFolder) ? Directory.GetFiles(UpdateFolder, "*.exe")
                .Where(f => Version.TryParse(Path.GetFileNameWithoutExtension(f), out _)).OrderBy(f => new Version(Path.GetFileNameWithoutExtension(f))).LastOrDefault() : null;
            if (build == null)
            {
                return Ok(new { versionCode = r.Header("appVersion"), fileUrl = "" });
            }
            return Ok(new
            {
                versionCode = Path.GetFileNameWithoutExtension(build),
                fileUrl = UrlConfig.RalteTecAPPWebApiUrl + "/Service/Update/File?name=" + Uri.EscapeDataString(Path.GetFileName(build)),
                FileMD5 = BitConverter.ToString(MD5.Create().ComputeHash(File.ReadAllBytes(build))).Replace("-", "").ToLowerInvariant(),
            });
        }

        /// <summary>
        /// Add overwrites the file of the same name; ReNameAdd keeps it and adds "name(n).ext".
        /// A new file beyond the level's cloud quota gets code 521.
        /// </summary>
        private static object Backup(Request r, User u, bool rename)
        {
            string name = r.Field("fileName"), ext = Path.GetExtension(name);
            for (int n = 2; rename && u.Files.Any(f => f.fileName == name); n++)
            {
                name = Path.GetFileNameWithoutExtension(r.Field("fileName")) + "(" + n + ")" + ext;
            }
            CloudFile file = u.Files.FirstOrDefault(f => f.fileName == name);
            if (file == null && u.Files.Count >= Unpaid["CloudFileStoreNum"])
            {
                return Fail(521, L(r, "云端文件数量已达上限", "Your cloud file limit has been reached"));
            }
            if (file == null)
            {
                u.Files.Add(file = new CloudFile { id = (++lastId).ToString(), fileName = name, fileExtension = ext });
            }
            file.Oss = Store(r.Parts["oss"].Data);
            file.fileLength = r.Parts["oss"].Data.Length;
            file.thumbnailOSSID = r.Parts.ContainsKey("smallpic") ? Store(r.Parts["smallpic"].Data) : null;
            file.smiles = r.Field("filesmiles");
            file.modifyTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            return Ok(new Dictionary<string, string> { ["id"] = file.id, ["fileName"] = file.fileName });
        }

        private static object Edit(Request r, User u, Action<CloudFile> edit)
        {
            CloudFile file = u.Files.FirstOrDefault(f => f.id == r.Field("Id"));
            if (file == null)
            {
                return Fail(500, L(r, "文件不存在", "No such file"));
            }
            edit(file);
            return Ok(null);
        }

        private static string Store(byte[] data)
        {
            string id = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(DataFolder);
            File.WriteAllBytes(Path.Combine(DataFolder, id), data);
            return id;
        }

        private static byte[] Load(string id)
        {
            string path = Path.Combine(DataFolder, Path.GetFileName(id ?? ""));
            return id != null && File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        /// <summary>
        /// Logs, start records and pictures the program sends to be kept: the files of the body,
        /// or the whole body, under WebServiceData/kept.
        /// </summary>
        private static object Keep(Request r)
        {
            string folder = Path.Combine(DataFolder, "kept");
            Directory.CreateDirectory(folder);
            string stamp = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff-");
            foreach (var part in r.Parts.Values.Where(p => p.FileName != null))
            {
                File.WriteAllBytes(Path.Combine(folder, stamp + Path.GetFileName(part.FileName)), part.Data);
            }
            if (!r.Parts.Values.Any(p => p.FileName != null))
            {
                File.WriteAllBytes(Path.Combine(folder, stamp + Path.GetFileName(r.Url.AbsolutePath) + ".txt"), r.Body);
            }
            return Ok(null);
        }
    }
}
