/*
 * Computes the program's file and folder locations from three roots: the TEMP environment
 * variable, a fixed subfolder of the user's application-data folder, and the folder holding the
 * executable. Most members are properties that rebuild their path on each read, while the OLE
 * fields are computed once when the class is initialized. The two database file names are shared
 * static state set through SetDbFileName, and every path built on them needs that call first.
 * GetTempMediaPath and CleanTempMediaPath are the only members that create or delete folders;
 * GetLocalFileUrl turns a local path into an encoded URL string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Windows.Forms;

namespace RalteTec.Config
{
    public static class PathConfig
    {
        /// <summary>
        /// The first argument feeds SupDBFileName and the second AtomDBFileName. Until this runs,
        /// both are null, and reading any path built from them makes Path.Combine throw
        /// ArgumentNullException.
        /// </summary>
        public static void SetDbFileName(string supDbFileName, string atomDbFileName)
        {
            AtomDBFileName = atomDbFileName;
            SupDBFileName = supDbFileName;
        }

        /// <summary>
        /// 获取用户数据根目录下指定文件的文件路径
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetApplicationDataRootFilePath(string fileName)
        {
            // fileName is joined under ApplicationDataRootPath. If fileName is itself rooted,
            // Path.Combine returns fileName alone and the root folder is ignored.
            return Path.Combine(ApplicationDataRootPath, fileName);
        }

        private static string TempPath
        {
            get
            {
                // Read from the TEMP environment variable on every access. If the variable is
                // unset, the result is null and every Path.Combine built on it throws
                // ArgumentNullException.
                return Environment.GetEnvironmentVariable("TEMP");
            }
        }

        public static string TempDataPath
        {
            get
            {
                // Parent of the media, KDTF, download and the three OleNewDataPath folders, so
                // clearing it affects all of them.
                return Path.Combine(TempPath, "RalteTecTemp");
            }
        }

        public static string TempMediaPath
        {
            get
            {
                return Path.Combine(TempDataPath, "RalteTecMedia");
            }
        }

        public static string KDTFTemp
        {
            get
            {
                return Path.Combine(TempDataPath, "KDTF.json");
            }
        }

        public static string AppDataPath
        {
            get
            {
                // Resolved per user by the OS, so ApplicationDataRootPath and everything under it
                // differ between Windows accounts.
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
        }

        /// <summary>
        /// 应用程序执行根目录
        /// </summary>
        public static string ProgramExecuteRootPath
        {
            get
            {
                // Directory of the running executable. The DB, Html, Images, update and
                // ControlHelper paths all hang off it, so they move with the install folder.
                return Path.GetDirectoryName(Application.ExecutablePath);
            }
        }

        /// <summary>
        /// 3.0版本原最近打开文件路径存储 使用新的路径存储方式
        /// </summary>
        public static string OldOpenRecentDataFilePath
        {
            get
            {
                return Path.Combine(ProgramExecuteRootPath, @"ControlHelper\RalteTecConfig\OpenRecent.xml");
            }
        }

        /// <summary>
        /// Unlike the properties around them, these public fields are evaluated once, in
        /// declaration order, when the class initializes. Later changes to TEMP are not seen, and
        /// callers can reassign the fields. OleDataPath and OleRalteTecPath rely on OlePath being
        /// declared above them. If TEMP is unset at that moment, Path.Combine throws and the whole
        /// class fails to initialize.
        /// </summary>
        public static string OlePath = Path.Combine(TempPath, "ole");
        public static string OleCopyDataFolderPath = Path.Combine(TempPath, "olecopydata");
        public static string OleNewDataPathEmbedd = Path.Combine(TempDataPath, "Embedd");
        public static string OleNewDataPathActived = Path.Combine(TempDataPath, "Actived");
        public static string OleNewDataPathClipboard = Path.Combine(TempDataPath, "Clipboard");
        public static string OleDataPath = Path.Combine(OlePath, "data.json");
        public static string OleCopyDataPath = Path.Combine(OleCopyDataFolderPath, "data.json");
        public static string OleRalteTecPath = Path.Combine(OlePath, "RalteTecPc.dat");

        public static string TempGLocalFileDBPath
        {
            get
            {
                // The three-part Combine yields TEMP\RalteTecPerson\GLocalFileDB.db. The folder is
                // not created here.
                return Path.Combine(TempPath, "RalteTecPerson", "GLocalFileDB.db");
            }
        }

        public static string BrowserGPUCachePath
        {
            get { return Path.Combine(TempPath, "gpucache"); }
        }

        public static string BrowserLocalStoragePath
        {
            get { return Path.Combine(TempPath, "localStorage"); }
        }

        /// <summary>
        /// 升级程序路径
        /// </summary>
        public static string UpdatePath
        {
            get
            {
                return Path.Combine(ProgramExecuteRootPath, "update");
            }
        }

        /// <summary>
        /// 解压临时文件夹
        /// </summary>
        public static string KdxTempPath
        {
            get
            {
                return Path.Combine(TempPath, "KdxTempPath");
            }
        }

        public static string ChemicalPro
        {
            get
            {
                // Backslashes inside the relative part mean these Html paths carry Windows
                // separators.
                return Path.Combine(ProgramExecuteRootPath, @"Html\ChemicalPro.html");
            }
        }

        public static string WorkStationPage
        {
            get
            {
                return Path.Combine(ProgramExecuteRootPath, @"Html\works.html");
            }
        }

        public static string ChemicalChart => Path.Combine(ProgramExecuteRootPath, @"Html\ChemChart.bmp");

        private static string SupDBFileName;
        /// <summary>
        /// These are the install-folder copies of the two databases named through SetDbFileName.
        /// AppDataRalteTecSUPDBPath and AppDataAtomDBPath45 further down reuse the same names under
        /// the application-data root, so all four are unusable until SetDbFileName has run.
        /// </summary>
        public static string RalteTecSUPDBPath => Path.Combine(ProgramExecuteRootPath, "DB", SupDBFileName);
        private static string AtomDBFileName;
        public static string GLocalAtomDBPath => Path.Combine(ProgramExecuteRootPath, "DB", AtomDBFileName);
        /// <summary>
        /// The file name is fixed, so unlike the two paths above this works without SetDbFileName.
        /// AppDataLocalWorkFolder uses the same name under the application-data root.
        /// </summary>
        public static string LocalWorkFolder => Path.Combine(ProgramExecuteRootPath, "DB", "LocalWorkFolder.db3");

        /// <summary>
        /// 用户数据根路径
        /// </summary>
        public static string ApplicationDataRootPath =>
            Path.Combine(AppDataPath, "RalteTec");

        /// <summary>
        /// 近期文件缩略图路径
        /// </summary>
        public static string RecentFileThumbnailPath => Path.Combine(ApplicationDataRootPath, "RecentFileThumbnail");

        /// <summary>
        /// 用户自动登录配置文件路径
        /// </summary>
        public static string LoginConfigFilePath => Path.Combine(ApplicationDataRootPath, "UserAutoLoginConfig.json");

        /// <summary>
        /// 语言配置文件路径
        /// </summary>
        public static string LanguageConfigFilePath => Path.Combine(ApplicationDataRootPath, "Language.json");

        /// <summary>
        /// 其他UI配置文件路径
        /// </summary>
        public static string OtherUIConfigFilePath => Path.Combine(ApplicationDataRootPath, "OtherUIConfig.json");

        /// <summary>
        /// 用户极谱数据库
        /// </summary>
        public static string AppDataRalteTecSUPDBPath => Path.Combine(ApplicationDataRootPath, SupDBFileName);

        /// <summary>
        /// 用户本地原子库数据库
        /// </summary>
        public static string AppDataAtomDBPath45 => Path.Combine(ApplicationDataRootPath, AtomDBFileName);

        /// <summary>
        /// 用户本地工作区数据库
        /// </summary>
        public static string AppDataLocalWorkFolder => Path.Combine(ApplicationDataRootPath, "LocalWorkFolder.db3");

        /// <summary>
        /// 绘图设置文件路径
        /// </summary>
        public static string DrawSettingPath => Path.Combine(ApplicationDataRootPath, "DrawSetting.json");

        /// <summary>
        /// 开发人员预览模式使用的language文件路径
        /// </summary>
        public static string InstallPathLanguageConfigFilePath => Path.Combine(ProgramExecuteRootPath, "Language.json");

        /// <summary>
        /// 文本编辑器地址
        /// /Html/TextEditor/editor.html
        /// </summary>
        public static string TextEditorPath => Path.Combine(ProgramExecuteRootPath, @"Html\TextEditor\editor.html");

        /// <summary>
        /// 没有Wifi 提示地址（中文）
        /// </summary>
        public static string NoWifiHtmlChPath => Path.Combine(ProgramExecuteRootPath, @"Html\nowifi\wifi.html");

        /// <summary>
        /// 没有Wifi 提示地址（英文）
        /// </summary>
        public static string NoWifiHtmlEnPath => Path.Combine(ProgramExecuteRootPath, @"Html\nowifi\wifi_en.html");

        public static string FileManagePath => Path.Combine(ProgramExecuteRootPath, @"Html\FileManage\index.html");

        public static string FileSearchPath => Path.Combine(ProgramExecuteRootPath, @"Html\FileSearch\index.html");

        public static string PicTemp => Path.Combine(ProgramExecuteRootPath, @"Html\pictemp");

        /// <summary>
        /// Temp folder next to the file manager page, inside the install directory rather than
        /// under TEMP.
        /// </summary>
        public static string FileManagePicPath => Path.Combine(ProgramExecuteRootPath, @"Html\FileManage\temp");

        /// <summary>
        /// 下载文件临时目录
        /// </summary>
        public static string TempDataDownPath => Path.Combine(TempDataPath, "Download");

        /// <summary>
        /// 随程序发布的模板数据库
        /// </summary>
        public static string GLocalTemplateDBPath => Path.Combine(ProgramExecuteRootPath, "DB", "KDTemplate_V1.0.0.db");

        /// <summary>
        /// 用户模板数据库
        /// </summary>
        public static string AppDataTemplateDBPathV1 => Path.Combine(ApplicationDataRootPath, "KDTemplate_V1.0.0.db");

        /// <summary>
        /// 系统配置（权限）数据库
        /// </summary>
        public static string AppSystemConfigDBPath => Path.Combine(ApplicationDataRootPath, "SystemConfig.db");

        /// <summary>
        /// 用户账户配置文件（加密）
        /// </summary>
        public static string UserConfigPath => Path.Combine(ApplicationDataRootPath, "UserConfig.dat");

        /// <summary>
        /// 设备UUID文件
        /// </summary>
        public static string ConfigPath => Path.Combine(ApplicationDataRootPath, "Config.dat");

        /// <summary>
        /// 当前选择的单位
        /// </summary>
        public static string UserGroupConfigPath => Path.Combine(ApplicationDataRootPath, "UserGroupConfig.json");

        /// <summary>
        /// 单位管理引导是否已读
        /// </summary>
        public static string CompManagerPopPath => Path.Combine(ApplicationDataRootPath, "CompManagerPop.dat");

        /// <summary>
        /// 收到的消息ID
        /// </summary>
        public static string MessageIDsConfigPath => Path.Combine(ApplicationDataRootPath, "MessageIDs.json");

        /// <summary>
        /// 已读的消息ID
        /// </summary>
        public static string ReadMsgIDsConfigPath => Path.Combine(ApplicationDataRootPath, "ReadMsgIDs.json");

        /// <summary>
        /// 头像缓存目录
        /// </summary>
        public static string ImageCachePath => Path.Combine(ApplicationDataRootPath, "ImageCache");

        /// <summary>
        /// 水印图片
        /// </summary>
        public static string ImgMaskFile => Path.Combine(ProgramExecuteRootPath, @"Images\ImgMask.png");

        /// <summary>
        /// 获取当前程序主要缓存目录
        /// </summary>
        /// <returns></returns>
        public static string GetTempMediaPath()
        {
            // Creates the folder on demand, so callers get an existing path even after
            // CleanTempMediaPath has removed it. CreateDirectory also makes missing parents such
            // as TempDataPath.
            var tempPath = TempMediaPath;
            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }
            return tempPath;
        }

        /// <summary>
        /// 清理缓存
        /// </summary>
        public static void CleanTempMediaPath(string tempPath = null)
        {
            // Null selects the default media folder. Recursive calls pass each subfolder
            // explicitly.
            if (tempPath == null)
            {
                tempPath = TempMediaPath;
            }

            // A missing folder is a no-op, so calling this twice, or before GetTempMediaPath, does
            // nothing.
            if (Directory.Exists(tempPath))
            {
                try
                {
                    // Deletes bottom-up: files first, then each subfolder through recursion, then
                    // the folder itself. The order matters because Directory.Delete without the
                    // recursive flag throws on a non-empty folder.
                    foreach (string file in Directory.GetFiles(tempPath))
                    {
                        File.Delete(file);
                    }
                    foreach (var directory in Directory.GetDirectories(tempPath))
                    {
                        CleanTempMediaPath(directory);
                    }
                    Directory.Delete(tempPath);
                }

                catch (Exception exception)
                {
                    // An error stops cleanup of this folder only. A failure inside a recursive
                    // call is caught there, so the parent carries on. The parent's own
                    // Directory.Delete then throws on the leftover subfolder and is logged as
                    // well, leaving a partly emptied tree.
                    Console.WriteLine("Clean Cache:" + exception.Message);
                }
            }
        }

        /// <summary>
        /// 获取文件的路径
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetLocalFileUrl(string url)
        {
            // Turns backslashes into slashes so Windows paths split like URLs; url must not be
            // null. Example: C:\My Files\a b.png becomes C:/My%20Files/a%20b.png.
            url = url.Replace(@"\", "/");
            var urlSplit = url.Split('/');
            var newUrlList = new List<string>();
            foreach (var tempUrl in urlSplit)
            {
                // A segment containing a colon, such as a drive letter, is kept as is so UrlEncode
                // does not turn ':' into %3a.
                if (tempUrl.Contains(":"))
                {
                    newUrlList.Add(tempUrl);
                }
                else
                {
                    // UrlEncode writes spaces as '+', so they are swapped for %20. A literal '+'
                    // in a name is already encoded as %2b and is not affected.
                    newUrlList.Add(HttpUtility.UrlEncode(tempUrl).Replace("+", "%20"));
                }
            }
            // Rejoins with '/'. Empty segments encode to empty strings, so leading or doubled
            // separators keep their place.
            url = string.Join("/", newUrlList);
            return url;
        }

        /// <summary>
        /// 无预览图片的路径
        /// </summary>
        /// <returns></returns>
        public static string NoThumbnailPicturePath => Path.Combine(ProgramExecuteRootPath, @"Images/NoThumbnail.png");
    }
}
