/*
 * Maps a language short code to the language value the web API expects; WebAPILanguageArgument
 * holds the parameter name. The table keys are read from LanguagePageConfig when this class
 * initializes, so they match its short codes, for example en-us maps to En.
 */
using System.Collections.Generic;


namespace RalteTec.Config
{
    /// <summary>
    /// WebApi language参数配置 Dictionary key=LanguageCode.En_us.ToString() value = En
    /// </summary>
    public static class WebApiLanguageConfig
    {
        public static string WebAPILanguageArgument = "lang";

        private static readonly Dictionary<string, string> webApiLanguageArgsDic
            = new Dictionary<string, string>
            {
                {LanguagePageConfig.LanguageCodePage[LanguageCode.En_us].LanguageShortCode, "En"},
                {LanguagePageConfig.LanguageCodePage[LanguageCode.Zh_cn].LanguageShortCode, "Zh"}
            };

        /// <summary>
        /// 获取服务器语言参数代码
        /// </summary>
        /// <param name="languageShortCode"></param>
        /// <returns></returns>
        public static string GetWebApiLanguageArgsByLanguageCode(string languageShortCode)
        {
            // The lookup is case-sensitive. It throws KeyNotFoundException for any code other than
            // the two keys, and ArgumentNullException for null.
            return webApiLanguageArgsDic[languageShortCode];
        }
    }
}
