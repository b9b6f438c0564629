/*
 * Describes one local work folder: ID, name, path, file count, default marker, creation time, and
 * validity and recycle flags. [Serializable] lets it go through binary serialization.
 */
using System;

namespace RalteTec.Model.FileMonitor
{
    [Serializable]
    public class LocalWorkFolderModel
    {
        public long ID { get; set; }

        public string Name { get; set; }

        public long FileCount { get; set; }

        public string FolderPath { get; set; }

        public int IsDefault { get; set; }

        public DateTime CreateTime { get; set; }

        public long IsValid { get; set; }

        public long IsRecvcle { get; set; }
    }
}
