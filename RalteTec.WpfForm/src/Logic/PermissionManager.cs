/*
 * Decides which optional features the user may use, from one of two cached permission
 * configurations: one for a logged-in account and one for guests. RequestPermissionConfig fetches
 * an encrypted configuration from the server and passes it to the login or guest save path. That
 * path keeps the configuration in a static field and writes an encrypted, time-stamped copy to the
 * local permission store, keyed by type. The public Check methods go through GetPermissionConfig,
 * which picks the configuration by login state and, when offline, by whether the stored login copy
 * is within two days of its stamp. A denied check opens a modal alert that offers login to guests
 * and an upgrade tab to logged-in users; all state is static and shared by every caller.
 */
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.KDData;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.Windows.Account;
using TalleFen;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Windows;

namespace RalteTec.WpfForm.Logic
{
    /// <summary>
    /// 权限控制管理类；
    /// </summary>
    public class PermissionManager
    {
        /// <summary>
        /// Type keys for the two rows in the permission store: LoginType holds the logged-in
        /// account's configuration and UnLoginType holds the guest one.
        /// </summary>
        private const int LoginType = 1;
        private const int UnLoginType = 0;
        /// <summary>
        /// 登陆状态发生变化
        /// </summary>
        public static event UserAccountMemoryHelper.LoingStatusChange LoingStatusChangeListener;
        /// <summary>
        /// 打开一个新的详情页面
        /// </summary>
        public static Action<string> CreateTempWebTabHandler;
        /// <summary>
        /// Cache of the logged-in configuration. Null means GetLoginStatusConfig must reload it
        /// from the store, and ClearLoginStatusConfig resets it to null.
        /// </summary>
        static PermissionConfigModel loginPermissionConfig;
        /// <summary>
        /// 当前登录状态下的配置信息
        /// </summary>
        public static PermissionConfigModel LoginPermissionConfig
        {
            // Assigning here only changes the in-memory cache; the stored row is written only
            // through SaveLoginStatusConfig.
            get => loginPermissionConfig;
            set => loginPermissionConfig = value;
        }

        /// <summary>
        /// Cache of the guest configuration, filled lazily by GetDefaultConfig or by a server
        /// response that arrives while the user is not logged in.
        /// </summary>
        static PermissionConfigModel defaultPermissionConfig;
        /// <summary>
        /// 默认配置信息
        /// </summary>
        public static PermissionConfigModel DefaultPermissionConfig
        {
            get => defaultPermissionConfig;
            set => defaultPermissionConfig = value;
        }

        /// <summary>
        /// 设置一份默认的配置
        /// </summary>
        public static PermissionConfigModel InitDefaultConfig()
        {
            // Fallback used when no guest row can be read: 20 local files, no cloud files, and
            // every feature flag at 1, which the Can methods treat as allowed. ExportImageSetting
            // 1 also makes NeedDrawWaterMark return false.
            PermissionConfigModel configModel = new PermissionConfigModel()
            {
                LocalFileStoreNum = 20,
                CloudFileStoreNum = 0,
                ExportImageSetting = 1,
                AllowImagesExported = 1,
                FileRetrievalService = 1,
                PrintSetting = 1,
                CustomGroups = 1,
                CustomizeTemplate = 1,
                GroupUnfolds = 1,
                DimensionalSetting = 1,
                EncyclopediaAvailable = 1
            };
            return configModel;
        }

