/*
 * Flat record for one monitored file. It combines the file's own columns with backup state, a
 * recycle flag, folder paths and mark data held as text.
 */
using System;

namespace RalteTec.Model.FileMonitor
{
    public class LocalFileModel
    {
        public long ID { get; set; }

        public string FileName { get; set; }

        public DateTime FileModifyDatetime { get; set; }

        public string FileMD5 { get; set; }

        public string IdentityCode { get; set; }

        public DateTime FileCreateDatetime { get; set; }

        public string Smiles { get; set; }

        public string ThumbNail { get; set; }

        public long PathId { get; set; }

        public string FileType { get; set; }

        public string FileSize { get; set; }

        public DateTime BackupDatetime { get; set; }

        public long BackupState { get; set; }

        public long IsRecycle { get; set; }

        /// <summary>
        /// Marks, MarkNames and MarkIds are plain strings. Callers must split any list of marks
        /// they hold.
        /// </summary>
        public string Marks { get; set; }

        public string FolderPath { get; set; }

        public string LocalWorkFolderPath { get; set; }

        public string MarkNames { get; set; }

        public string MarkIds { get; set; }
    }
}
