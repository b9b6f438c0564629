namespace RalteTec.WpfForm.EventHandlers
{
    /// <summary>
    /// 备份状态
    /// </summary>
    public enum BackupState
    {
        /// <summary>
        /// Ordered progress states sent with backup state changes.
        /// </summary>
        Backuping,   //正在备份（进度）
        BackupEnd,   //备份结束
        BackupPause, //备份暂停
        BackupResume = Backuping, //备份继续（暂停后重新发出Backuping）
    }
}
