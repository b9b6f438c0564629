/*
 * Ignore is -1, so a default of 0 means AutoReName.
 */
namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 备份模式，忽略，自动重命名，覆盖备份
    /// </summary>
    public enum FileBackupMode
    {
        Ignore = -1,
        AutoReName = 0,
        Overwrite = 1,
    }
}
