/*
 * Plain holder for an account's profile, held in UserConfigModel.UserAccount. Every member is an
 * auto-property with no checks, so any of them may be null or zero.
 */
namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 用户账号的实体
    /// </summary>
    public class UserAccountModel
    {
        public int id { get; set; }
        public string nickName { get; set; }
        public string headImgs { get; set; }
        public string sex { get; set; }
        public string userCode { get; set; }
        public string userType { get; set; }
        public string suffix { get; set; }
        public string phone { get; set; }
        public string eMail { get; set; }
        public string industry { get; set; }
        public string uuid { get; set; }
        public string CountryName { get; set; }
        public string countryArea { get; set; }
        /// <summary>
        /// An integer VIP flag whose range is not checked here.
        /// </summary>
        public int VipState { get; set; }
        /// <summary>
        /// MySQL 会员过期时间 的 timestamp 毫秒级
        /// </summary>
        public string vipExpiryTime { get; set; }
    }
}