        /// <summary>
        /// 配置文件的过期期限为2天
        /// </summary>
        /// <returns></returns>
        public static bool IsConfigTimeValid()
        {
            // Reads the cached or stored login configuration. With none, the method returns false,
            // which makes GetPermissionConfig log an offline user out.
            PermissionConfigModel configModel = GetLoginStatusConfig();
            if (configModel != null)
            {
                // Milliseconds since 1970-01-01 are measured against the local clock, the same way
                // SaveConfig stamps timeStamp, so both values share one scale.
                var start = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                var ms = (ulong)(DateTime.Now - start).TotalMilliseconds;
                // The stamp must lie strictly in the past; a stamp at or after the current value,
                // such as after the clock is set back, counts as invalid.
                if (ms>configModel.timeStamp)
                {
                    // 172800000 ms is 2 × 24 × 3600 × 1000, two days. Example: a stamp of
                    // 1,000,000,000,000 stays valid while the current value is between
                    // 1,000,000,000,001 and 1,000,172,799,999.
                    var expireStamp = configModel.timeStamp + 172800000ul;
                    if (ms<expireStamp)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 清空当前登录配置
        /// </summary>
        public static void ClearLoginStatusConfig()
        {
            // Clearing the cache and deleting the row together means the next GetLoginStatusConfig
            // finds nothing and returns null, so permission checks fall back to the guest
            // configuration.
            LoginPermissionConfig = null;
            PermissionDBHelper.GetInstance().Delete(LoginType);
        }

        /// <summary>
        /// Fetches the configuration from UrlConfig.GetApplyBgSetting and stores it as the login or
        /// guest configuration. Nothing is stored when the device UUID is empty, the request fails,
        /// or the payload deserializes to null.
        /// </summary>
        public async static void RequestPermissionConfig()
        {
            var uuid = APPUtils.GetUUID();
            // Without a device UUID there is no decryption key, so the request is not sent.
            if (string.IsNullOrEmpty(uuid))
            {
                return;
            }
            RequestParams requestParams = HttpManager.GetRequestParams();
            requestParams.Method = HttpMethod.Get;
            var url = UrlConfig.GetApplyBgSetting;
            // Login state is read before the await, so the response is saved under the state that
            // held when the request started, even if the user logs in or out meanwhile.
            var isLogin = UserAccountMemoryHelper.IsLogin();
            var response = await HttpManager.HttpRequest<NetBean<String>>(url,requestParams,null,null);
            var netData = response.Item1;
            var bean = response.Item2;
            // Both the transport result and the server's own status must report success before the
            // payload is used.
            if (netData.IsSuccess && bean.IsOk())
            {
                var data = bean.Data;
                // The decryption key is the UUID with its characters sorted; for example, a UUID
                // of "b3a1" gives "13ab". The payload is decrypted twice with this same key and
                // then parsed as JSON.
                char[] charArray = uuid.ToCharArray();
                Array.Sort(charArray);
                string secondKey = new string(charArray);
                var decrySecondStr = AesTool.Decrypt(AesTool.Decrypt(data, secondKey), secondKey);
                PermissionConfigModel configModel = (PermissionConfigModel)JsonConvert.DeserializeObject(decrySecondStr, typeof(PermissionConfigModel));
                if (configModel != null)
                {
                    if (isLogin)
                    {
                        SaveLoginStatusConfig(configModel);
                    }
                    else
                    {
                        SaveDefaultConfig(configModel);
                    }
                }
            }
        }

        /// <summary>
        /// 权限提示语言配置
        /// </summary>

        static PermissionHintMsgModel configHintModel;
        /// <summary>
        /// Loads the hint messages from the permission store on the first read and keeps them in
        /// configHintModel for later reads.
        /// </summary>
        static PermissionHintMsgModel PermissionHintModel
        {
            get
            {
                if (configHintModel == null)
                {
                    configHintModel = PermissionDBHelper.GetInstance().GetPermissionHintMsg();
                }
                return configHintModel;
            }
            set => configHintModel = value;
        }

        /// <summary>
        /// 权限配置文件地址
        /// </summary>
        static string configUrl;
        /// <summary>
        /// 保存权限登录权限配置信息
        /// </summary>
        /// <param name="model"></param>
        static void SaveLoginStatusConfig(PermissionConfigModel model)
        {
            // The cache is replaced with the server model itself; only the stored copy written by
            // SaveConfig receives a fresh timeStamp.
            LoginPermissionConfig = model;
            SaveConfig(model, LoginType);
        }

        /// <summary>
        /// 保存游客状态权限配置
        /// </summary>
        /// <param name="model"></param>
        static void SaveDefaultConfig(PermissionConfigModel model)
        {
            DefaultPermissionConfig = model;
            SaveConfig(model, UnLoginType);
        }

        /// <summary>
        /// Copies every permission field into a KDCryptoModel and stamps it with the current
        /// milliseconds since 1970. It then stores the output of KDCryHelper.inCrypto, together
        /// with its key, under the given type, adding or replacing that row.
        /// </summary>
        static void SaveConfig(PermissionConfigModel model, int type)
        {
            KDCryptoModel cry = new KDCryptoModel()
            {
                localFileNum = model.LocalFileStoreNum,
                cloudFileNum = model.CloudFileStoreNum,
                exportImgSetting = model.ExportImageSetting,
                allowImagesExported = model.AllowImagesExported,
                fileRetrievalService = model.FileRetrievalService,
                printSetting = model.PrintSetting,
                customGroups = model.CustomGroups,
                customizeTemplate = model.CustomizeTemplate,
                groupUnfolds = model.GroupUnfolds,
                dimensionalSetting = model.DimensionalSetting,
                encyclopediaAvailable = model.EncyclopediaAvailable
            };
            // Same epoch calculation as IsConfigTimeValid; the two-day window there is measured
            // from this stamp.
            var start = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            cry.timeStamp = (ulong)(DateTime.Now - start).TotalMilliseconds;
            var result = KDCryHelper.inCrypto(cry);
            PermissionDBModel dBModel = new PermissionDBModel();
            dBModel.type = type;
            dBModel.value = result.result;
            // The key is stored beside the value because GetLoginStatusConfig and GetDefaultConfig
            // pass both to KDCryHelper.deCrypto.
            dBModel.key = result.key;
            PermissionDBHelper.GetInstance().AddOrUpdata(dBModel);
        }

        /// <summary>
        /// Returns the cached login configuration, or loads and decrypts the LoginType row when the
        /// cache is empty. It returns null when there is no row or decryption yields null, and a
        /// null result is retried on the next call.
        /// </summary>
        static PermissionConfigModel GetLoginStatusConfig()
        {
            if (LoginPermissionConfig == null)
            {
                PermissionDBModel dBModel = PermissionDBHelper.GetInstance().GetConfigByType(LoginType);
                if (dBModel != null)
                {
                    var cryModel = KDCryHelper.deCrypto(dBModel.value,dBModel.key);
                    if (cryModel != null)
                    {   
                        LoginPermissionConfig = KDCryptoModel2PermissionConfigModel(cryModel);
                    }
                }
            }
            return LoginPermissionConfig;
        }

        /// <summary>
        /// Works like GetLoginStatusConfig for the UnLoginType row, but never returns null. When
        /// nothing can be loaded it builds InitDefaultConfig and saves it, so later runs read the
        /// fallback from the store.
        /// </summary>
        static PermissionConfigModel GetDefaultConfig()
        {
            if (DefaultPermissionConfig == null)
            {
                PermissionDBModel dBModel = PermissionDBHelper.GetInstance().GetConfigByType(UnLoginType);
                if (dBModel != null)
                {
                    var cryModel = KDCryHelper.deCrypto(dBModel.value, dBModel.key);
                    if (cryModel != null)
                    {
                        DefaultPermissionConfig = KDCryptoModel2PermissionConfigModel(cryModel);
                    }
                }
            }
            if (DefaultPermissionConfig == null)
            {
                //设置一份默认权限
                DefaultPermissionConfig = InitDefaultConfig();
                SaveDefaultConfig(DefaultPermissionConfig);
            }
            return DefaultPermissionConfig;
        }

        /// <summary>
        /// Field-by-field copy back from the stored form. timeStamp is carried over so
        /// IsConfigTimeValid can check the two-day window.
        /// </summary>
        static PermissionConfigModel KDCryptoModel2PermissionConfigModel(KDCryptoModel model)
        {
            PermissionConfigModel configModel = new PermissionConfigModel()
            {
                LocalFileStoreNum = model.localFileNum,
                CloudFileStoreNum = model.cloudFileNum,
                ExportImageSetting = model.exportImgSetting,
                AllowImagesExported = model.allowImagesExported,
                FileRetrievalService = model.fileRetrievalService,
                PrintSetting = model.printSetting,
                CustomGroups = model.customGroups,
                CustomizeTemplate = model.customizeTemplate,
                GroupUnfolds = model.groupUnfolds,
                DimensionalSetting = model.dimensionalSetting,
                EncyclopediaAvailable = model.encyclopediaAvailable,
                timeStamp= model.timeStamp,
            };
            return configModel;
        }

        /// <summary>
        /// Selects the configuration every Can method uses, and never returns null because every
        /// empty path ends in GetDefaultConfig. Logged in and online gives the login configuration;
        /// offline, that configuration is used only inside the two-day window. Past the window the
        /// user is logged out and listeners receive false; users who are not logged in get the
        /// guest configuration.
        /// </summary>
        static PermissionConfigModel GetPermissionConfig()
        {
            PermissionConfigModel permissionConfig = null;
            if (UserAccountMemoryHelper.IsLogin())
            {
                if (!HelpTool.IsConnected)
                {
                    if (IsConfigTimeValid())
                    {
                        permissionConfig = GetLoginStatusConfig();
                    }
                    else
                    {
                        //一旦超过了2天时间，需要重新登录来处理
                        UserAccountMemoryHelper.LoginOut();
                        //UI界面状态变为游客状态
                        LoingStatusChangeListener?.Invoke(false);
                    }
                }
                else
                {
                    //请求成功获得用户的配置
                    permissionConfig = GetLoginStatusConfig();
                }
                // Covers a missing or unreadable login row and the logout branch above, so a
                // logged-in user without a usable configuration gets guest permissions.
                if (permissionConfig == null)
                {
                    permissionConfig = GetDefaultConfig();
                }
            }
            else
            {
                permissionConfig = GetDefaultConfig();
            }
            return permissionConfig;
        }


        #region 弹出权限提示框代码区域
        /// <summary>
        /// 显示提示弹框
        /// </summary>
        /// <param name="window"></param>
        /// <param name="msg"></param>
        static void ShowPermissionAlter(Window window, string msg)
        {
            // The guest alert gets an empty title argument, and its LoginHandler is wired to the
            // login window.
            PermissionAlterWindow permissionWindow = new PermissionAlterWindow("")
            {
                AlertContent = msg,
            };
            permissionWindow.LoginHandler += ShowLoginWindow;
            permissionWindow.Owner = window;
            // ShowDialog blocks until the alert closes, so the Check method returns only after the
            // user has dismissed it.
            permissionWindow.ShowDialog();
        }

        /// <summary>
        /// Offers login when HelpTool.IsConnected is true; offline it only shows a network error
        /// dialog with a single button.
        /// </summary>
        static void ShowLoginWindow(Window window)
        {
            if (HelpTool.IsConnected)
            {
                UserAccountWindow userAccountWindow = new UserAccountWindow();
                LoginMainPage loginMainPage = new LoginMainPage();
                userAccountWindow.Navigate(loginMainPage);
                System.Windows.Forms.Screen screen = HelpTool.GetScreenFrom(window);
                // The screen working area is in physical pixels while WPF positions use
                // device-independent units, so each value is divided by the DPI scale. For
                // example, a 1920-pixel-wide area at scale 1.5 gives a Width of 1280.
                var (scaleX,scaleY) = HelpTool.GetDpiScale(window);
                userAccountWindow.Top = screen.WorkingArea.Top / scaleY;
                userAccountWindow.Left = screen.WorkingArea.Left / scaleX;
                userAccountWindow.Width = screen.WorkingArea.Width / scaleX;
                userAccountWindow.Height = screen.WorkingArea.Height / scaleY;
                userAccountWindow.Owner = window;
                // Login_Closed checks the login state after the window closes and notifies
                // listeners on success.
                userAccountWindow.Closed += Login_Closed;
                userAccountWindow.ShowDialog();
            }
            else
            {
                // The title and message are looked up in the owner window's resources;
                // FindResource throws if a key cannot be found, as with every message key in this
                // class.
                ConfirmWindow win = new ConfirmWindow(false)
                {
                    Owner = window,
                    lblTitle =
                    {
                        Content = (string)window.FindResource("net_error_title"),
                    },
                    tbConfirmContent =
                    {
                        Text = (string)window.FindResource("net_error_msg"),
                    }
                };
                // Cancel and close buttons are hidden, leaving the confirm button as the way out.
                win.SetCancelVisbility(Visibility.Collapsed);
                win.SetCloseVisbility(Visibility.Collapsed);
                win.ShowDialog();
            }
        }

        /// <summary>
        /// Alert for logged-in users. It uses the warn title and falls back to the generic warn
        /// message when msg is null or empty. Its confirm button becomes a go-premium button that
        /// raises CreateTempWebTabHandler.
        /// </summary>
        public static void ShowPermissionWarnAlter(Window window, string msg)
        {
            PermissionAlterWindow permissionWindow = new PermissionAlterWindow((string)window.FindResource("permission_alter_warn_title"));
            if (string.IsNullOrEmpty(msg))
            {
                permissionWindow.AlertContent = (string)window.FindResource("permission_alter_msg_warn");
            }
            else
            {
                permissionWindow.AlertContent = msg;
            }

            permissionWindow.BtnConfirm.Content = (string)window.FindResource("permissionvip_go_premium");
            permissionWindow.BtnConfirm.Click += OpenDetailEventHandler;
            permissionWindow.Owner = window;
            permissionWindow.ShowDialog();
        }

        /// <summary>
        /// 打开详情页面调用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void OpenDetailEventHandler(object sender, RoutedEventArgs e)
        {
            // Invokes the handler with an empty string; nothing happens if no handler is assigned.
            CreateTempWebTabHandler?.Invoke("");
        }

        /// <summary>
        /// 我知道了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void KnowEventHandler(object sender,RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Raises the status event only for a successful login; a cancelled login leaves listeners
        /// untouched.
        /// </summary>
        private static void Login_Closed(object sender, EventArgs e)
        {
            if (UserAccountMemoryHelper.IsLogin())
            {
                LoingStatusChangeListener?.Invoke(true);
            }
            ((Window)sender).Close();
        }
        #endregion

        #region 权限校验代码区域
        /// <summary>
        /// 文件保存权限检查
        /// </summary>
        public static bool CheckFileSavePermission(Window window, int locaCount)
        {
            // Every Check method follows this pattern: evaluate the Can method, and on denial show
            // the VIP warning to logged-in users or the login-offering alert to guests. The return
            // value is the Can result either way, delivered after the dialog has closed.
            bool result = CanSaveFile(locaCount);
            if (!result)
            {
                if (UserAccountMemoryHelper.IsLogin())
                {
                    string msg = (string)window.FindResource("permissionvip_filecount_exceeds_limit");
                    ShowPermissionWarnAlter(window, msg);
                    // Returning here keeps logged-in users from also seeing the guest alert below.
                    return result;
                }
                ShowPermissionAlter(window,(string)window.FindResource("permission_filecount_exceeds_limit"));
            }
            return result;
        }

        /// <summary>
        /// Allows saving while the local file limit is greater than the current count, and -1 means
        /// unlimited. Example: with the default limit 20, a count of 19 passes and 20 is refused.
        /// </summary>
        static bool CanSaveFile(int locaCount)
        {
            PermissionConfigModel configModel = GetPermissionConfig();

            if (configModel.LocalFileStoreNum==-1)
            {
                return true;
            }

            return configModel.LocalFileStoreNum>locaCount;
        }

        /// <summary>
        /// 图片保存权限检查
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public static bool CheckExportImagePermission(Window window)
        {
            bool result = CanExportImage();
            if (!result)
            {
                if (UserAccountMemoryHelper.IsLogin())
                {
                    string msg = (string)window.FindResource("permissionvip_export_limit");
                    ShowPermissionWarnAlter(window, msg);
                    return result;
                }
                ShowPermissionAlter(window, (string)window.FindResource("permission_export_limit"));
            }
            return result;
        }

        static bool CanExportImage()
        {
            // Only the exact value 1 allows export; any other value denies it.
            return GetPermissionConfig().AllowImagesExported == 1;
        }

        /// <summary>
        /// Uses ExportImageSetting, a flag separate from AllowImagesExported. A watermark is drawn
        /// only when it is 0, so an export can be allowed and still be watermarked.
        /// </summary>
        public static bool NeedDrawWaterMark()
        {
            return GetPermissionConfig().ExportImageSetting == 0;
        }

        /// <summary>
        /// 超化合权限检查
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public static bool CheckEditSupPermission(Window window)
        {
            bool result = CanEditSup();
            if (!result)
            {
                if (UserAccountMemoryHelper.IsLogin())
                {
                    string msg = (string)window.FindResource("permissionvip_sup_exceeds_limit");
                    ShowPermissionWarnAlter(window, msg);
                    return result;
                }
                ShowPermissionAlter(window, (string)window.FindResource("permission_sup_exceeds_limit"));
            }
            return result;
        }

        static bool CanEditSup()
        {
            // The sup editing check is gated by the CustomGroups flag, which must be exactly 1.
            return GetPermissionConfig().CustomGroups == 1;
        }

        /// <summary>
        /// 编辑模板权限检查
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public static bool CheckEditTemplatePermission(Window window)
        {
            bool result = CanEditTemplate();
            if (!result)
            {
                if (UserAccountMemoryHelper.IsLogin())
                {
                    string msg = (string)window.FindResource("permissionvip_template_exceeds_limit");
                    ShowPermissionWarnAlter(window, msg);
                    return result;
                }
                ShowPermissionAlter(window, (string)window.FindResource("permission_template_exceeds_limit"));
            }
            return result;
        }

        static bool CanEditTemplate()
        {
            // Custom template editing requires CustomizeTemplate to be exactly 1.
            return GetPermissionConfig().CustomizeTemplate == 1;
        }

        /// <summary>
        /// 访问百科检查
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public static bool CheckBaikePermission(Window window)
        {
            bool result = CanOpenBaike();
            if (!result)
            {
                if (UserAccountMemoryHelper.IsLogin())
                {
                    string msg = (string)window.FindResource("permissionvip_baike_exceeds_limit");
                    ShowPermissionWarnAlter(window, msg);
                    return result;
                }
                ShowPermissionAlter(window, (string)window.FindResource("permission_baike_exceeds_limit"));
            }
            return result;
        }

        static bool CanOpenBaike()
        {
            // Encyclopedia access requires EncyclopediaAvailable to be exactly 1.
            return GetPermissionConfig().EncyclopediaAvailable == 1;
        }

        /// <summary>
        /// 打印权限检查
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public static bool CheckPrintPermission(Window window)
        {
            bool result = CanPrint();
            if (!result)
            {
                if (UserAccountMemoryHelper.IsLogin())
                {
                    string msg = (string)window.FindResource("permissionvip_print_exceeds_limit");
                    ShowPermissionWarnAlter(window, msg);
                    return result;
                }
                ShowPermissionAlter(window, (string)window.FindResource("permission_print_exceeds_limit"));
            }
            return result;
        }

        static bool CanPrint()
        {
            // Printing requires PrintSetting to be exactly 1.
            return GetPermissionConfig().PrintSetting == 1;
        }

        /// <summary>
        /// The expand and contract checks share CanExpandSup and the GroupUnfolds flag; they differ
        /// only in the message resources shown on denial.
        /// </summary>
        public static bool CheckExpandSupPermission(Window window)
        {
            bool result = CanExpandSup();
            if (!result)
            {
                if (UserAccountMemoryHelper.IsLogin())
                {
                    string msg = (string)window.FindResource("permissionvip_sup_expand_limit");
                    ShowPermissionWarnAlter(window, msg);
                    return result;
                }
                ShowPermissionAlter(window, (string)window.FindResource("permission_sup_expand_limit"));
            }
            return result;
        }

        public static bool CheckContractSupPermission(Window window)
        {
            bool result = CanExpandSup();
            if (!result)
            {
                if (UserAccountMemoryHelper.IsLogin())
                {
                    string msg = (string)window.FindResource("permissionvip_sup_close_limit");
                    ShowPermissionWarnAlter(window, msg);
                    return result;
                }
                ShowPermissionAlter(window, (string)window.FindResource("permission_sup_close_limit"));
            }
            return result;
        }

        static bool CanExpandSup()
        {
            // GetPermissionConfig runs on every check, so a newly saved or cleared configuration
            // takes effect on the next call.
            return GetPermissionConfig().GroupUnfolds == 1;
        }

        /// <summary>
        /// The show and close checks both depend on the DimensionalSetting flag through
        /// CanShowChirlity and differ only in their messages.
        /// </summary>
        public static bool CheckShowChirlityPermission(Window window)
        {
            bool result = CanShowChirlity();
            if (!result)
            {
                if (UserAccountMemoryHelper.IsLogin())
                {
                    string msg = (string)window.FindResource("permissionvip_chirlity_show_limit");
                    ShowPermissionWarnAlter(window, msg);
                    return result;
                }
                ShowPermissionAlter(window, (string)window.FindResource("permission_chirlity_show_limit"));
            }
            return result;
        }

        public static bool CheckCloseChirlityPermission(Window window)
        {
            bool result = CanShowChirlity();
            if (!result)
            {
                if (UserAccountMemoryHelper.IsLogin())
                {
                    string msg = (string)window.FindResource("permissionvip_chirlity_close_limit");
                    ShowPermissionWarnAlter(window, msg);
                    return result;
                }
                ShowPermissionAlter(window, (string)window.FindResource("permission_chirlity_close_limit"));
            }
            return result;
        }


        static bool CanShowChirlity()
        {
            return GetPermissionConfig().DimensionalSetting == 1;
        }

        #endregion

    }
}
