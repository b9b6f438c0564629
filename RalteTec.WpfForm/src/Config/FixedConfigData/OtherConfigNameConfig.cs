namespace RalteTec.WpfForm.Config.FixedConfigData
{
    /// <summary>
    /// 该类存放其他元配置数据
    /// </summary>
    public class OtherConfigNameConfig
    {
        /// <summary>
        /// 一键备份时间
        /// </summary>
        public static string OneKeyBackupDatetime { get { return "OneKeyBackupDatetime"; } }
        /// <summary>
        /// 软件界面语言
        /// </summary>
        public static string UILanguage { get { return "Language"; } }
        /// <summary>
        /// 安装客户端的语言环境
        /// </summary>
        public static string InstallLanguage { get { return "InstallLanguage"; } }
    }
}
