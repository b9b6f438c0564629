/*
 * Download stages numbered 0 to 3, parallel to FileBackupStatus without FileRepeat.
 */
namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 文件下载的状态枚举
    /// </summary>
    public enum FileDownloadStatus
    {
        DownloadPrepare,
        DownloadStart,
        Downloading,
        DownloadEnd
    }
}
