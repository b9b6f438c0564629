/*
 * A key-value store for miscellaneous settings in the OtherConfig table of the local work-folder
 * SQLite database. Each setting is a ConfigData string keyed by ConfigName, read with a
 * parameterised SELECT and written with REPLACE INTO.
 */
using System.Linq;



using RalteTec.Common;

using RalteTec.Config;

using System.Data.SQLite;

using System.Data;

using System.Security.Cryptography;

namespace RalteTec.WpfForm.Logic
{
    class OtherConfig
    {

        public static string GetOtherConfig(string configName)
        {            
            // The null-conditional turns a null scalar into a null string instead of throwing.
            return  KDSqliteHelper.ExecuteScalar(KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB), "select ConfigData from OtherConfig where ConfigName=@configName",               
                  KDSqliteHelper.CreateInParameter("@configName", DbType.String, configName)                                  
                )?.ToString();            
        }

        public static void SetOtherConfig(string configName,string configData)
        {
            
                 // REPLACE INTO overwrites an earlier row only when ConfigName carries a unique or
                 // primary-key constraint. The parameters bind by name, so the order they are
                 // passed in does not matter.
                 KDSqliteHelper.ExcuteNonQuery(
                KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB),
           "replace into OtherConfig(ConfigName, ConfigData) values (@configName, @configData)",               
               KDSqliteHelper.CreateInParameter("@configData", DbType.String, configData),
               KDSqliteHelper.CreateInParameter("@configName", DbType.String, configName)
                            );
        }

    }
}
