namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// Until set, Port is 0, Host is null and the proxy is off.
    /// </summary>
    public class ProxySetModel
    {
        /// <summary>
        /// 是否启用代理 true/false
        /// </summary>
        public bool ProxyEnable { get; set; }
        /// <summary>
        /// 代理服务器的ip
        /// </summary>
        public string Host { get; set; }
        /// <summary>
        /// 代理服务器的端口号
        /// </summary>
        public int Port { get; set; }
    }
}
