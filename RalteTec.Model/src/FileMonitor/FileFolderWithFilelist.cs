/*
 * Groups a work folder's ID, name, creation time and file count with the list of its file entries.
 * Each entry carries its own list of marks.
 */
using System;
using System.Collections.Generic;

namespace RalteTec.Model.FileMonitor
{
    public class FileFolderWithFilelist
    {
        public long WorkFolderID { get; set; }

        public DateTime CreatTime { get; set; }

        public string WorkFolderName { get; set; }

        public long FileCount { get; set; }

        public List<LocalFileItemWithMarksInfo> FileList { get; set; }
    }
}
