/*
 * Stages numbered 0 to 4, with FileRepeat between BackupPrepare and BackupStart.
 */
namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 文件备份的状态枚举
    /// </summary>
    public enum FileBackupStatus
    {
        BackupPrepare,
        FileRepeat,
        BackupStart,
        Backuping,
        BackupEnd
    }
}
