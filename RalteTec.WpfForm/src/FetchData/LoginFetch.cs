using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.Model;
using RalteTec.WpfForm.PublicClass;

namespace RalteTec.WpfForm.FetchData
{
    public class LoginFetch
    {
        public static async Task<string> GetLoginResponse(string systemVersion, string progVersion, string macAddress, string phoneCode, string LoginName, string Password)
        {
            // The language argument is listed first and follows the current language page, so
            // server messages match the interface language.
            var nameValueCollection = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>(WebApiLanguageConfig.WebAPILanguageArgument, WebApiLanguageConfig.GetWebApiLanguageArgsByLanguageCode(ApplicationStatus.CurrentLanguagePage.LanguageShortCode)),
                new KeyValuePair<string, string>("IsPC", "1"),
                new KeyValuePair<string, string>("phonemodel", "PC"),
                new KeyValuePair<string, string>("hardwareinfo", "PC"),
                new KeyValuePair<string, string>("systemversion", systemVersion),
                new KeyValuePair<string, string>("Version", progVersion),
                new KeyValuePair<string, string>("uuid", macAddress),
                new KeyValuePair<string, string>("mac", macAddress),
                new KeyValuePair<string, string>("suffix", phoneCode),
                new KeyValuePair<string, string>("LoginName", LoginName),
                new KeyValuePair<string, string>("Password", Password),
            };
            // Fields go form-url-encoded; the body is read whatever the status code, so callers
            // must parse it to tell success from failure.
            var result = await HttpHelper.PostAsyncFormUrlEncodedContent(UrlConfig.UserLoginUrl, nameValueCollection);
            return await result.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Posts only the MAC address; the raw response text is returned unparsed.
        /// </summary>
        public static async Task<string> GetServerTime(string mac)
        {
            var nameValueCollection = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("Mac", mac),
            };
            var result = await HttpHelper.PostAsyncFormUrlEncodedContent(UrlConfig.ServerTimeUrl, nameValueCollection);
            return await result.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Plain GET with no parameters, so it does not depend on the current language.
        /// </summary>
        public static async Task<string> GetCountryShortCode()
        {
            var result = await HttpHelper.GetAsyncFormUrl(UrlConfig.CountryShortCodeUrl);
            return await result.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// The token goes with the language argument; the raw response text is returned for the
        /// caller to parse.
        /// </summary>
        public static async Task<string> GetCurrentUserInfo(string token)
        {
            var nameValueCollection = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>(WebApiLanguageConfig.WebAPILanguageArgument, WebApiLanguageConfig.GetWebApiLanguageArgsByLanguageCode(ApplicationStatus.CurrentLanguagePage.LanguageShortCode)),
                new KeyValuePair<string, string>("token", token),
            };
            var result = await HttpHelper.PostAsyncFormUrlEncodedContent(UrlConfig.GetCurrrentUserInfo, nameValueCollection);
            return  await result.Content.ReadAsStringAsync();
        }
    }
}
