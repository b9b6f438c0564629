using System.Windows;
using RalteTec.WpfForm.Config;

namespace RalteTec.WpfForm.PublicClass
{
    /// <summary>
    /// 文件类型（扩展名）帮助方法
    /// </summary>
    public static class FileTypeExtentionHelper
    {
        /// <summary>
        /// 是否为支持直接读取的文件类型（扩展名带点，不区分大小写）
        /// </summary>
        public static bool CheckFileExtentionIsSuported(string fileExtention)
        {
            // The extension is lower-cased before the lookup, so ".KDX" and ".kdx" match alike;
            // null or empty is unsupported.
            return !string.IsNullOrEmpty(fileExtention) && SupportedFileTypeExtentions.SuportedFileTypeList.Contains(fileExtention.ToLower());
        }

        /// <summary>
        /// 只含该扩展名的文件对话框筛选字符串，如“KDX (*.kdx)|*.kdx”
        /// </summary>
        public static string GetFileFilterStringByFileExtention(string fileExtention, FrameworkElement owner)
        {
            // ".Kdx" gives "KDX (*.kdx)|*.kdx"; a null extension throws.
            string ext = fileExtention.ToLower();
            return string.Format("{0} (*{1})|*{1}", ext.TrimStart('.').ToUpper(), ext);
        }
    }

    /// <summary>
    /// 编辑标签时标签的状态（FileMarkItemModel.MarkKeepStatus的取值）
    /// </summary>
    public static class FileMarkKeepStatus
    {
        /// <summary>
        /// The values are the enum member names, so they equal the enum's string form.
        /// </summary>
        public const string Original = nameof(RalteTec.Model.MarkKeepStatus.Original);
        public const string Deleted = nameof(RalteTec.Model.MarkKeepStatus.Deleted);
        public const string Added = nameof(RalteTec.Model.MarkKeepStatus.Added);
    }

    /// <summary>
    /// 单个文件的备份结果（BackupFileItemModel.BackupState的取值）
    /// </summary>
    public static class FileBackupState
    {
        /// <summary>
        /// The integer values of the enum members, as stored in BackupState.
        /// </summary>
        public const int BackupSuccess = (int)RalteTec.Config.FileBackUpState.Success;
        public const int BackupFail = (int)RalteTec.Config.FileBackUpState.Fail;
    }

    public static class VersionHelper
    {
        /// <summary>
        /// 发布版本号，如“4.5.0”
        /// </summary>
        public static string GetPublishVerionString()
        {
            return http.APPUtils.GetAppVersion();
        }
    }
}
