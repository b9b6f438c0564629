/*
 * Holds the web addresses the client uses: a few fixed base addresses, plus endpoint and page
 * addresses built by appending paths to them. Most members are expression-bodied properties, so
 * each read rebuilds the string from its base. StructureRecognitionUrl and
 * UploadAppUnrecognisedImage are static fields, evaluated once at class initialization and
 * writable by callers. Some values contain a {0} placeholder that callers must fill, for example
 * with string.Format: CloudFileDownloadUrl, CloudImageDownloadUrl, ContactUsHtmlUrl and
 * AppDownloadUrl. Nothing here sends a request.
 */
using System;
using System.Collections.Generic;

namespace RalteTec.Config
{
    /// <summary>
    /// Every derived address reads its base at call time, so editing one base moves every address
    /// built on it. The two fields are the exception: they keep the value computed at
    /// initialization.
    /// </summary>
    public static class UrlConfig
    {
        /// <summary>
        /// KDPedia网站地址
        /// </summary>
        public static string RalteTecPediaWebUrl_En => "http://pedia-en.example";


        /// <summary>
        /// KDPedia网站地址
        /// </summary>
        public static string RalteTecPediaWebUrl_Zh => "http://pedia-zh.example";

        /// <summary>
        /// RalteTec自己的网站地址
        /// </summary>
        public static string RalteTecUrl => "http://www.drawapp.example";

        /// <summary>
        /// OCR识别记录Api地址
        /// </summary>
        public static string RalteTecOcrRecognitionRecordUrl => "http://log.recognition.example/api/OCR/UploadFile";

        /// <summary>
        /// RalteTec端Api地址
        /// </summary>
        public static string RalteTecAPPWebApiUrl => "http://service.drawapp.example";

        /// <summary>
        /// RalteTec端账户界面地址
        /// </summary>
        public static string RalteTecUserWebUrl => "http://account.drawapp.example";

        /// <summary>
        /// 工作站地址
        /// </summary>
        public static string KDPWebApiUrl => "http://workstation-api.example";


        /// <summary>
        /// 用户登录接口
        /// </summary>
        public static string UserLoginUrl => RalteTecAPPWebApiUrl + "/PCService/UserPC/Login";


        /// <summary>
        /// 漫游接口
        /// </summary>
        public static string GlobalRoamingUrl => RalteTecAPPWebApiUrl + "/PCService/ConfigPC/GetPcTelCodeList";

        /// <summary>
        /// 获取国家/地区码接口
        /// </summary>
        public static string CountryShortCodeUrl => RalteTecAPPWebApiUrl + "/PCService/ConfigPC/GetCountryShortCodeByIP";

        /// <summary>
        /// 获取服务器时间接口
        /// </summary>
        public static string ServerTimeUrl => RalteTecAPPWebApiUrl + "/PCService/UserPC/GetCipher";

        /// <summary>
        /// 获取用户个人信息接口
        /// </summary>
        public static string GetCurrrentUserInfo => RalteTecAPPWebApiUrl + "/PCService/UserPC/CurrentUser";

        /// <summary>
        /// 用户注册页面
        /// </summary>
        public static string UserRegisterUrl => RalteTecUserWebUrl + "/Content/register-number.html";

        /// <summary>
        /// 忘记密码页面
        /// </summary>
        public static string ForgetPasswordUrl => RalteTecUserWebUrl + "/Content/forgetl-number.html";
        /// <summary>
        /// 修改密码页面
        /// </summary>
        public static string ChangePasswordUrl => RalteTecUserWebUrl + "/Content/change-password.html";

        /// <summary>
        /// 了解更多页面
        /// </summary>
        public static string LearnMoreUrl => RalteTecUserWebUrl + "/Content/doc-more.html";

        /// <summary>
        /// 本地文件备份地址
        /// </summary>
        public static string LocalFileBackupAddUrl => RalteTecAPPWebApiUrl + "/PCService/FolderFilePC/Add";

