/*
 * Describes a language by its enum value, short code and display name, with a fixed table of the
 * supported entries. The constructor is private, so LanguageCodePage is the only source of
 * instances. Equality compares the ToString text, which joins all three properties.
 */
using System.Collections.Generic;

namespace RalteTec.Config
{
    public class LanguagePageConfig
    {
        public LanguageCode LanguageEnumType { get; }
        public string LanguageShortCode { get; }
        public string LanguageName { get; }
        private LanguagePageConfig(LanguageCode languageEnumType, string shortCode, string languageName)
        {
            LanguageEnumType = languageEnumType;
            LanguageShortCode = shortCode;
            LanguageName = languageName;
        }

        /// <summary>
        /// Each read builds a new dictionary with new instances, so references from two reads never
        /// match and Equals must be used. It holds only English and Simplified Chinese, so indexing
        /// any other LanguageCode throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<LanguageCode, LanguagePageConfig> LanguageCodePage => new Dictionary<LanguageCode, LanguagePageConfig>
        {
             { LanguageCode.En_us,new LanguagePageConfig(LanguageCode.En_us,"en-us","English")},
            { LanguageCode.Zh_cn,new LanguagePageConfig( LanguageCode.Zh_cn,"zh-cn","简体中文")}
        };

        public override bool Equals(object obj)
        {
            var judge = false;
            if (obj is LanguagePageConfig config && ToString() == config.ToString())
            {
                judge = true;
            }
            return judge;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override string ToString()
        {
            return
                $"LanguageEnumType:{LanguageEnumType};LanguageShortCode:{LanguageShortCode};LanguageName{LanguageName}";
        }
    }
}
