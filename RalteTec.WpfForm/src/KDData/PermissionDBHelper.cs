/*
 * Stores permission settings and one permission-hint record in two SQLite tables of the system
 * configuration database, reached through one lazily created shared instance. Building that
 * instance runs both create-if-not-exists statements, so later calls can assume the tables exist.
 * Permission rows are found by their type column: AddOrUpdata first checks whether a row of that
 * type exists, then updates it or inserts a new one. The hint table is only ever addressed at id
 * 0, whose hints column holds a JSON-serialized PermissionHintMsgModel and whose url column holds
 * plain text.
 */
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.Model;
using RalteTec.WpfForm.Model;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;
using static RalteTec.WpfForm.KDData.KDTemplateTable;

namespace RalteTec.WpfForm.KDData
{
    public class PermissionDBHelper
    {
        /// <summary>
        /// Update and AddConfig spell this table name literally in their SQL rather than using the
        /// constant, so a rename has to change them as well.
        /// </summary>
        private const string TableName = "PermissionDBModel";
        /// <summary>
        /// UpdateHints and AddHintConfig also write this name literally in their SQL.
        /// </summary>
        private const string HintTableName = "PermissionHintDBModel";

        /// <summary>
        /// Set on the first GetInstance call and kept from then on; nothing in this class resets
        /// it.
        /// </summary>
        private static PermissionDBHelper instance;

        /// <summary>
        /// Private, so GetInstance is the only way to get an instance, and creating it also makes
        /// sure both tables exist.
        /// </summary>
        private PermissionDBHelper()
        {
            createTable();
            createHintTable();
        }
        /// <summary>
        /// The first call builds the instance and creates the tables; every later call returns that
        /// same object.
        /// </summary>
        public static PermissionDBHelper GetInstance()
        {
            if (instance == null)
            {
                instance = new PermissionDBHelper();
            }
            return instance;
        }

