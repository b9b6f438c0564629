/*
 * Builds connection strings that differ only in the Data Source path, each read from a PathConfig
 * property at the moment the string is requested. Five of the fixed strings point into the user's
 * application-data folder, ApplicationFolderWorkFolderDB points into the program's DB folder, and
 * GetDBConnectionString wraps any path the caller passes.
 */
using System.Windows.Forms;

namespace RalteTec.Config
{
    public static class DBConfig
    {
        /// <summary>
        /// 本地工作区
        /// </summary>
        public static string LocalWorkFolderDB => "Data Source=" + PathConfig.AppDataLocalWorkFolder + ";Pooling=true;FailIfMissing=false";

        //真实路径
        public static string AtomDB => "Data Source=" + PathConfig.AppDataAtomDBPath45 + ";Pooling=true;FailIfMissing=false";
        /// <summary>
        /// AtomDB and SupDB need PathConfig.SetDbFileName to have run first, because their paths
        /// are built from the file names it stores.
        /// </summary>
        public static string SupDB => "Data Source=" + PathConfig.AppDataRalteTecSUPDBPath + ";Pooling=true;FailIfMissing=false";

        public static string ApplicationFolderWorkFolderDB => "Data Source=" + PathConfig.LocalWorkFolder + ";Pooling=true;FailIfMissing=false";

        public static string TemplateDB => "Data Source=" + PathConfig.AppDataTemplateDBPathV1 + ";Pooling=true;FailIfMissing=false";

        public static string SystemConfigDB => "Data Source=" + PathConfig.AppSystemConfigDBPath + ";Pooling=true;FailIfMissing=false";

        //文件位置
        public static string GetDBConnectionString(string dbName)
        {
            return "Data Source=" + dbName + ";Pooling=true;FailIfMissing=false";
        }
    }
}
