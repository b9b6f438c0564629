namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// Two separate language values, neither of which is checked or defaulted here.
    /// </summary>
    public class LanguageConfigModel
    {
        /// <summary>
        /// 界面语言
        /// </summary>
        public string UILanguage { get; set; }
        /// <summary>
        /// 安装语言
        /// </summary>
        public string InstallLanguage { get; set; }
    }
}
