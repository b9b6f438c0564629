/*
 * Holds permission values. PermissionConfigModel has eleven integer settings as auto-properties
 * plus a public timeStamp field, and PermissionDBModel is a row of key, value text and an integer
 * type.
 */
using System.Runtime.CompilerServices;
namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// The settings are plain ints with no range checks. timeStamp is a public field, not a
    /// property, and WPF data binding reads properties only.
    /// </summary>
    public class PermissionConfigModel
    {
        private int localFileStoreNum;
        private int cloudFileStoreNum;
        private int exportImageSetting;
        private int allowImagesExported;
        private int fileRetrievalService;
        private int printSetting;
        private int customGroups;
        private int customizeTemplate;
        private int groupUnfolds;
        private int dimensionalSetting;
        private int encyclopediaAvailable;
        /// <summary>
        /// 本地文件保存数量
        /// </summary>
        public int LocalFileStoreNum { get; set; }
        /// <summary>
        /// 云文件保存数量
        /// </summary>
        public int CloudFileStoreNum { get; set; }
        /// <summary>
        /// 导出图片设置
        /// </summary>
        public int ExportImageSetting { get; set; }
        /// <summary>
        /// 允许导出图片
        /// </summary>
        public int AllowImagesExported { get; set; }
        /// <summary>
        /// 文件找回服务
        /// </summary>
        public int FileRetrievalService { get; set; }
        /// <summary>
        /// 打印设置
        /// </summary>
        public int PrintSetting { get; set; }
        /// <summary>
        /// 自定义分组
        /// </summary>
        public int CustomGroups { get; set; }
        /// <summary>
        /// 自定义排版模板
        /// </summary>
        public int CustomizeTemplate { get; set; }
        /// <summary>
        /// 分组展开
        /// </summary>
        public int GroupUnfolds { get; set; }
        /// <summary>
        /// 尺寸设置
        /// </summary>
        public int DimensionalSetting { get; set; }
        /// <summary>
        /// 百科收录化合物及数量
        /// </summary>
        public int EncyclopediaAvailable { get; set; }
        /// <summary>
        /// 生效时间
        /// </summary>
        public ulong timeStamp;
    }
    /// <summary>
    /// A flat row with no checks. Its key is a ulong, the same type as
    /// PermissionConfigModel.timeStamp, so it cannot be negative.
    /// </summary>
    public class PermissionDBModel
    {
        public ulong key { get; set; }
        public string value { get; set; }
        public int type { get; set; }
    }
}
