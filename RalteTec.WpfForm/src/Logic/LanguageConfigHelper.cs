/*
 * Reads language settings through LanguageConfigManager and turns the stored LanguageCode number
 * strings into what the app needs: a short code from LanguagePageConfig, a zh_CN test, and a
 * switch of the UI resources. A missing value falls back to zh_CN.
 */
using RalteTec.Config;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using Newtonsoft.Json;
using System;

namespace RalteTec.WpfForm.Logic
{
public static class LanguageConfigHelper
{
    public static string GetUILanguage()    
    {
         return LanguageConfigManager.GetLanguageFromConfigFile()?.UILanguage;
    }
    public static string GetAppLanguage()
    {
        return GetLanguageShortCodeByLanguageEnumValue(GetUILanguage());
    }
    public static bool IsZh_cn()
    {
        // Compares the stored numeric string, such as the text of (int)LanguageCode.zh_CN, rather
        // than a language name.
        if (string.Equals(GetUILanguage(), ((int)LanguageCode.zh_CN).ToString()))
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    public static string GetInstallLanguage()
    {
        return LanguageConfigManager.GetLanguageFromConfigFile()?.InstallLanguage;
    }

    ///初始化UI语音资源
    public static void InitUILanguageResourceFileAndApplicationLanguageStatus(string language)
    {
        // Null or empty falls back to zh_CN; a non-numeric string makes int.Parse throw
        // FormatException.
        if (!string.IsNullOrEmpty(language))
        {
            ApplicationStatus.ChangeLanguageResourceFileAndApplicationLanguage((LanguageCode)int.Parse(language));
        }
        else
        {
            ApplicationStatus.ChangeLanguageResourceFileAndApplicationLanguage(LanguageCode.zh_CN);
        }
    }
    public static string GetLanguageShortCodeByLanguageEnumValue(string languageEnumValue)
    {
        // Only null falls back to zh_CN; an empty or non-numeric string still reaches int.Parse
        // and throws.
        LanguageCode enumValue = (LanguageCode)int.Parse(languageEnumValue ?? ((int)LanguageCode.zh_CN).ToString());
        return LanguagePageConfig.LanguageCodePage[enumValue].LanguageShortCode;

    }



}
}
