/*
 * A name/value store in the OtherConfig table of DBConfig.LocalWorkFolderDB. Both methods bind the
 * name and data as parameters, so they are never spliced into the SQL text.
 */
using RalteTec.Common;
using RalteTec.Config;
using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace RalteTec.WpfForm.Logic
{
    class OtherConfigManagement
    {
        ///获取配置信息
        public static String GetOtherConfig(String configName)
        {
            // The ?. operator turns a null scalar into a null result instead of throwing.
            return KDSqliteHelper.ExecuteScalar(KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB),
                "select ConfigData from OtherConfig where ConfigName=@configName" ,
                new SQLiteParameter[]{
                    KDSqliteHelper.CreateInParameter("@configName",DbType.String,configName)
                    })?.ToString();
        }

        ///设置配置信息
        public static void SetOtherConfig(String configName, String configData)
        {
            // REPLACE overwrites an existing entry only if the table has a unique constraint
            // covering ConfigName; without one it simply adds a row. Parameters are bound by name,
            // so their order in the array does not matter.
            KDSqliteHelper.ExcuteNonQuery(KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB),
                "replace into OtherConfig(ConfigName, ConfigData) values (@configName, @configData)" ,
                new SQLiteParameter[]{
             KDSqliteHelper.CreateInParameter("@configData",DbType.String,configData),
             KDSqliteHelper.CreateInParameter("@configName",DbType.String,configName),
                    });
        }

    }
}
