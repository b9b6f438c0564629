/*
 * Builds, in a static constructor, the UI text table for Chinese and English. The table is keyed
 * by the short language code from LanguagePageConfig, then by section ("Common", "ChemProperty",
 * "RichText"), then by text key.
 */
using RalteTec.Config;
using System.Collections.Generic;

namespace RalteTec.WpfForm.Config
{
    public class HtmlLanguageConfig
    {
        /// <summary>
        /// A public mutable field. A lookup such as Language[enUs]["RichText"]["yes"] returns
        /// "YES"; an unknown code, section or key throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, Dictionary<string, Dictionary<string, string>>> Language;


        /// <summary>
        /// Runs once, before the first access to Language. The field is assigned only after both
        /// languages are built.
        /// </summary>
        static HtmlLanguageConfig()
        {
            //Data
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> dataAll = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

            //中文
            string zhCn = LanguagePageConfig.LanguageCodePage[LanguageCode.ZH_CN].LanguageShortCode;
            // The indexer assignment replaces an existing entry, so if both language codes mapped
            // to the same short code, the English block would overwrite this one.
            dataAll[zhCn] = new Dictionary<string, Dictionary<string, string>>() {
                { "Common" ,new Dictionary<string, string>(){
                    { "copy" ,"复制"},
                } },
                { "ChemProperty" ,new Dictionary<string, string>(){
                    { "copy" ,"复制"},
                    { "decimals" ,"小数位数"},
                    { "paste" ,"复制到画板"},
                } },
                { "RichText" ,new Dictionary<string, string>(){
                    { "yes" ,"确定"},
                    { "cancel" ,"取消"},
                    { "symbol" ,"符号"},
                    { "emptyContentAlertText" ,"请输入文本"},
                } },
                
            };
            //English
            string enUs = LanguagePageConfig.LanguageCodePage[LanguageCode.EN_US].LanguageShortCode;
            // Keeps the same sections and keys as the Chinese block so that a lookup works for
            // either language.
            dataAll[enUs] = new Dictionary<string, Dictionary<string, string>>() {
 { "Common" ,new Dictionary<string, string>(){
                    { "copy" ,"Copy"},
                } },
                { "ChemProperty" ,new Dictionary<string, string>(){
                    { "copy" ,"Copy"},
                    { "decimals" ,"Decimals"},
                    { "paste" ,"Paste"},
                } },
                { "RichText" ,new Dictionary<string, string>(){
                    { "yes" ,"YES"},
                    { "cancel" ,"Cancel"},
                    { "symbol" ,"Symbol"},
                    { "emptyContentAlertText" ,"Please enter your text"},
                } },
            };
            Language = dataAll;
        }
    }
}
