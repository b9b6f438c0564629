/*
 * Flat row for a file joined with its marks. It carries the file's columns, backup and recycle
 * state, the marks as one string and a RefNumber value.
 */
using System;

namespace RalteTec.Model.FileMonitor
{
    public class v_LocalMarksModel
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
        /// All marks are held in a single string, not a list.
        /// </summary>
        public string Marks { get; set; }

        public long RefNumber { get; set; }
    }
}
