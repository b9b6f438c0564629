/*
 * Keeps the signed-in user's state in static fields and mirrors it into a single user config file.
 * SaveUserConfig writes that file as JSON encrypted with AESUtils, and ReadUserConfig decrypts and
 * parses it back. GetToken and GetUserAccount return the in-memory copy and fall back to the file
 * when it is empty. Each save method reads the whole config, changes its own fields and writes the
 * whole config back, so fields set by other methods survive. LoginOut and ClearUserAccount wipe
 * the session in memory and on disk, and GetIPResponse fills the area fields from an IP lookup.
 */
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.DAL;
using RalteTec.Model;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Model;
using Newtonsoft.Json;
using System;
using System.Net.Http;

namespace RalteTec.WpfForm.Logic
{
    public class UserAccountMemoryHelper
    {
        /// <summary>
        /// 模块登录状态回调
        /// </summary>
        /// <param name="isLogin"></param>
        public delegate void LoingStatusChange(bool isLogin);

        /// <summary>
        /// Cached token. LoginOut and ClearUserAccount set it to an empty string, which GetToken
        /// treats the same as null.
        /// </summary>
        private static string token;
        /// <summary>
        /// Area code from GetIPResponse, or CN once GetShortCode has had to default it.
        /// </summary>
        private static string ipShortCode;
        /// <summary>
        /// Passphrase that SaveUserConfig and ReadUserConfig both pass to AESUtils; a file written
        /// under one value is only read back under that same value.
        /// </summary>
        static string key= "key_user_data_123456789?12345678";
        /// <summary>
        /// Stays -1 until GetIPResponse gets an OK reply; after that it is 1 for CN, MO, HK or TW
        /// and 0 for any other code.
        /// </summary>
        public static int AreType
        {
            get
            {
                return areType;
            }
        }
        private static int areType = -1;

        /// <summary>
        /// 模块登录状态事件
        /// </summary>
        public static event LoingStatusChange LoingStatusChangeListener;

        /// <summary>
        /// 登录状态发生变化 - 通知侧边栏更新UI
        /// </summary>
        public static void CheckLoginStatus()
        {
            // IsLogin is evaluated at the moment of the call and may read the config file; when no
            // handler is attached, nothing happens.
            LoingStatusChangeListener?.Invoke(IsLogin());
        }

        /// <summary>
        /// 用户信息变更事件通知
        /// </summary>
        public static event UserDataChange UserDataChangeListener;
        public delegate void UserDataChange();

        /// <summary>
        /// 用户信息有更新 - 更新主题背景
        /// </summary>
        public static void NotifyUserDataChange()
        {
            // Handlers run synchronously on the calling thread; UserAccountLogic.UserInfoUpdate
            // raises this after it saves a new account.
            UserDataChangeListener?.Invoke();
        }

        /// <summary>
        /// 请求退出登录
        /// </summary>
        public static async void RequestLoginOut()
        {
            // Only the server call is made; its result is discarded and local state is left to
            // LoginOut.
            await UserAccountLogic.LoginOut();
        }

