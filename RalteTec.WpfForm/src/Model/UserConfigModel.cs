using System;

namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// Saved login state. UserAccount and UserLoginData stay null until assigned, and AutoLogin
    /// defaults to false.
    /// </summary>
    public class UserConfigModel
    {
        /// <summary>
        /// 登录成功后的token
        /// 用于 WebApp网站 自动登录
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 国家区号
        /// </summary>
        public string countryArea { get; set; }
        /// <summary>
        /// 自动登录开关标识
        /// </summary>
        public Boolean AutoLogin { get; set; }
        /// <summary>
        /// 登录账号信息实体对象
        /// </summary>
        public UserAccountModel UserAccount { get; set; }
        /// <summary>
        /// 离线数据对象，登录注册时使用
        /// </summary>
        public UserLoginDataModel UserLoginData { get; set; }
    }
}
