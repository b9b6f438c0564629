namespace RalteTec.WpfForm.PublicClass

{
    /// <summary>

    /// 错误类型

    /// </summary>

    public enum ErrorType

    {

        /// <summary>

        /// 无(正常)

        /// </summary>

        None = -1,



        /// <summary>

        /// 网络异常

        /// </summary>

        NetworkError = 0,



        /// <summary>

        /// 服务器异常

        /// </summary>

        ServerError = 1,



        /// <summary>

        /// 服务器提示信息

        /// </summary>

        ServerSuccessInfo = 2

    }



    /// <summary>

    /// 备份状态

    /// </summary>

    public enum BackupState

    {

        /// <summary>

        /// 备份中

        /// </summary>

        Backuping,



        /// <summary>

        /// 备份完成

        /// </summary>

        BackupEnd,



        /// <summary>

        /// 备份中止

        /// </summary>

        BackupPause

    }



    /// <summary>

    /// 备份进度改变事件

    /// </summary>

    /// <param name="sender">源</param>

    /// <param name="e">备份进度</param>

    public delegate void BackupProgressChangeEventHandler(object sender, BackupProgressChangeEventArgs e);

    /// <summary>

    /// 备份状态改变事件

    /// </summary>

    /// <param name="sender">源</param>

    /// <param name="e">备份状态</param>

    public delegate void BackupStateChangeEventHandler(object sender, BackupStateChangeEventArgs e);





}
