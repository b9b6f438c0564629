using Newtonsoft.Json;
using System.Collections.Generic;

namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// JSON keys mix cases ("id", "FolderId", "fileName", "Filemd5"), and each must match exactly
    /// what the server sends. FileLength and Version are nullable so a missing value stays null
    /// instead of 0. CreateTime and ModifyTime stay strings, so they are never parsed when read.
    /// FileMarks carries marks as one string, while MarksArray carries them as a list.
    /// </summary>
    [JsonObject("FolderFileModel")]
    public class CloudFileItemModel
    {
        /// <summary>
        /// 文件ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }
        /// <summary>
        /// 当前所在文件夹ID
        /// </summary>
        [JsonProperty("FolderId")]
        public string FolderId { get; set; }
        /// <summary>
        /// 文件名
        /// </summary>
        [JsonProperty("fileName")]
        public string FileName { get; set; }
        /// <summary>
        /// 文件名拼音
        /// </summary>
        [JsonProperty("FilePyName")]
        public string FileNamePinYin { get; set; }
        /// <summary>
        /// 文件缩略图id
        /// </summary>
        [JsonProperty("thumbnailOSSID")]
        public string FileSmallPictureId { get; set; }
        /// <summary>
        /// 文件OSS位置
        /// </summary>
        [JsonProperty("fileOssId")]
        public string FileOssId { get; set; }
        /// <summary>
        /// 文件所在位置
        /// </summary>
        [JsonProperty("FilePath")]
        public string FilePath { get; set; }
        /// <summary>
        /// 文件大小
        /// </summary>
        [JsonProperty("fileLength")]
        public long? FileLength { get; set; }
        /// <summary>
        /// 文件化学式
        /// </summary>
        [JsonProperty("smiles")]
        public string FileSmiles { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty("createTime")]
        public string CreateTime { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [JsonProperty("modifyTime")]
        public string ModifyTime { get; set; }
        /// <summary>
        /// 文件名后缀
        /// </summary>
        [JsonProperty("fileExtension")]
        public string FileExtension { get; set; }
        /// <summary>
        /// 文件版本
        /// </summary>
        [JsonProperty("Version")]
        public int? Version { get; set; }
        /// <summary>
        /// 文件的md5值
        /// </summary>
        [JsonProperty("Filemd5")]
        public string FileMD5 { get; set; }
        /// <summary>
        /// 用于检查文件是否存在的标览
        /// </summary>
        [JsonProperty("IdentityCode")]
        public string IdentityCode { get; set; }
        /// <summary>
        /// 归属文件夹
        /// </summary>
        [JsonProperty("Workfolder")]
        public string WorkFolder { get; set; }
        /// <summary>
        /// 文件标注
        /// </summary>
        [JsonProperty("Marks")]
        public string FileMarks { get; set; }
        /// <summary>
        /// 归类标注数组
        /// </summary>
        [JsonProperty("marksArray")]
        public List<string> MarksArray { get; set; }
        /// <summary>
        /// 文件名数组
        /// </summary>
        [JsonProperty("FileNameArray")]
        public List<string> FileNameArray { get; set; }
    }
}
