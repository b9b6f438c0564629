/*
 * Holds the app-wide version kind and renders its enum number as text. Preview gives "0", and
 * Full, being equal to Stable, gives "1".
 */
namespace RalteTec.Config
{
    /// <summary>
    /// 当前应用程序版本状态 用于区分预览版本和正式版本
    /// </summary>
    public static class VersionConfig
    {
        public static VersionCode VersionType { get; set; }

        /// <summary>
        /// 请求头中的版本类型
        /// </summary>
        public static string GetHeadVersionType()
        {
            return ((int)VersionType).ToString();
        }
    }
}
