namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 框图项
    /// </summary>
    public class KDTemplateModel
    {
        /// <summary>
        /// 数据库自增ID列
        /// </summary>
        public int rowid { get; set; }
        /// <summary>
        /// 同一类型的框图中，排序由大到小
        /// </summary>
        public int row { get; set; }
        /// <summary>
        /// base64String图片
        /// </summary>
        public string base64String { get; set; }
        /// <summary>
        /// 图片
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage Logo { get; set; }
        /// <summary>
        /// KDX文件字节数组
        /// </summary>
        public string kdxFileBytes { get; set; }
        /// <summary>
        /// 是否可编辑 1可编辑 0仅限模板文件读取
        /// </summary>
        public int canEdit { get; set; }
        /// <summary>
        /// 0最近 1图色 2分析 3磁图 4生物 5CD 6小图
        /// </summary>
        public int section { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// section uses the same 0-6 codes as KDTempSectionModel.section. key holds the creation
        /// time as text, not as a DateTime, and Logo is not filled from base64String here.
        /// </summary>
        public string name { get; set; }
        public int isCollection { get; set; }
    }
}
