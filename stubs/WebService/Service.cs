// Stand-in for the maker's web service: what it answers, written from the program's callers
// (002_RalteTecWpfForm: Logic/UserAccountLogic, PermissionManager, AppDataIniter, WorkComponyLogic,
// FetchData/LocalFileHelper, CloudFileResultHelper, Html/common/files.js, the update check and
// the upload helpers). Accounts, tokens and cloud file records live in memory; uploaded bytes are
// kept as files in DataFolder beside the exe. Sign-in is plain (the "sent" codes are printed on
// the console) and billing answers unpaid: every user gets the level of an account that has not
// paid. Name-to-structure and image recognition can't be computed here and answer failure.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalteTec.Common;
using RalteTec.Config;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace WebService
{
    public static class Service
    {
        public static readonly string DataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebServiceData");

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
            public string nickName, headImgs, sex, industry, phone, eMail, uuid, countryArea, vipExpiryTime = "";
            public int VipState;
            [JsonIgnore] public string Name, Password;
            [JsonIgnore] public List<CloudFile> Files = new List<CloudFile>();
        }

        private class CloudFile
        {
            public string id, fileName, fileExtension, modifyTime, smiles, thumbnailOSSID;
            public List<string> marksArray = new List<string>();
            [JsonIgnore] public string Oss;
        }

        private static string PathOf(string url) => new Uri(url.Replace("{0}", "")).AbsolutePath;

        private static readonly Dictionary<string, Func<Request, object>> Routes = new Dictionary<string, Func<Request, object>>(StringComparer.OrdinalIgnoreCase)
        {
            [PathOf(UrlConfig.GetUDIDUrl)] = r => Ok(new { udid = Guid.NewGuid().ToString("N") }),
            [PathOf(UrlConfig.RecordAppStartWithConfig)] = Keep,
            // The stand-in can't place a loopback address in a country; the program keeps its default.
            [PathOf(UrlConfig.GetCountryCodeByIP)] = r => Fail(500, "unknown"),
            [PathOf(UrlConfig.GetApplyBgSetting)] = Permissions,
            [PathOf(UrlConfig.SendCodeNew)] = SendCode,
            [PathOf(UrlConfig.SendCode)] = SendCode,
            [PathOf(UrlConfig.ResultCodeNext)] = r => CodeMatches(r, "code") ? Ok(null) : Fail(500, L(r, "验证码错误", "Wrong verification code")),
            [PathOf(UrlConfig.Register)] = Register,
            [PathOf(UrlConfig.UserLogin)] = r => Users.TryGetValue(r.Field("userName") ?? "", out User u) && u.Password == r.Field("password")
                ? Ok(new { token = NewToken(u) }) : Fail(500, L(r, "账号或密码错误", "Wrong account or password")),
            [PathOf(UrlConfig.ForgetPassword)] = r =>
            {
                if (!CodeMatches(r, "smsCode") || !Users.TryGetValue(r.Field("userName"), out User u))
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
            [PathOf(UrlConfig.CheckVersionIsNotAvailable)] = r => Ok(new { checkResult = false }),
            // No build newer than the one asking.
            [PathOf(UrlConfig.WindowUpdateUrl)] = r => Ok(new { versionCode = r.Header("appVersion"), fileUrl = "" }),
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

        private static object SendCode(Request r)
        {
            string name = r.Field("userName") ?? "";
            bool register = r.Field("wayType") == "0";
            if (register == Users.ContainsKey(name))
            {
                return Fail(500, register ? L(r, "该账号已注册", "This account is already registered") : L(r, "该账号未注册", "This account is not registered"));
            }
            Codes[name] = Random.Next(100000, 1000000).ToString();
            Console.WriteLine("Code for " + name + ": " + Codes[name]);
            return Ok(null);
        }

        private static bool CodeMatches(Request r, string field) => Codes.TryGetValue(r.Field("userName") ?? "", out string code) && code == r.Field(field);

        private static object Register(Request r)
        {
            string name = r.Field("userName");
            if (!CodeMatches(r, "smsCode") || Users.ContainsKey(name))
            {
                return Fail(500, L(r, "验证码错误", "Wrong verification code"));
            }
            bool email = r.Field("regType") == "email";
            var user = Users[name] = new User
            {
                id = ++lastId, Name = name, Password = r.Field("password"), nickName = name, uuid = Guid.NewGuid().ToString("N"),
                phone = email ? "" : name, eMail = email ? name : "", countryArea = r.Field("CountryArea"),
            };
            return Ok(new { token = NewToken(user), accountResume = 0 });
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