        /// <summary>
        /// 检测是否登录
        /// </summary>
        /// <returns></returns>
        public static bool IsLogin()
        {
            string token = GetToken();
            UserAccountModel userAccount = GetUserAccount();
            // Both parts are needed: a token with no stored account, or an account with an empty
            // token, counts as logged out.
            if (!string.IsNullOrEmpty(token) && (userAccount != null))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取token - 如果当前没有 - 获取本地有的
        /// </summary>
        /// <returns></returns>
        public static string GetToken()
        {
            // An empty string counts as absent, so after a logout each call reads the file again.
            // If the file has no token either, the field's current null or empty value is
            // returned.
            if (!string.IsNullOrEmpty(token))
            {
                return token;
            }
            else
            {
                UserConfigModel config = ReadUserConfig();
                if (config != null)
                {
                    token = config.token;
                }
            }
            return token;
        }

        /// <summary>
        /// 是否香港或大陆地区
        /// </summary>
        /// <returns></returns>
        public static bool GetSuffixIsChinese()
        {
            // Reads the file on every call with no caching. The comparison is case-sensitive, so a
            // stored cn gives false.
            UserConfigModel config = ReadUserConfig();
            if (config != null)
            {
                string code = config.countryArea;
                if (string.IsNullOrEmpty(code))
                {
                    return false;
                }
                //大陆或港澳台地区
                if (code == "CN" || code == "MO" || code == "HK" || code == "TW")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// VIP是否过期
        /// </summary>
        /// <returns></returns>
        public static bool GetIsVipExpiry()
        {
            string vipExpiryTime = GetUserAccount().vipExpiryTime;
            // Returns false only when a non-empty vipExpiryTime, parsed by Convert.ToDateTime in
            // the current culture, is later than now. For example, an expiry tomorrow gives
            // Compare > 0 and so false, while null, empty or past values give true; text that
            // cannot be parsed throws FormatException.
            if (vipExpiryTime != null && vipExpiryTime.Length > 0 && DateTime.Compare(Convert.ToDateTime(vipExpiryTime), DateTime.Now) > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取IP地区码
        /// </summary>
        /// <returns></returns>
        public static string GetShortCode()
        {
            // Once a code is cached it is returned directly; otherwise CN is cached and returned,
            // and GetIPResponse may overwrite it later.
            if (!string.IsNullOrEmpty(ipShortCode))
            {
                return ipShortCode;
            }
            ipShortCode = "CN";
            UserConfigModel config = ReadUserConfig();
            if (config != null)
            {
                token = config.token;
            }
            return ipShortCode;
        }

        /// <summary>
        /// 保存Token
        /// </summary>
        /// <param name="_token"></param>
        public static void SaveToken(string _token)
        {
            // Memory is updated first and the file second; a null or empty _token is stored as
            // given.
            token = _token;
            UserConfigModel config = ReadUserConfig();
            if (config == null)
            {
                config = new UserConfigModel();
            }
            config.token = token;
            SaveUserConfig(config);
        }

        /// <summary>
        /// 用户账户数据缓存
        /// </summary>
        private static UserAccountModel UserAccount;

        /// <summary>
        /// 获取用户账户信息
        /// </summary>
        /// <returns></returns>
        public static UserAccountModel GetUserAccount()
        {
            // A null cache triggers a file read; if the file is missing or has no account, null is
            // returned and the next call reads the file again.
            if (UserAccount != null)
            {
                return UserAccount;
            }
            else
            {
                UserConfigModel userConfig = ReadUserConfig();
                if (userConfig != null)
                {
                    UserAccount = userConfig.UserAccount;
                }
            }
            return UserAccount;
        }

        /// <summary>
        /// 保存用户账户信息
        /// </summary>
        public static void SaveUserAccount(UserAccountModel _accountModel)
        {
            // A null account is ignored, so the previous account stays in place both in memory and
            // on disk.
            if (_accountModel == null)
            {
                return;
            }
            UserAccount = _accountModel;
            UserConfigModel config = ReadUserConfig();
            if (config == null)
            {
                config = new UserConfigModel();
            }
            config.UserAccount = _accountModel;
            // The country area is copied from the account, so GetSuffixIsChinese follows the
            // latest saved profile.
            config.countryArea = _accountModel.countryArea;
            SaveUserConfig(config);
        }


        /// <summary>
        /// 清除用户账户信息 - 重置登录为false - 清空当前账户信息
        /// </summary>
        public static void ClearUserAccount()
        {
            // Narrower than LoginOut: the auto-login flag, country area, saved login data, group
            // file and permission state are all kept.
            UserAccount = null;
            token = "";
            UserConfigModel config = ReadUserConfig();
            if (config == null)
            {
                config = new UserConfigModel();
            }
            config.UserAccount = null;
            config.token = "";
            SaveUserConfig(config);
        }

        public  static  void LoginOut()
        {
            UserAccount = null;
            token = "";
            UserConfigModel config = ReadUserConfig();
            // When no config file exists, only the in-memory fields are cleared and SaveUserConfig
            // is handed null.
            if (config !=null)
            {
                config.UserAccount = null;
                config.AutoLogin = false;
                config.token=""; 
                config.countryArea = ""; 
                //清空密码
                if (config.UserLoginData!=null)
                {
                    // The saved user name is kept and only the password is blanked, so the login
                    // form can still show the account.
                    config.UserLoginData.Password = "";
                }

            }
            SaveUserConfig(config);
            // A logout also clears the group file and the permission state, which ClearUserAccount
            // leaves alone.
            UserCompanyHelper.ClearUserGroup();
            PermissionManager.ClearLoginStatusConfig();
        }

        /// <summary>
        /// 是否支持自动登录
        /// </summary>
        /// <returns></returns>
        public static bool IsAutoLogin()
        {
            UserConfigModel config = ReadUserConfig();
            // With no config file, auto-login is off.
            return config != null ? config.AutoLogin : false;
        }

        /// <summary>
        /// 设置自动登录
        /// </summary>
        /// <param name="isAutoLogin"></param>
        public static void SaveAutoLogin(bool isAutoLogin)
        {
            UserConfigModel config = ReadUserConfig();
            if (config == null)
            {
                config = new UserConfigModel();
            }
            config.AutoLogin = isAutoLogin;
            SaveUserConfig(config);
        }

        /// <summary>
        /// 获取登录界面显示模式
        /// </summary>
        /// <returns></returns>
        public static int GetLoginType()
        {
            // Stored in a separate UI config through OtherUIConfigHelper, not in the encrypted
            // user file; 0 is returned when that config is missing.
            var config = OtherUIConfigHelper.GetOtherUIConfigFromConfigFile();
            if (config != null)
            {
                return config.LoginType;
            }

            return 0;
        }

        /// <summary>
        /// 保存登录界面显示模式
        /// </summary>
        public static void SaveLoginType(int type)
        {           
            var config = OtherUIConfigHelper.GetOtherUIConfigFromConfigFile();
            // When the UI config cannot be read, nothing is written and the type is not kept.
            if (config != null)
            {
                config.LoginType = type;
                OtherUIConfigHelper.WriteOtherUIConfigFromConfigFile(config);
            }
        }

        /// <summary>
        /// 记住账户时保存账户数据
        /// </summary>
        public static void SaveLoginData(UserLoginDataModel dataModel)
        {
            UserConfigModel config = ReadUserConfig();
            if (config == null)
            {
                config = new UserConfigModel();
            }
            // Replaces the whole UserLoginData; passing null removes the saved login data.
            config.UserLoginData = dataModel;
            SaveUserConfig(config);
        }

        /// <summary>
        /// 获取登录界面账户数据
        /// </summary>
        public static UserLoginDataModel GetLoginData()
        {
            UserConfigModel userConfig = ReadUserConfig();
            if (userConfig != null)
            { 
                return userConfig.UserLoginData; 
            }
            return null;
        }

        /// <summary>
        /// 保存区号和国家代码
        /// </summary>
        public static void SaveAutoCountryArea(string countryArea)
        {
            UserConfigModel config = ReadUserConfig();
            if (config == null)
            {
                config = new UserConfigModel();
            }
            config.countryArea = countryArea;
            SaveUserConfig(config);
        }

        //写入User配置文件 - AES加密
        private static void SaveUserConfig(UserConfigModel userConfig)
        {
            //先AES加密在保存
            string config = JsonConvert.SerializeObject(userConfig);
            // The whole object is serialized each time, so a caller that skips the
            // read-modify-write pattern would overwrite fields it did not set.
            string encryptText = AESUtils.Encrypt(config, key);

            TextFileHelper.WriteFile(PathConfig.UserConfigPath, encryptText);
        }

        //读取User配置文件 - AES加密
        private static UserConfigModel ReadUserConfig()
        {
            // Returns null when the file is empty or decryption gives empty text, and reads the
            // disk on every call.
            string getContent = TextFileHelper.ReadFile(PathConfig.UserConfigPath);
            if (!string.IsNullOrEmpty(getContent))
            {
                string decryText = AESUtils.Decrypt(getContent, key);
                if (!string.IsNullOrEmpty(decryText))
                {
                    return JsonConvert.DeserializeObject<UserConfigModel>(decryText);
                }
            }
            return null;
        }

        //定位获取国家区号
        public static async void GetIPResponse()
        {
            // Network or read failures are caught by the outer handler and written to the console;
            // the inner handler silently drops JSON errors, leaving the fields unchanged.
            try
            {
                //获取网络返回参数
                HttpResponseMessage responseMessage = await HttpHelper.GetAsyncFormUrl(UrlConfig.GetCountryCodeByIP);
                string contentIP = await responseMessage.Content.ReadAsStringAsync();
                if (contentIP != null && contentIP.Length > 0)
                {
                    try
                    {
                        NetBean<string> netBean = JsonConvert.DeserializeObject<NetBean<string>>(contentIP);
                        // A reply that is not OK changes neither areType nor ipShortCode.
                        if (netBean.IsOk())
                        {
                            string sortCode = netBean.Data;
                            if (sortCode == "CN" || sortCode == "MO" || sortCode == "HK" || sortCode == "TW")
                            {
                                //匹配国内 1
                                areType = 1;
                            }
                            else
                            {
                                //匹配国外 0
                                areType = 0;
                            }
                            // Looks up the country for the current UI language; when there is no
                            // match the code falls back to CN.
                            GlobalRoamingModel model = GlobalRoamingDAL.GetCountryNameByCountry(sortCode, PublicClass.ApplicationStatus.CurrentLanguagePage);
                            if (model != null)
                            {
                                ipShortCode = model.ShortCode;
                            }
                            else
                            {
                                ipShortCode = "CN";
                            }
                        }                       
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(err);
            }
        }
    }
}
