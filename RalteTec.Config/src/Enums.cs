namespace RalteTec.Config
{
    public enum VersionCode
    {
        Preview = 0,
        Stable = 1,
        DevRelease = 2,

        // 正式版
        Full = Stable
    }

    public enum LanguageCode
    {
        Zh_cn = 1,
        En_us = 2,
        Japanese = 3,
        zh_TW = 4,

        // Other spellings of the same languages used across the project
        zh_CN = Zh_cn, zhCN = Zh_cn, ZH_CN = Zh_cn, ZHCN = Zh_cn, ZhCh = Zh_cn, ZH = Zh_cn, CN = Zh_cn, Chinese = Zh_cn,
        en_US = En_us, enUS = En_us, EN_US = En_us, En = En_us, English = En_us
    }

    /// <summary>
    /// 枚举定义
    /// </summary>
    public enum FileBackUpState
    {
        /// <summary>
        /// 定义标识
        /// </summary>
        None = -1,
        /// <summary>
        /// 进行中
        /// </summary>
        Doing = 1,

        /// <summary>
        /// 上传成功
        /// </summary>
        Success = 2,

        /// <summary>
        /// 未上传成功，本地处于未备份状态
        /// </summary>
        Fail = 3,

        /// <summary>
        /// 未知状态
        /// </summary>
        UnKnown = 4,

        /// <summary>
        /// 将本地文件以新文件名上传
        /// </summary>
        Other = 5,

        // Names of the states as the file manager page shows them
        handle = Doing, success = Success, error = Fail,

        /// <summary>
        /// 网络异常提示
        /// </summary>
        warn = 6,

        /// <summary>
        /// 取消备份
        /// </summary>
        cancel = 7
    }
}
