/*
 * Wraps the server's account endpoints. Each static method builds a request from
 * HttpManager.GetRequestParams, sets the body fields, file, method or JSON flag, and awaits
 * HttpManager.HttpRequest with a UrlConfig address. It then hands the (HttpResponse, NetBean<T>)
 * pair back to the caller. Passwords go through SHA256Convert before they are added to any
 * request. Register, Login, GetUserInfo and UserInfoUpdate also write their results into
 * UserAccountMemoryHelper, so the stored token and account follow the server's answer; the other
 * methods change no local state. SendType, WayType and LoginType are sent as integers, while
 * Register turns RegType into a string.
 */
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.DAL;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace RalteTec.WpfForm.Logic
{
    public class UserAccountLogic
    {
        /// <summary>
        /// Cast to int before sending, so PHONE goes out as 0 and EMAIL as 1 in the sendType field
        /// of GetVerCode, GetSendCodeNew and ResultCodeNext.
        /// </summary>
        public enum SendType
        {
            PHONE = 0,
            EMAIL = 1
        }

        /// <summary>
        /// 请求方式
        /// </summary>
        public enum WayType
        {
            //注册
            REGISTER = 0,
            //找回密码
            FORGETPASS = 1
        }

        /// <summary>
        /// Body of a successful Login reply: Newtonsoft.Json fills the public token field, and
        /// Login then passes it to UserAccountMemoryHelper.SaveToken.
        /// </summary>
        public class TokenModel
        {
            public string token;
        }

        /// <summary>
        /// Body of a successful Register reply: the token is stored the same way as a login token,
        /// and accountResume tells the caller whether the profile still needs completing.
        /// </summary>
        public class RegisterResultModel
        {
            public string token;
            public int accountResume; //是否需要完善资料

            /// <summary>
            /// Only the value 1 counts as true; 0, a missing field (which stays at the default 0)
            /// or any other number gives false.
            /// </summary>
            public bool IsAccountResume()
            {
                return accountResume == 1;
            }
        }

        public class UploadHeadImgModel
        {
            public string imgs;
        }

        /// <summary>
        /// Never sent as a number: Register maps it to the strings email or phone.
        /// </summary>
        public enum RegType
        {
            PHONE = 0,
            EMAIL = 1
        }

        /// <summary>
        /// Sent as its integer value in the loginType field, so SCAN goes out as 2.
        /// </summary>
        public enum LoginType
        {
            PHONE = 0,
            EMAIL = 1,
            //扫码登录
            SCAN = 2,
        }

        public enum ForgetType
        {
            PHONE = 0,
            EMAIL = 1
        }

        /// <summary>
        /// SHA256 计算并转为Base64
        /// </summary>
        /// <param name="text"></param>
        public static string SHA256Convert(string text)
        {
            // Hashes the UTF-8 bytes of the text. A null text makes Encoding.UTF8.GetBytes throw
            // ArgumentNullException, so callers must pass a string, which may be empty.
            SHA256Managed crypt = new SHA256Managed();
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            byte[] crypto = crypt.ComputeHash(bytes);
            // The digest is always 32 bytes, so the Base64 result is always 44 characters: 32
            // bytes make 10 full groups of 3 plus 2 left over, and that last group ends in one =
            // sign.
            string crypt1 = System.Convert.ToBase64String(crypto, 0, crypto.Length);
            return crypt1;
        }


        /// <summary>
        /// 获取验证码
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="sendType"> 获取类型 0 - 手机获取 1 - 邮箱获取</param>
        public static async Task<(HttpResponse, NetBean<string>)> GetVerCode(SendType sendType,WayType wayType, string userName,string suffix)
        {
            RequestParams httpRequest = HttpManager.GetRequestParams();
            // Marks the body as JSON. The enums are added as ints so the server receives numbers;
            // for example, a phone code for registration sends sendType 0 and wayType 0.
            httpRequest.asJsonContent = true;
            httpRequest.AddBodyParam("sendType",(int) sendType);
            httpRequest.AddBodyParam("wayType", (int)wayType);
            httpRequest.AddBodyParam("userName", userName);
            httpRequest.AddBodyParam("suffix", suffix);
            return await HttpManager.HttpRequest<NetBean<string>>(UrlConfig.SendCode, httpRequest, null);
        }

        /// <summary>
        /// 获取验证码 -新方式
        /// </summary>
        /// <param name="sendType"></param>
        /// <param name="userName"></param>
        /// <param name="suffix"></param>
        /// <param name="sessionId"></param>
        /// <param name="sig"></param>
        /// <param name="token"></param>
        /// <param name="scene"></param>
        /// <returns></returns>
        public static async Task<(HttpResponse, NetBean<string>)> GetSendCodeNew(SendType sendType, WayType wayType, string userName, string suffix , string sessionId , string sig , string token, string scene)
        {
            // Sends the same fields as GetVerCode plus sessionId, sig, token and scene, passed
            // through unchanged, and posts them to UrlConfig.SendCodeNew instead of SendCode.
            RequestParams httpRequest = HttpManager.GetRequestParams();
            httpRequest.asJsonContent = true;
            httpRequest.AddBodyParam("sendType", (int)sendType);
            httpRequest.AddBodyParam("wayType", (int)wayType);
            httpRequest.AddBodyParam("userName", userName);
            httpRequest.AddBodyParam("suffix", suffix);
            httpRequest.AddBodyParam("sessionId", sessionId);
            httpRequest.AddBodyParam("sig", sig);
            httpRequest.AddBodyParam("token", token);
            httpRequest.AddBodyParam("scene", scene);
            return await HttpManager.HttpRequest<NetBean<string>>(UrlConfig.SendCodeNew, httpRequest, null);
        }

        /// <summary>
        /// 注册 - hashcode更新
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="passWord"></param>
        /// <param name="smsCode"></param>
        public static async Task<(HttpResponse, NetBean<RegisterResultModel>)> Register(RegType regType, string userName, string passWord, string smsCode, string countryArea)
        {
            RequestParams httpRequest = HttpManager.GetRequestParams();
            httpRequest.asJsonContent = true;
            // A RegType that is neither EMAIL nor PHONE, such as a cast integer 5, adds no regType
            // field at all.
            if (regType == RegType.EMAIL)
            {
                httpRequest.AddBodyParam("regType", "email");
            }
            else if (regType == RegType.PHONE)
            {
                httpRequest.AddBodyParam("regType", "phone");
            }
            httpRequest.AddBodyParam("userName", userName);
            // The server receives the Base64 SHA-256 of the password, not the plain text. Login
            // and ForgetPassword hash it the same way, so a password set here matches the one
            // typed at login.
            httpRequest.AddBodyParam("password", SHA256Convert(passWord));
            httpRequest.AddBodyParam("smsCode", smsCode);
            httpRequest.AddBodyParam("CountryArea", countryArea);
            var (httpResponse, netBean) = await HttpManager.HttpRequest<NetBean<RegisterResultModel>>(UrlConfig.Register, httpRequest, null);
            // The token is saved only when the transport and the body both report success and Data
            // is present. A failed registration leaves any stored token as it was.
            if (httpResponse.IsSuccess && netBean.IsOk())
            {
                RegisterResultModel results = netBean.Data;
                if (results != null)
                {
                    UserAccountMemoryHelper.SaveToken(results.token);
                }
            }
            return (httpResponse, netBean);
        }

        /// <summary>
        /// 验证手机/邮箱 - 16/09 新增 hashCode
        /// </summary>
        /// <param name="sendType"></param>
        /// <param name="wayType"></param>
        /// <param name="userName"></param>
        /// <param name="suffix"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static async Task<(HttpResponse, NetBean<string>)> ResultCodeNext(SendType sendType, WayType wayType, string userName, string suffix, string code)
        {
            // Sends a received code together with the same sendType, wayType, userName and suffix
            // fields used to request it; nothing is stored locally.
            RequestParams httpRequest = HttpManager.GetRequestParams();
            httpRequest.asJsonContent = true;
            httpRequest.AddBodyParam("sendType", (int)sendType);
            httpRequest.AddBodyParam("wayType", (int)wayType);
            httpRequest.AddBodyParam("userName", userName);
            httpRequest.AddBodyParam("suffix", suffix);
            httpRequest.AddBodyParam("code", code);
            return await HttpManager.HttpRequest<NetBean<string>>(UrlConfig.ResultCodeNext, httpRequest, null);
        }


        /// <summary>
        /// 账户登录验证
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="suffix"></param>
        public static async Task<(HttpResponse, NetBean<TokenModel>)> Login(LoginType loginType, string userName, string password,string suffix)
        {
            RequestParams httpRequest = HttpManager.GetRequestParams();
            httpRequest.asJsonContent = true;
            // Unlike Register, this sends the login type as an integer, e.g. EMAIL as 1.
            httpRequest.AddBodyParam("loginType", (int) loginType);
            httpRequest.AddBodyParam("userName", userName);
            httpRequest.AddBodyParam("password", SHA256Convert(password));
            httpRequest.AddBodyParam("suffix", suffix);
            var (httpResponse, netBean) = await HttpManager.HttpRequest<NetBean<TokenModel>>(UrlConfig.UserLogin, httpRequest, null);
            // On success the new token replaces the stored one, both in memory and in the
            // encrypted user config. Login stores only the token; account details are written by
            // GetUserInfo.
            if (httpResponse.IsSuccess && netBean.IsOk())
            {
                TokenModel results = netBean.Data;
                if (results != null)
                {
                    UserAccountMemoryHelper.SaveToken(results.token);
                }
            }
            return (httpResponse, netBean);
        }

        /// <summary>
        /// 验证用户是否登录
        /// </summary>
        /// <returns></returns>
        public static async Task<(HttpResponse, NetBean<UserAccountModel>)> GetUserInfo()
        {
            RequestParams httpRequest = HttpManager.GetRequestParams();
            httpRequest.asJsonContent = true;
            httpRequest.Method = HttpMethod.Get;
            var (httpResponse, netBean) = await HttpManager.HttpRequest<NetBean<UserAccountModel>>(UrlConfig.GetUserInfo, httpRequest, null);
            // Any failure, whether of the transport or a body that is not OK, runs the local
            // UserAccountMemoryHelper.LoginOut. That wipes the token, account, auto-login flag,
            // saved password and group file; only an OK body stores the returned account.
            if (httpResponse.IsSuccess)
            {
                //登录成功之后拉取用户信息
                if (netBean.IsOk())
                {
                    UserAccountMemoryHelper.SaveUserAccount(netBean.Data);
                }
                else
                {
                    UserAccountMemoryHelper.LoginOut();
                }  
            }
            else
            {
                UserAccountMemoryHelper.LoginOut();
            }
            // Runs on every path, success or failure, once the local login state above has been
            // settled.
            PermissionManager.RequestPermissionConfig();
            return (httpResponse, netBean);
        }

        /// <summary>
        /// 忘记密码验证
        /// </summary>
        /// <returns></returns>
        public static async Task<(HttpResponse, NetBean<string>)> ForgetPassword(string userName, string passWord, string smsCode)
        {
            // Resets a password by user name and code. Nothing is stored locally and no token is
            // saved.
            RequestParams httpRequest = HttpManager.GetRequestParams();
            httpRequest.asJsonContent = true;
            httpRequest.AddBodyParam("userName", userName);
            httpRequest.AddBodyParam("smsCode", smsCode);
            httpRequest.AddBodyParam("password", SHA256Convert(passWord));
            // The same hash is sent as both password and repeatPassword, so the two fields always
            // match; checking that the user typed the password twice is left to the caller.
            httpRequest.AddBodyParam("repeatPassword", SHA256Convert(passWord));
            var (httpResponse, netBean) = await HttpManager.HttpRequest<NetBean<string>>(UrlConfig.ForgetPassword, httpRequest, null);
            return (httpResponse, netBean);
        }

        /// <summary>
        /// 行业
        /// </summary>
        /// <returns></returns>
        public static async Task<(HttpResponse, NetBean<List<IndustryModel>>)> GetIndustryList(string applyKey)
        {
            // A GET that adds applyKey as a body parameter and has no JSON flag set; the list is
            // returned as is and is not cached.
            RequestParams httpRequest = HttpManager.GetRequestParams();
            httpRequest.Method = HttpMethod.Get;
            httpRequest.AddBodyParam("applyKey", applyKey);
            var (httpResponse, netBean) = await HttpManager.HttpRequest<NetBean<List<IndustryModel>>>( UrlConfig.GetApplyData, httpRequest, null);
            return (httpResponse, netBean);
        }

        /// <summary>
        /// One entry of the GetApplyData reply. The field names match the JSON keys exactly as
        /// spelled, because Newtonsoft.Json binds public fields by name.
        /// </summary>
        public class IndustryModel
        {
            public int id;
            public string apply_key;
            public string values;
            public string lang;
            public string sort_id;
        }
        /// <summary>
        ///  上传头像
        /// </summary>
        /// <param name="path"></param>
        public static async Task<(HttpResponse, NetBean<UploadHeadImgModel>)> UploadHeadImg(string path)
        {
            // Sends the file at path under the form field files, without the JSON flag; the reply
            // carries its result in imgs.
            RequestParams httpRequest = HttpManager.GetRequestParams();
            httpRequest.AddFileParam("files", path);
            var (httpResponse, netBean) = await HttpManager.HttpRequest<NetBean<UploadHeadImgModel>>( UrlConfig.UploadHeadImg, httpRequest, null);
            return (httpResponse, netBean);
        }

        /// <summary>
        /// 用户信息保存
        /// </summary>
        /// <param name="nickName"></param>
        /// <param name="headImgs"></param>
        /// <param name="sex"></param>
        /// <param name="industry"></param>
        public static async Task<(HttpResponse, NetBean<UserAccountModel>)> UserInfoUpdate(string nickName, string headImgs, string sex, string industry)
        {
            RequestParams httpRequest = HttpManager.GetRequestParams();
            httpRequest.asJsonContent = true;
            httpRequest.AddBodyParam("nickName", nickName);
            httpRequest.AddBodyParam("headImgs", headImgs);
            httpRequest.AddBodyParam("sex", sex);
            httpRequest.AddBodyParam("industry", industry);
            var (httpResponse, netBean) = await HttpManager.HttpRequest<NetBean<UserAccountModel>>( UrlConfig.UserInfoUpdate, httpRequest , null);
            // On success the returned account replaces the cached one and is saved to the user
            // config, and then the UserDataChangeListener handlers run. A null Data skips both
            // steps, so no change event fires.
            if (httpResponse.IsSuccess && netBean.IsOk())
            {
                UserAccountModel results = netBean.Data;
                if (results != null)
                {
                    UserAccountMemoryHelper.SaveUserAccount(results);
                    UserAccountMemoryHelper.NotifyUserDataChange();
                }
            }
            return (httpResponse, netBean);
        }

        /// <summary>
        /// 退出登录 - 仅退出登录前使用一次
        /// </summary>
        /// <returns></returns>
        public static async Task<(HttpResponse, NetBean<string>)> LoginOut()
        {
            // Only tells the server; the local token and account are not cleared here, because
            // UserAccountMemoryHelper.LoginOut does that.
            RequestParams httpRequest = HttpManager.GetRequestParams();
            httpRequest.asJsonContent = true;
            httpRequest.Method = HttpMethod.Get;
            var (httpResponse, netBean) = await HttpManager.HttpRequest<NetBean<string>>( UrlConfig.Logout, httpRequest, null);
            return (httpResponse, netBean);
        }
    }
}
