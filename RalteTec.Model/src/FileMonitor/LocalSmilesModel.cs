/*
 * Describes a file found together with its Smiles text. It derives two display values from stored
 * fields: a size label from FileLength and the type from the path's extension. [Serializable] lets
 * instances go through binary serialization.
 */
using System;
using System.IO;

namespace RalteTec.Model.FileMonitor
{
    [Serializable]
    public class LocalSmilesModel
    {
        public string Smiles { get; set; }

        public string FilePath { get; set; }

        public string PicPath { get; set; }

        public int FileLength { get; set; }

        public string FileLengthText
        {
            get
            {
                string fileLengthText = "";
                // Integer division truncates rather than rounds. For example, 1,572,864 gives
                // 1572864/1024/1024 = 1 and shows "1MB". FileLength is an int, so the GB branch
                // can only ever show "1GB".
                if (this.FileLength >= 1024 * 1024 * 1024)
                {
                    fileLengthText = (this.FileLength / 1024 / 1024 / 1024).ToString() + "GB";
                }
                else if (this.FileLength >= 1024 * 1024)
                {
                    fileLengthText = (this.FileLength / 1024 / 1024).ToString() + "MB";
                }
                else if (this.FileLength >= 1024)
                {
                    fileLengthText = (this.FileLength / 1024).ToString() + "KB";
                }
                else
                {
                    fileLengthText = this.FileLength.ToString() + "B";
                }

                return fileLengthText;
            }
        }

        public string FileType
        {
            get
            {
                // Returns the extension with its leading dot, such as ".mol", or an empty string
                // when the path has none.
                return System.IO.Path.GetExtension(this.FilePath);
            }
        }

        public string CreateTime { get; set; }

        /// <summary>
        /// The type is nullable, but the value starts at 0, not null.
        /// </summary>
        public int? IsExtract
        {
            get; set;
        } = 0;

    }
}
