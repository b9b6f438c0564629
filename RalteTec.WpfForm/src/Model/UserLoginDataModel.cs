using RalteTec.WpfForm.Logic;

namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 自动登录使用的登录数据（保存在加密的用户配置文件中）
    /// </summary>
    public class UserLoginDataModel
    {
        public UserAccountLogic.LoginType LoginType { get; set; }

        /// <summary>
        /// Nothing here checks these values, and an unset member stays null.
        /// </summary>
        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// 区号
        /// </summary>
        public string Suffix { get; set; }
    }
}
