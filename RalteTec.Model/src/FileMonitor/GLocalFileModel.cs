/*
 * Describes one local file: its Smiles text, its path, its length as an int, its type, its
 * creation and modify times, and a picture path.
 */
using System;

namespace RalteTec.Model.FileMonitor
{
    public class GLocalFileModel
    {
        public string Smiles { get; set; }

        public string FilePath { get; set; }

        public int FileLength { get; set; }

        public string FileType { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime ModifyTime { get; set; }

        public string PicPath { get; set; }
    }
}