        /// <summary>
        /// 本地文件重命名备份地址
        /// </summary>
        public static string LocalFileBackupReNameUrl => RalteTecAPPWebApiUrl + "/PCService/FolderFilePC/ReNameAdd";

        /// <summary>
        /// 根据文件名获取文件信息
        /// </summary>
        public static string GetFileInfoByFileNameUrl => RalteTecAPPWebApiUrl + "/PCService/FolderFilePC/GetFileByName";

        /// <summary>
        /// 检查是否重复(根据文件名)
        /// </summary>
        public static string CheckRepeatByFileNameUrl => RalteTecAPPWebApiUrl + "/PCService/FolderFilePC/GetOnlyByFileName";

        /// <summary>
        /// 获取指定文件名的文件信息列表
        /// </summary>
        public static string GetRepeatFileInfomationByFileNameUrl => RalteTecAPPWebApiUrl + "/PCService/FolderFilePC/GetContrastList";

        /// <summary>
        /// 获取云服务器文件列表
        /// </summary>
        public static string GetCloudFileNameListUrl => RalteTecAPPWebApiUrl + "/PCService/FolderFilePC/GetFileNameList";

        /// <summary>
        /// 获取云服务器文件列表
        /// </summary>
        public static string GetCloudFileListUrl => RalteTecAPPWebApiUrl + "/PCService/FolderFilePC/List";

        /// <summary>
        /// 根据FileID获取文件标签
        /// </summary>
        public static string GetMarksByFileIdUrl => RalteTecAPPWebApiUrl + "/PCService/FolderFilePC/GetMarksByFileId";

        /// <summary>
        /// 获取云标签
        /// </summary>
        public static string GetAllMarksUrl => RalteTecAPPWebApiUrl + "/PCService/FolderFilePC/GetAllMarks";

        /// <summary>
        /// 批量修改文件标签
        /// </summary>
        public static string SetMarksListUrl => RalteTecAPPWebApiUrl + "/PCService/FolderFilePC/SetMarksList";

        /// <summary>
        /// 删除云文件
        /// </summary>
        public static string DeleteCloudFileUrl => RalteTecAPPWebApiUrl + "/PCService/FolderFilePC/Delete";

        /// <summary>
        /// 重命名云文件
        /// </summary>
        public static string CloudFileRenameUrl => RalteTecAPPWebApiUrl + "/PCService/FolderFilePC/Rename";

        /// <summary>
        /// 获取云文件数量
        /// </summary>
        public static string GetCloudFileTotalCountUrl => RalteTecAPPWebApiUrl + "/PCService/FolderFilePC/GetFileCount";

        /// <summary>
        /// 获取云文件下载路径
        /// </summary>
        public static string CloudFileDownloadUrl => RalteTecAPPWebApiUrl + "/Util/ViewFile?fileName={0}";

        /// <summary>
        /// Windows升级记载页面
        /// </summary>
        public static string WindowUpdateUrl => RalteTecAPPWebApiUrl + "/Service/Update/WindowsIndex";

        /// <summary>
        /// KDP Linux 新版本检测站点url
        /// </summary>
        public static string BetaUpdateUrl => RalteTecAPPWebApiUrl + "/beta_test.txt";

        /// <summary>
        /// 用户意见提交接口
        /// </summary>
        public static string PostOpintionUrl => RalteTecAPPWebApiUrl + "/Service/Option/Index";

        /// <summary>
        /// 用户日志提交接口
        /// </summary>
        public static string PostPcLogUrl => RalteTecAPPWebApiUrl + "/Service/MobileLog/IndexPC";

        /// <summary>
        /// 用户错误日志提交接口
        /// </summary>
        public static string PostErrorLogUrl => RalteTecAPPWebApiUrl + "/Service/ErrorLog/Index";

