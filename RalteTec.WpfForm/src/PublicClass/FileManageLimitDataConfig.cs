namespace RalteTec.WpfForm.PublicClass
{
    /// <summary>
    /// 文件管理的长度、数量和时间限制
    /// </summary>
    public static class FileManageLimitDataConfig
    {
        /// <summary>
        /// Bounds on file name length; a name of zero length is below the minimum.
        /// </summary>
        public const int MinFileNameLength = 1;

        public const int MaxLocalFileNameLength = 100;

        public const int MaxCloudFileNameLength = 100;

        /// <summary>
        /// 文件筛选字符串最大长度
        /// </summary>
        public const int MaxFileNameFilterStringMaxLength = 50;

        /// <summary>
        /// 备份到云端的文件名（工作区名-文件名）最大长度
        /// </summary>
        public const int BackupToCloudFileNameMaxLength = 100;

        /// <summary>
        /// 一键备份提醒间隔（天）
        /// </summary>
        public const int OneKeyBackupIntervalTime = 7;

        /// <summary>
        /// Recent files: the menu lists at most 10 and the thumbnail view at most 8.
        /// </summary>
        public const int RecentOpenFileListMaxFileCount_Menu = 10;

        public const int RecentOpenFileListMaxFileCount_Thumbnail = 8;
    }
}
