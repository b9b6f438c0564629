namespace RalteTec.WpfForm

{
    /// <summary>
    /// Kinds of operation performed on a file or folder.
    /// </summary>
    public enum FileOperateType

    {

        /// <summary>

        /// 删除

        /// </summary>

        Delete,



        /// <summary>

        /// 修改

        /// </summary>

        Modify,



        /// <summary>

        /// 重命名

        /// </summary>

        Rename,



        /// <summary>

        /// 定位(文件或文件夹)

        /// </summary>

        Locate,



        /// <summary>

        /// 备份

        /// </summary>

        BackUp,



        /// <summary>

        /// 下载

        /// </summary>

        Download,

    }



}
