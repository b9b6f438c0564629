using System;
using RalteTec.WpfForm.PublicClass;

namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// Success flag plus a result string that starts as empty rather than null.
    /// </summary>
    public class Data
    {
        public bool Success { get; set; }
        public string Result { get; set; } = "";
    }

    /// <summary>
    /// User account fields as exchanged with the web service; most are strings, and nullable
    /// numbers and dates stay null when a value is absent.
    /// </summary>
    public class UserModel
    {
        public string Id { get; set; }
        public string Suffix { get; set; }
        public string LoginName { get; set; }
        public string NickName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        public string UserType { get; set; }
        public string Sex { get; set; }
        public Nullable<int> Age { get; set; }
        public string HeadPic { get; set; }
        public string UserLevel { get; set; }
        public Nullable<int> UserScore { get; set; }
        public Nullable<int> ProvinceId { get; set; }
        public Nullable<int> CityId { get; set; }
        public Nullable<int> DistrictId { get; set; }
        public string CompanyType { get; set; }
        public string CompanyName { get; set; }
        public string CompanyPost { get; set; }
        public string BusinessArea { get; set; }
        public Nullable<int> DelFlag { get; set; }
        public Nullable<int> IsFirstLogin { get; set; }
        public Nullable<System.DateTime> CreateTime { get; set; }
        public string CreateMan { get; set; }
        public string AppType { get; set; }
        public string Device { get; set; }
        public string Config { get; set; }
        public string SystemVersion { get; set; }
        public string AppVersion { get; set; }
        public Nullable<int> IsExpSlient { get; set; }
        public Nullable<System.DateTime> ExpireTime { get; set; }
        public string Imei { get; set; }
        public string Country { get; set; }
        public string Ip { get; set; }
        public string Local { get; set; }
        public string PhoneModel { get; set; }
        public string HardwareInfo { get; set; }
        public Nullable<System.DateTime> LoginTime { get; set; }
        public string CompanyTypeEn { get; set; }
        /// <summary>
        /// Lowercase name kept as it stands; the same token value is what the current-user lookup
        /// posts.
        /// </summary>
        public string token { get; set; }
        public string ThumbnailPicUrl { get; set; }
        /// <summary>
        /// Dates held as strings here, unlike CreateTime, ExpireTime and LoginTime.
        /// </summary>
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
    }
}
