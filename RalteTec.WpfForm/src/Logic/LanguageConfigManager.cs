/*
 * Supplies language settings without reading any file. Each call returns a new LanguageConfigModel
 * whose UI and install languages are both the numeric string of LanguageCode.zh_CN.
 */
using RalteTec.Config;
using RalteTec.WpfForm.Model;
using Newtonsoft.Json;
using System.Data.SQLite;

namespace RalteTec.WpfForm.Logic
{
public static class LanguageConfigManager
{
    public static LanguageConfigModel GetLanguageFromConfigFile()
    {
        return new LanguageConfigModel()
        {
            UILanguage = ((int)LanguageCode.zh_CN).ToString(),
            InstallLanguage = ((int)LanguageCode.zh_CN).ToString(),

        };
    }

}
}
