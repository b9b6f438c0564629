namespace RalteTec.WpfForm.Model
{
    /// <summary>
    ///  http 文件 上传 下载 的返回值
    /// </summary>
    public class HttpFileModel
    {
        /// <summary>
        /// All four values are strings describing the file returned by an HTTP upload or download.
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 返回的文件类别 只读
        /// </summary>
        public string FileExt { get; set; }
        /// <summary>
        /// 返回的文件名称 只读
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 返回的文件路径 只读
        /// </summary>
        public string FilePath { get; set; }
    }
}