        /// <summary>
        /// create table
        /// </summary>
        private void createTable()
        {
           
                // The table has no key or unique constraint on type; AddOrUpdata keeps a type to
                // one row by checking for it before inserting.
                String sqlStr = String.Format(@"create table if not exists {0}(key BIGINT,value text,type int)", TableName);
                KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), sqlStr);
           
        }
        /// <summary>
        /// Every statement in this class goes to DBConfig.SystemConfigDB through this method.
        /// </summary>
        private System.Data.SQLite.SQLiteConnection GetLiteConnection()
        {

            return KDSqliteHelper.GetConnection(DBConfig.SystemConfigDB);
        }
        /// <summary>
        /// 获取配置参数
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public PermissionDBModel GetConfigByType(int type)
        {
            try
            {
                // The type is quoted as a text literal here, but SQLite gives it the integer
                // affinity of the int column when comparing, so type 5 still matches a stored 5.
                var dt = KDSqliteHelper.ExecuteDataTable(GetLiteConnection(), String.Format(" select * from {0} where type = '{1}'", TableName, type));
                // Only the first matching row is used; with no match it falls through to return
                // null.
                if (dt.Rows.Count > 0)
                {
                    var row = dt.Rows[0];
                    // key is read as UInt64 and type as Int16, so a negative key or a type outside
                    // the Int16 range throws OverflowException, which the DbException handler
                    // below does not catch.
                    return new PermissionDBModel()
                    {
                        key = Convert.ToUInt64(row["key"]),
                        value = Convert.ToString(row["value"]),
                        type = Convert.ToInt16(row["type"])
                    };
                }
            }
            catch (System.Data.Common.DbException e)
            {
                Console.WriteLine("PermissionDBHelper GetConfigByType:\n" + e.ToString() + " " + e.StackTrace);
            }

            // Null stands for both "no row of this type" and "database error".
            return null;
          
        }
        /// <summary>
        /// 添加或更新配置
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool AddOrUpdata(PermissionDBModel model)
        {
            try
            {

                // HasAddConfigByType has no handler of its own; here any exception it throws is
                // caught and turned into false.
                if (HasAddConfigByType(model.type))
                {
                    // Update and AddConfig catch their own errors and report them as false.
                    return Update(model);
                }
                else
                {
                    return AddConfig(model);
                }
            }
            catch(Exception e)
            {
                Console.WriteLine("PermissionDBHelper AddOrUpdata:\n" + e.ToString() + " " + e.StackTrace);
            }

            return false;

            
        }
        /// <summary>
        /// 删除配置
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool Delete(int type)
        {

            try
            {
                // Unlike GetConfigByType, the type is written unquoted as an integer.
                String sqlStr = String.Format("DELETE FROM {0} WHERE type = {1}", TableName, type);
                KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), sqlStr);
                // True even when no row matched, so deleting a missing type counts as success.
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("KDTemplateTable DeleteSectionModel:\n" + e.ToString() + " " + e.StackTrace);
            }
            return false;
        }


        /// <summary>
        /// 是否有添加对应配置
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool HasAddConfigByType(int type)
        {
            // Whole rows are selected only to test whether any exist; exceptions go to the caller.
            String sqlStr = String.Format("select * from {0} WHERE type = {1}", TableName, type);
            var dt = KDSqliteHelper.ExecuteDataTable(GetLiteConnection(), sqlStr);
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        #region private private private
        private bool Update(PermissionDBModel model)
        {
            try
            {
                StringBuilder sql = new StringBuilder();
                sql.Append("UPDATE PermissionDBModel SET ")
                .Append(String.Format("key = {0}", model.key)).Append(",")
                .Append("value = @value")
                .Append(String.Format(" WHERE type = {0}", model.type));

                String sqlStr = sql.ToString();
                KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), sqlStr,
                    new System.Data.SQLite.SQLiteParameter[]{
                        KDSqliteHelper.CreateInParameter("@value", System.Data.DbType.String, model.value ?? "")
                    });
                return true;

            }
            catch (Exception e)
            {
                Console.WriteLine("PermissionDBHelper Update:\n" + e.ToString() + " " + e.StackTrace);
            }

            return false;

        }
        private bool AddConfig(PermissionDBModel model)
        {

            try
            {
                StringBuilder sql = new StringBuilder();
                sql.Append("INSERT INTO PermissionDBModel (key,value,type) VALUES (")
                .Append(String.Format("{0}", model.key)).Append(",")
                .Append("@value").Append(",")
                .Append(String.Format("{0}", model.type))
                .Append(")");


                String sqlStr = sql.ToString();
                KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), sqlStr,
                    new System.Data.SQLite.SQLiteParameter[]{
                        KDSqliteHelper.CreateInParameter("@value", System.Data.DbType.String, model.value ?? "")
                    });

                return true;


            }
            catch (Exception e)
            {
                Console.WriteLine("PermissionDBHelper AddPermissionConfig:\n" + e.ToString() + " " + e.StackTrace);
            }


            return false;
        }

        #endregion


        /// <summary>
        /// 没有权限提示文本框
        /// </summary>
        private void createHintTable()
        {
            // id is the primary key, and the methods below only use id 0, so at most one hint
            // record exists.
            String sqlStr = String.Format(@"create table if not exists {0}(id int PRIMARY KEY NOT NULL,hints text,url text)", HintTableName);
            KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), sqlStr);
        }

        /// <summary>
        /// A null hintMsgModel is stored as an empty hints string. HasAddHint has no handler, so
        /// its exceptions come out of this method, while the update and insert paths return false
        /// on failure.
        /// </summary>
        public bool AddOrUpdataHints(PermissionHintMsgModel hintMsgModel, String url)
        {
            String hint = "";
            if (hintMsgModel != null)
            {
                hint = JsonConvert.SerializeObject(hintMsgModel);
            }

            if (HasAddHint())
            {
                return UpdateHints(hint, url);
            }
            else
            {
                return AddHintConfig(hint, url);
            }
        }
        /// <summary>
        /// 是否有添加配置
        /// </summary>
        /// <returns></returns>
        private bool HasAddHint()
        {
            // Checks only for the fixed row id 0.
            String sqlStr = String.Format("select * from {0} WHERE id = 0", HintTableName);
            var dt = KDSqliteHelper.ExecuteDataTable(GetLiteConnection(), sqlStr);
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Overwrites hints and url of row 0, storing null arguments as empty strings.
        /// </summary>
        private bool UpdateHints(string hints, string url)
        {
            try
            {
                StringBuilder sql = new StringBuilder();
                sql.Append("UPDATE PermissionHintDBModel SET ")
                .Append("hints = @hints").Append(",")
                .Append("url = @url")
                .Append(String.Format(" WHERE id = 0"));
                String sqlStr = sql.ToString();
                KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), sqlStr,
                    new System.Data.SQLite.SQLiteParameter[]{
                        KDSqliteHelper.CreateInParameter("@hints", System.Data.DbType.String, hints ?? ""),
                        KDSqliteHelper.CreateInParameter("@url", System.Data.DbType.String, url ?? "")
                    });
                return true;

            }
            catch (Exception e)
            {
                Console.WriteLine("PermissionDBHelper UpdateHints:\n" + e.ToString() + " " + e.StackTrace);
            }

            return false;

        }

        /// <summary>
        /// Inserts row 0; a second insert would break the primary key, which is why
        /// AddOrUpdataHints checks for the row first.
        /// </summary>
        private bool AddHintConfig(string hints, string url)
        {

            try
            {
                StringBuilder sql = new StringBuilder();
                sql.Append("INSERT INTO PermissionHintDBModel (id,hints,url) VALUES (")
                .Append(String.Format("{0}", 0)).Append(",")
                .Append("@hints").Append(",")
                .Append("@url")
                .Append(")");

                String sqlStr = sql.ToString();
                KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), sqlStr,
                    new System.Data.SQLite.SQLiteParameter[]{
                        KDSqliteHelper.CreateInParameter("@hints", System.Data.DbType.String, hints ?? ""),
                        KDSqliteHelper.CreateInParameter("@url", System.Data.DbType.String, url ?? "")
                    });
                return true;


            }
            catch (Exception e)
            {
                Console.WriteLine("PermissionDBHelper AddHintConfig:\n" + e.ToString() + " " + e.StackTrace);
            }


            return false;
        }
        /// <summary>
        /// 获取权限提示
        /// </summary>
        /// <returns></returns>
        public PermissionHintMsgModel GetPermissionHintMsg()
        {
           
            try
            {
               
                // Deserializes the hints column of row 0; JSON errors are not DbException, so they
                // propagate to the caller.
                var dt = KDSqliteHelper.ExecuteDataTable(GetLiteConnection(), " select * from "+ HintTableName + " where id = 0");
                if (dt.Rows.Count > 0)
                {
                    return JsonConvert.DeserializeObject<PermissionHintMsgModel>(Convert.ToString(dt.Rows[0]["hints"]));
                }
            }
            catch (System.Data.Common.DbException e)
            {
                Console.WriteLine("PermissionDBHelper GetPermissionHintMsg:\n" + e.ToString() + " " + e.StackTrace);
            }

            return null;
        }
        /// <summary>
        /// 获取权限提示
        /// </summary>
        /// <returns></returns>
        public string GetPermissionHintUrl()
        {

            try
            {
                // Returns the url of row 0, or null when there is no row or the database fails; a
                // url saved as null reads back as an empty string.
                var dt = KDSqliteHelper.ExecuteDataTable(GetLiteConnection(), " select * from " + HintTableName + " where id = 0");
                if (dt.Rows.Count > 0)
                {
                    return Convert.ToString(dt.Rows[0]["url"]);
                }
            }
            catch (System.Data.Common.DbException e)
            {
                Console.WriteLine("PermissionDBHelper GetPermissionHintMsg:\n" + e.ToString() + " " + e.StackTrace);
            }

            return null;
        }
    }
}
