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








}
