/*
 * Holds one file queued for backup: its serialised id, folder, name, size, path, SMILES and dates,
 * plus image, state and error fields kept out of JSON.
 */
using Newtonsoft.Json;
using System;

namespace RalteTec.WpfForm.Model
{
    public class BackupFileItemModel
    {
        public long FileId { get; set; }
        public string WorkFolderName { get; set; }
        public string FileName { get; set; }
        public string FileSize { get; set; }
        public string FileNamePinYin { get; set; }
        public string FileFolderPath { get; set; }
        public string FileSmiles { get; set; }
        public DateTime ModifyTime { get; set; }
        public string FileExtension { get; set; }
        /// <summary>
        /// The three [JsonIgnore] properties stay local and never appear in Newtonsoft.Json output.
        /// </summary>
        [JsonIgnore]
        public string FileImageBase64String { get; set; }
        [JsonIgnore]
        public int BackupState { get; set; }
        [JsonIgnore]
        public string BackupErrorMessage { get; set; }
    }
}
