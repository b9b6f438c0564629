/*
 * Holds one hint message for each permission, using the same eleven names as
 * PermissionConfigModel's integer settings. All are plain string auto-properties that raise no
 * change notification.
 */
namespace RalteTec.WpfForm.Model
{
    public class PermissionHintMsgModel
    {
        /// <summary>
        /// 本地文件保存数量
        /// </summary>
        private string localFileStoreNumHint;
        /// <summary>
        /// Hint text paired with PermissionConfigModel.LocalFileStoreNum.
        /// </summary>
        public string LocalFileStoreNumHint { get; set; }
        /// <summary>
        /// 云文件保存数量
        /// </summary>
        private string cloudFileStoreNumHint;
        /// <summary>
        /// Hint text paired with PermissionConfigModel.CloudFileStoreNum.
        /// </summary>
        public string CloudFileStoreNumHint { get; set; }
        /// <summary>
        /// 导出图片设置
        /// </summary>
        private string exportImageSettingHint;
        /// <summary>
        /// Hint text paired with PermissionConfigModel.ExportImageSetting.
        /// </summary>
        public string ExportImageSettingHint { get; set; }
        /// <summary>
        /// 允许导出图片
        /// </summary>
        private string allowImagesExportedHint;
        /// <summary>
        /// Hint text paired with PermissionConfigModel.AllowImagesExported.
        /// </summary>
        public string  AllowImagesExportedHint { get; set; }
        /// <summary>
        /// 文件找回服务
        /// </summary>
        private string fileRetrievalServiceHint;
        /// <summary>
        /// Hint text paired with PermissionConfigModel.FileRetrievalService.
        /// </summary>
        public string FileRetrievalServiceHint { get; set; }
        /// <summary>
        /// 打印设置
        /// </summary>
        private string printSettingHint;
        /// <summary>
        /// Hint text paired with PermissionConfigModel.PrintSetting.
        /// </summary>
        public string PrintSettingHint { get; set; }
        /// <summary>
        /// 自定义分组
        /// </summary>
        private string customGroupsHint;
        /// <summary>
        /// Hint text paired with PermissionConfigModel.CustomGroups.
        /// </summary>
        public string CustomGroupsHint { get; set; }
        /// <summary>
        /// 自定义排版模板
        /// </summary>
        private string customizeTemplateHint;
        /// <summary>
        /// Hint text paired with PermissionConfigModel.CustomizeTemplate.
        /// </summary>
        public string CustomizeTemplateHint { get; set; }
        /// <summary>
        /// 分组展开
        /// </summary>
        private string groupUnfoldsHint;
        /// <summary>
        /// Hint text paired with PermissionConfigModel.GroupUnfolds.
        /// </summary>
        public string GroupUnfoldsHint { get; set; }
        /// <summary>
        /// 尺寸设置
        /// </summary>
        private string dimensionalSettingHint;
        /// <summary>
        /// Hint text paired with PermissionConfigModel.DimensionalSetting.
        /// </summary>
        public string DimensionalSettingHint { get; set; }
        /// <summary>
        /// 百科收录化合物及数量
        /// </summary>
        private string encyclopediaAvailableHint;
        /// <summary>
        /// Hint text paired with PermissionConfigModel.EncyclopediaAvailable.
        /// </summary>
        public string EncyclopediaAvailableHint { get; set; }
    }
}
