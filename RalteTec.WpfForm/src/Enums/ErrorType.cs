namespace RalteTec.WpfForm.Enums
{
    /// <summary>
    /// 错误类型枚举
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// None is -1 so that no error stays apart from the zero-based codes.
        /// </summary>
        None = -1,
        NetworkError = 0, //网络错误
        ServerError = 1,  //服务器返回错误
        ServerSuccessInfo = 2,  //服务器成功返回信息
    }
}
