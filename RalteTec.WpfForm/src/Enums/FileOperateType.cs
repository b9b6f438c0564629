namespace RalteTec.WpfForm.Enums
{
    /// <summary>
    /// 对于文件的操作类型
    /// </summary>
    public enum FileOperateType
    {
        /// <summary>
        /// 删除文件
        /// </summary>
        Delete = 0,
        /// <summary>
        /// 修改缩略图
        /// </summary>
        Modify = 1,
        /// <summary>
        /// 重命名
        /// </summary>
        Rename = 2,
        /// <summary>
        /// 定位更改文件
        /// </summary>
        Locate = 3,
        /// <summary>
        /// 备份
        /// </summary>
        BackUp = 4,
        /// <summary>
        /// 下载
        /// </summary>
        Download = 5,
    }
}
