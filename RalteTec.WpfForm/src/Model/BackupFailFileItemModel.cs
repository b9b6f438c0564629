namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// One row of the failed-backup list: its position, the file, whether the user picked it for
    /// a retry, and why its backup failed. Rows raise no change notifications; the list is
    /// re-bound after a change.
    /// </summary>
    public class BackupFailFileItemModel
    {
        public int Index { get; set; }
        public long FileId { get; set; }
        public bool Select { get; set; }
        public string FileName { get; set; }
        public string ErrorMessage { get; set; }
    }
}
