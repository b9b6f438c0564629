/*
 * Switches the application's UI language at run time. It loads a language XAML resource dictionary
 * and records the matching page config in CurrentLanguagePage. The change method replaces the
 * first merged dictionary of the application resources, so that slot must already exist and hold
 * the language strings. CurrentLanguagePage starts as the zhCN entry and is updated together with
 * the dictionary.
 */
using RalteTec.Config;
using System;
using System.Windows;

namespace RalteTec.WpfForm.PublicClass
{
    /// <summary>
    /// 应用程序状态
    /// </summary>
    public static class ApplicationStatus
    {
        /// <summary>
        /// 改变语言资源文件及应用程序语言
        /// </summary>
        /// <param name="languageCode">语言代码</param>
        public static void ChangeLanguageResourceFileAndApplicationLanguage(LanguageCode languageCode)
        {
            ResourceDictionary languageResourceDirection = new ResourceDictionary();
            switch (languageCode)
            {
                case LanguageCode.zhCN:
                    languageResourceDirection.Source = new Uri("Template\\LanguageResources_zh-CN.xaml", UriKind.Relative);
                    CurrentLanguagePage = LanguagePageConfig.LanguageCodePage[LanguageCode.zhCN];
                    break;

                case LanguageCode.enUS:
                    languageResourceDirection.Source = new Uri("Template\\LanguageResources_en-US.xaml", UriKind.Relative);
                    CurrentLanguagePage = LanguagePageConfig.LanguageCodePage[LanguageCode.enUS];
                    break;

                // Any other code falls back to the zh-CN resources and page, so the dictionary and
                // CurrentLanguagePage stay matched.
                default:
                    languageResourceDirection.Source = new Uri("Template\\LanguageResources_zh-CN.xaml", UriKind.Relative);
                    CurrentLanguagePage = LanguagePageConfig.LanguageCodePage[LanguageCode.zhCN];
                    break;
            }

            // Replacing index 0 rather than adding keeps only one language dictionary loaded.
            // There must be at least one merged dictionary, or the indexer throws.
            Application.Current.Resources.MergedDictionaries[0] = languageResourceDirection;
        }

        public static LanguagePageConfig CurrentLanguagePage { get; set; } = LanguagePageConfig.LanguageCodePage[LanguageCode.zhCN];
    }
}