        /// <summary>
        /// 通知公告页面
        /// </summary>
        public static string PcNoticeUrl => RalteTecAPPWebApiUrl + "/PCService/Content/NoticePC";

        /// <summary>
        /// Name2Struct
        /// </summary>
        public static string Name2Struct => RalteTecAPPWebApiUrl + "/Service/Convert/Name2Struct";

        /// <summary>
        /// 意见反馈页面
        /// </summary>
        public static string FeedbackHtmlUrl => RalteTecAPPWebApiUrl + "/PCService/Content/FeedbackPC";

        /// <summary>
        /// 更新页面
        /// </summary>
        public static string UpdateAnnouncementHtmlUrl => RalteTecAPPWebApiUrl + "/Service/Update/UpdatePC";


        /// <summary>
        /// 联系我们页面
        /// </summary>
        public static string ContactUsHtmlUrl => RalteTecUrl + @"/index{0}?name=contact";

        /// <summary>
        /// 使用说明
        /// </summary>
        public static string InstructionHtmlUrl => RalteTecUrl + @"/index?name=book-help-pc";

        /// <summary>
        /// 帮助
        /// </summary>
        public static string PcHelpHtmlUrl => RalteTecUrl + @"/index?name=book-help-pc";

        /// <summary>
        /// RalteTec下载页面
        /// </summary>
        public static string AppDownloadUrl => RalteTecUrl + @"/index{0}?name=download";

        //PC客户端地址
        public static string PediaUrl => "/Scripts/app/index.html";

        //PC客户端地址
        public static string PediaUrlList => "/Scripts/app/list.html";

        /// <summary>
        /// Base for the workstation page routes. It ends in a hash-route marker, so the route
        /// properties at the end append names such as company/manage straight after it, with no
        /// leading slash.
        /// </summary>
        public static string WorkStationUrl => "http://workstation.example/#/";

        //线上RalteTec 白名单
        public static string WhitelistUrl => KDPWebApiUrl + "/api/Settings/GetWhiteList";

        /// <summary>
        /// CasSearchUrl and NameSearchUrl are both built only on the _Zh pedia base.
        /// </summary>
        public static string CasSearchUrl => RalteTecPediaWebUrl_Zh + "/Api/Search";

        public static string NameSearchUrl => RalteTecPediaWebUrl_Zh + "/Api/KeywordSearch";
        //结构识别
        public static string StructureRecognitionUrl = "http://recognition.example/image";
        //更新
        public static string CheckVersionIsNotAvailable => RalteTecAPPWebApiUrl + "/Service/Update/CheckVersionIsNotAvailable";

        /// <summary>
        /// A field rather than a property: computed once from the API base during class
        /// initialization. Any caller can overwrite it, and the new value then holds for the rest
        /// of the process.
        /// </summary>
        public static string UploadAppUnrecognisedImage = RalteTecAPPWebApiUrl + "/upload/UploadAppUnrecognisedImage";

            //账户
        public static string SendCode => RalteTecAPPWebApiUrl + "/PCService/UserPC/SendCode";

        /// <summary>
        /// SendCode and SendCodeNew are separate actions on the same UserPC path. Callers decide
        /// which one a flow uses.
        /// </summary>
        public static string SendCodeNew => RalteTecAPPWebApiUrl + "/PCService/UserPC/SendCodeNew";

        public static string Register => RalteTecAPPWebApiUrl + "/PCService/UserPC/Register";

        public static string ResultCodeNext => RalteTecAPPWebApiUrl + "/PCService/UserPC/ResultCodeNext";

        /// <summary>
        /// Targets a different action from UserLoginUrl above, though both sit on the UserPC path.
        /// </summary>
        public static string UserLogin => RalteTecAPPWebApiUrl + "/PCService/UserPC/UserLogin";

        /// <summary>
        /// A separate action from GetCurrrentUserInfo, which calls CurrentUser on the same path.
        /// </summary>
        public static string GetUserInfo => RalteTecAPPWebApiUrl + "/PCService/UserPC/GetUserInfo";

