/*
 * Describes a stored file together with the work folder path it lives in and the list of marks
 * attached to it, so one object carries what a listing needs. FileSize is kept as text, not as a
 * number.
 */
using System;
using System.Collections.Generic;

namespace RalteTec.Model.FileMonitor
{
    public class LocalFileItemWithMarksInfo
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

        public string LocalWorkFolderPath { get; set; }

        public string FileType { get; set; }

        public string FileSize { get; set; }

        /// <summary>
        /// Holds one entry per attached mark. It is null unless something fills it in.
        /// </summary>
        public List<AllMarksModel> Marks_List { get; set; }
    }
}
