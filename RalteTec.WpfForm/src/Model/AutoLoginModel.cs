using System;

namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// Stored auto-login data. Password is kept already encrypted. LoginDatetime is a DateTime,
    /// while ServerDatetime stays as text.
    /// </summary>
    public class AutoLoginModel
    {
        /// <summary>
        /// 自动登录 true/false
        /// </summary>
        public bool AutoLogin { get; set; }
        /// <summary>
        /// 区号
        /// </summary>
        public string Suffix { get; set; }
        /// <summary>
        /// 登录名
        /// </summary>
        public string LoginName { get; set; }
        /// <summary>
        /// 服务器返回的随机字符串
        /// </summary>
        public string RandomString { get; set; }
        /// <summary>
        /// 加密过后的密码
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// 命令行获取服务器的时间
        /// </summary>
        public string ServerDatetime { get; set; }
        /// <summary>
        /// 登陆时间
        /// </summary>
        public DateTime LoginDatetime { get; set; }
    }
}
