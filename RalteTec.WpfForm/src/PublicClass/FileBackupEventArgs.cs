/*
 * Holds the details of one file backup event: file id and name, backup status, backup mode and
 * whether it was canceled. The shorter constructor defaults the mode to Overwrite, and the longer
 * one takes the mode explicitly. All properties stay settable after construction.
 */
using RalteTec.WpfForm.Model;
using System;

namespace RalteTec.WpfForm.PublicClass
{
    public class FileBackupEventArgs : EventArgs
    {
        /// <summary>
        /// The mode is fixed to Overwrite here; use the other constructor to pass a different mode.
        /// </summary>
        public FileBackupEventArgs(string fileId, string fileName, FileBackupStatus status,bool isCenceled)
        {
            this.FileId = fileId;
            this.FileName = fileName;
            this.BackupStatus = status;
            this.BackupMode = FileBackupMode.Overwrite;
            this.IsCanceled = isCenceled;
        }

        public FileBackupEventArgs(string fileId, string fileName, FileBackupStatus status, FileBackupMode mode, bool isCenceled)
        {
            this.FileId = fileId;
            this.FileName = fileName;
            this.BackupStatus = status;
            this.BackupMode = mode;
            this.IsCanceled = isCenceled;
        }

        public string FileId { get; set; }

        public string FileName { get; set; }

        public FileBackupStatus BackupStatus { get; set; }

        public FileBackupMode BackupMode { get; set; }

        public bool IsCanceled { get; set; }
    }
}
