/*
 * Pairs a backup file item with its outcome: the error message, a success flag and the
 * FileBackupMode used.
 */
namespace RalteTec.WpfForm.Model
{
    public class FailedBackupFileItemModel
    {
        public BackupFileItemModel BackupFileItem { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsBackupSuccess { get; set; }
        public FileBackupMode BackupMode { get; set; }
    }
}