        /// <summary>
        /// An API action, distinct from ForgetPasswordUrl, which is a page on the account site.
        /// </summary>
        public static string ForgetPassword => RalteTecAPPWebApiUrl + "/PCService/UserPC/ForgetPassword";

        public static string GetApplyData => RalteTecAPPWebApiUrl + "/PCService/ConfigPC/GetApplyData";

        /// <summary>
        /// Upload actions sit under the API base's upload path rather than under PCService, as
        /// UploadAppUnrecognisedImage does.
        /// </summary>
        public static string UploadHeadImg => RalteTecAPPWebApiUrl + "/upload/UploadHeadImg";

        public static string UserInfoUpdate => RalteTecAPPWebApiUrl + "/PCService/UserPC/UserInfoUpdate";

        public static string Logout => RalteTecAPPWebApiUrl + "/PCService/UserPC/Logout";

        /// <summary>
        /// 权限配置
        /// </summary>
        public static string GetApplyBgSetting => RalteTecAPPWebApiUrl + "/PCService/ConfigPC/GetApplyBgSetting";

        /// <summary>
        /// 设备UDID
        /// </summary>
        public static string GetUDIDUrl => RalteTecAPPWebApiUrl + "/PCService/ConfigPC/GetUDID";

        /// <summary>
        /// 启动记录
        /// </summary>
        public static string RecordAppStartWithConfig => RalteTecAPPWebApiUrl + "/Service/MobileLog/RecordAppStartWithConfig";

        /// <summary>
        /// A different action from CountryShortCodeUrl, although both are ConfigPC endpoints on the
        /// same base.
        /// </summary>
        public static string GetCountryCodeByIP => RalteTecAPPWebApiUrl + "/PCService/ConfigPC/GetCountryCodeByIP";

        /// <summary>
        /// 云图片下载 {0}为OSS ID
        /// </summary>
        public static string CloudImageDownloadUrl => RalteTecAPPWebApiUrl + "/Util/ViewImage?ossId={0}";

        //单位
        public static string GetUserGroupsList => KDPWebApiUrl + "/api/UserGroup/GetUserGroupsList";

        /// <summary>
        /// The user-group endpoints go to the workstation API base, as WhitelistUrl does, not to
        /// the main API base.
        /// </summary>
        public static string GetUserIsVisited => KDPWebApiUrl + "/api/UserGroup/GetUserIsVisited";

        public static string AddCheckUserVisited => KDPWebApiUrl + "/api/UserGroup/AddCheckUserVisited";

        //账户页面
        public static string AccountSecurity => RalteTecUserWebUrl + "/Content/account-security.html";

        /// <summary>
        /// Account-site pages come in pairs: the English one carries -en in its file name, and the
        /// caller picks by language. The same holds for the premium and member-privileges pages
        /// below.
        /// </summary>
        public static string AwscZh => RalteTecUserWebUrl + "/Content/awsc.html";

        public static string AwscEn => RalteTecUserWebUrl + "/Content/awsc-en.html";

        public static string PremiumUrl => RalteTecUserWebUrl + "/Content/premium.html";

        public static string Premium_En_Url => RalteTecUserWebUrl + "/Content/premium-en.html";

        public static string MemberPrivileges_Url => RalteTecUserWebUrl + "/Content/member-privileges.html";

        public static string MemberPrivileges_En_Url => RalteTecUserWebUrl + "/Content/member-privileges-en.html";

        //工作站页面
        public static string ManageCompany_WorkStationUrl => WorkStationUrl + "company/manage";

        public static string VerifyCompany_WorkStationUrl => WorkStationUrl + "company/verify";

        /// <summary>
        /// All three workstation pages share WorkStationUrl, so changing that base moves them
        /// together.
        /// </summary>
        public static string Message_WorkStationUrl => WorkStationUrl + "message";

    }
}
