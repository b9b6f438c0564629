/*
 * Reads and writes chemical group records in the GSGroupModel table of the SUP SQLite database,
 * and turns result rows into KDSUPGroupModel objects. The abstract KDCSUPGroupTable offers name
 * lookups through a static Instance, which must be assigned before it is read. KDCSUPGroupTableDB
 * implements those lookups and adds search, listing, favorites, name checks, add, update, rename
 * and delete. Lookups by name or Rowid skip rows whose isDelete is nonzero, but the search,
 * FindAll and the name check include those rows. The search and Find methods use the connection
 * stored at construction, while every other method fetches one through GetLiteConnection on each
 * call.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;
using System.Data.Common;
using RalteTec.Config;
using RalteTec.Common;
using System.Linq;

namespace RalteTec.WpfForm.KDData
{
    /// <summary>
    /// One group row, filled from query results by KDSqliteHelper.DataTableToList and written back
    /// by the add and update methods.
    /// </summary>
    public class KDSUPGroupModel
    {
        /// <summary>
        /// ROWID
        /// </summary>
        public int Rowid { get; set; }

        /// <summary>
        /// This property is not in the INSERT or UPDATE column lists below, so this class never
        /// stores it.
        /// </summary>
        public bool IsCustomize { get; set; }
        /// <summary>
        /// 简化结构式
        /// </summary>
        public string Smiles { get; set; }

        /// <summary>
        /// 基团描述
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 是否收藏
        /// </summary>
        public int IsCollection { get; set; }

        /// <summary>
        /// 是否只读
        /// </summary>
        public int CanEdit { get; set; }

        /// <summary>
        /// 基团key
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 列表中的基团名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 分子结构式图片
        /// </summary>
        public string ImageData { get; set; }

        /// <summary>
        /// kdx编码数据
        /// </summary>
        public string kdxFileBytes { get; set; }

        /// <summary>
        /// 基团的base64编码
        /// </summary>
        public string Base64String { get; set; }

        /// <summary>
        /// Stored as an integer; FindByName(name, isRHave) compares it with 1 for true and 0 for
        /// false.
        /// </summary>
        public int IsRHave { get; set; }
        /// <summary>
        /// Lookups by name or Rowid return only rows where this is 0; DeleteGCSUPGroup removes the
        /// row instead of setting this flag.
        /// </summary>
        public int IsDelete { get; set; }
    }

    /// <summary>
    /// Shared entry point for group lookups; callers reach an implementation only through Instance.
    /// </summary>
    public abstract class KDCSUPGroupTable
    {
        private static KDCSUPGroupTable instance;

        public static KDCSUPGroupTable Instance
        {
            get
            {
                // Throws until an implementation is assigned, and throws again if null is assigned
                // later.
                CheckInstance();
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        private static void CheckInstance()
        {
            if (instance == null)
            {
                throw new Exception("基团数据源未初始化");
            }
        }

        public abstract KDSUPGroupModel FindByName(string name);
        /// <summary>
        /// Same lookup as the one-argument overload, but when several rows share the name it
        /// prefers the one whose R flag matches isRHave.
        /// </summary>
        public abstract KDSUPGroupModel FindByName(string name, bool isRHave);

    }

    internal class KDCSUPGroupTableDB : KDCSUPGroupTable
    {
        private const string GroupModelTableName = "GSGroupModel";

        /// <summary>
        /// Set once in the constructor and used by the search and Find methods; the write methods
        /// do not use it.
        /// </summary>
        private readonly SQLiteConnection db;

        /// <summary>
        /// 初始化RalteTecSUP数据库
        /// </summary>
        public KDCSUPGroupTableDB()
        {
            db = GetLiteConnection();
        }

        private SQLiteConnection GetLiteConnection()
        {
            return KDSqliteHelper.GetConnection(DBConfig.SupDB);
        }

        /// <summary>
        /// 搜索name,smiles
        /// </summary>
        public List<KDSUPGroupModel> SearchGCSUPGroup(string key)
        {
            List<KDSUPGroupModel> modelList = new List<KDSUPGroupModel>();
            try
            {
                // The key is wrapped in % on both sides. For example, "OH" matches "COOH" in
                // either column, and a null key becomes "%%", which matches every non-null name or
                // smiles. Deleted rows are not filtered out.
                string cmdText = " select * from " + GroupModelTableName + " where name like @key or smiles like @key ";
                System.Data.DataTable dt = KDSqliteHelper.ExecuteDataTable(db, cmdText, new SQLiteParameter("@key", "%" + key + "%"));
                List<KDSUPGroupModel> list = KDSqliteHelper.DataTableToList<KDSUPGroupModel>(dt);
                if (list != null)
                {
                    modelList.AddRange(list);
                }

            }
            catch (DbException e)
            {
                // Only DbException is caught; the caller then gets whatever rows were added, which
                // is an empty list here, and other exception types propagate.
                Console.WriteLine("GCSUPGroupDB SearchGCSUPGroup:\n" + e.ToString() + " " + e.StackTrace);
            }
            return modelList;
        }

        /// <summary>
        /// 指定Rowid登出查询基团,
        /// </summary>
        /// <param name="id">指定Rowid的ID</param>
        public KDSUPGroupModel FindByRowid(int id)
        {
            try
            {
                // Gives the first non-deleted row with that Rowid, or null when nothing matches.
                string cmdText = $" select * from {GroupModelTableName} where Rowid = '{id}' and isDelete = 0 ";
                System.Data.DataTable dt = KDSqliteHelper.ExecuteDataTable(db, cmdText);
                List<KDSUPGroupModel> list = KDSqliteHelper.DataTableToList<KDSUPGroupModel>(dt);
                return list.FirstOrDefault();
            }
            catch (DbException e)
            {
                Console.WriteLine("GCSUPGroupDB KDSUPGroupModel:\n" + e.ToString() + " " + e.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// 根据Name登出获取基团
        /// </summary>
        /// <param name="name">基团名字</param>
        public override KDSUPGroupModel FindByName(string name)
        {
            try
            {
                // Exact match on name, with null treated as an empty string. If several
                // non-deleted rows share a name, the first row SQLite returns wins.
                string cmdText = " select * from " + GroupModelTableName + " where name = @name and isDelete = 0 ";
                System.Data.DataTable dt = KDSqliteHelper.ExecuteDataTable(db, cmdText, new SQLiteParameter("@name", name ?? string.Empty));
                List<KDSUPGroupModel> list = KDSqliteHelper.DataTableToList<KDSUPGroupModel>(dt);
                return list.FirstOrDefault();
            }
            catch (DbException e)
            {
                Console.WriteLine("GCSUPGroupDB FindByName:\n" + e.ToString() + " " + e.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// 根据Name和IsRHave获取基团, 基团 > 原子 > 卤族 > 自由基
        /// </summary>
        /// <param name="name">基团名字</param>
        /// <param name="isRHave">是否带有R</param>
        public override KDSUPGroupModel FindByName(string name, bool isRHave)
        {
            try
            {
                // Rows whose isRHave equals the request sort first, and the rest follow by
                // ascending isRHave. For example, asking for true with rows flagged 0 and 1
                // returns the 1 row; asking for false returns the 0 row.
                string cmdText = $" SELECT * FROM {GroupModelTableName} WHERE name = @name and isDelete = 0 ORDER BY CASE WHEN isRHave = @isRHave THEN 0 ELSE 1 END, isRHave ASC ";
                System.Data.DataTable dt = KDSqliteHelper.ExecuteDataTable(db, cmdText, new SQLiteParameter("@name", name ?? string.Empty), new SQLiteParameter("@isRHave", isRHave ? 1 : 0));
                List<KDSUPGroupModel> list = KDSqliteHelper.DataTableToList<KDSUPGroupModel>(dt);
                return list.FirstOrDefault();
            }
            catch (DbException e)
            {
                Console.WriteLine("GCSUPGroupDB FindByName:\n" + e.ToString() + " " + e.StackTrace);
            }
            return null;
        }

        //查询全部基团
        public List<KDSUPGroupModel> FindAll()
        {
            List<KDSUPGroupModel> modelList = new List<KDSUPGroupModel>();
            try
            {
                List<KDSUPGroupModel> tempList = new List<KDSUPGroupModel>();
                // Every row, including deleted ones, with favorited rows (higher IsCollection)
                // ahead of the others.
                string cmdText = "select * from " + GroupModelTableName + " ORDER BY IsCollection DESC";
                System.Data.DataTable dt = KDSqliteHelper.ExecuteDataTable(db, cmdText);
                List<KDSUPGroupModel> list = KDSqliteHelper.DataTableToList<KDSUPGroupModel>(dt);
                if (list != null)
                {
                    modelList.AddRange(list);
                }
            }
            catch (DbException e)
            {
                Console.WriteLine("GCSUPGroupDB FindAll:\n" + e.ToString() + " " + e.StackTrace);
            }
            return modelList;
        }

        /// <summary>
        /// 设置基团收藏
        /// </summary>
        public bool SetCollect(int Rowid, bool isCollect)
        {
            try
            {
                // Both values are integers formatted into the text, and the flag is written as 1
                // or 0.
                string cmdText = string.Format("update {0} set IsCollection = {1} where [Rowid] = {2}",
                                                                                                                            GroupModelTableName,
                                                                                                                             isCollect ? 1 : 0,
                                                                                                                            Rowid);
                int updateCount = KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), cmdText);
                // Success means exactly one row changed. An unknown Rowid changes 0 rows and gives
                // false, and any exception also gives false without being logged.
                if (updateCount == 1)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
            }
            return false;
        }

        /// <summary>
        /// 检测基团名称，当修改名称时使用需提供Rowid
        /// </summary>
        /// <param name="name">基团名称</param>
        /// <param name="Rowid">当前基团的ROWID,</param>
        public bool CheckSupName(string name, int Rowid)
        {
            try
            {
                // Rows with the given Rowid are excluded, so a group keeps its own name without a
                // clash. For example, renaming row 7 to its current name finds no other row and
                // returns true. Deleted rows still count as clashes.
                string cmdText = string.Format("select * from {0} WHERE name = @name AND Rowid !={1}", GroupModelTableName, Rowid);
                System.Data.DataTable dt = KDSqliteHelper.ExecuteDataTable(GetLiteConnection(), cmdText, new SQLiteParameter("@name", name ?? string.Empty));
                // True means the name is free; a query error falls through to false and reads as
                // taken.
                if (dt.Rows.Count <= 0)
                {
                    //No Exsits
                    return true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("KDCSUPGroupTableDB CheckSupName:\n" + e.ToString() + " " + e.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// 添加一个基团
        /// </summary>
        public bool AddGCSUPGroup(KDSUPGroupModel model)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Integer fields are written into the SQL text directly, and text fields go in as
                // parameters with null stored as an empty string.
                strSql.Append("INSERT INTO " + GroupModelTableName + " (Smiles,Content,IsCollection,CanEdit,Key,Name,kdxFileBytes,Base64String,IsRHave,IsDelete) VALUES (");
                strSql.Append("@Smiles");
                strSql.Append(",");
                strSql.Append("@Content");
                strSql.Append(",");
                strSql.Append(model.IsCollection);
                strSql.Append(",");
                strSql.Append(model.CanEdit);
                strSql.Append(",");
                strSql.Append("@Key");
                strSql.Append(",");
                strSql.Append("@Name");
                strSql.Append(",");
                strSql.Append("@kdxFileBytes");
                strSql.Append(",");
                strSql.Append("@Base64String");
                strSql.Append(",");
                strSql.Append(model.IsRHave);
                strSql.Append(",");
                strSql.Append(model.IsDelete);
                strSql.Append(")");
                string cmdText = strSql.ToString();
                // The affected-row count is not checked; any insert that does not throw leads to
                // true.
                int deleteCount = KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), cmdText,
                    new SQLiteParameter("@Smiles", model.Smiles ?? string.Empty),
                    new SQLiteParameter("@Content", model.Content ?? string.Empty),
                    new SQLiteParameter("@Key", model.Key ?? string.Empty),
                    new SQLiteParameter("@Name", model.Name ?? string.Empty),
                    new SQLiteParameter("@kdxFileBytes", model.kdxFileBytes ?? string.Empty),
                    new SQLiteParameter("@Base64String", model.Base64String ?? string.Empty));

                //获取新基团的ID
                int newId = getNewId();
                // Rowid is overwritten with whatever getNewId reads, which is -1 when its query
                // returns no rows.
                model.Rowid = newId;
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("KDCSUPGroupTableDB AddGCSUPGroup:\n" + e.ToString() + " " + e.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// SQLite's last_insert_rowid() reports the most recent insert on the connection it runs
        /// on, so this matches AddGCSUPGroup only when GetLiteConnection yields that same
        /// connection. The FROM clause gives one identical row per table row, and the first is
        /// read; with an empty table the result is -1.
        /// </summary>
        private int getNewId()
        {
            string cmdText = "select last_insert_rowid() from GSGroupModel";
            DataTable dt = KDSqliteHelper.ExecuteDataTable(GetLiteConnection(), cmdText);
            int newId = -1;
            if (dt.Rows.Count > 0)
            {
                newId = dt.Rows[0].ItemArray[0].ToInt();
            }
            return newId;
        }

        /// <summary>
        /// 修改一个基团
        /// </summary>
        /// <param name="model">基团Model</param>
        public bool UpdateGCSUPGroup(KDSUPGroupModel model)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Rewrites the content fields and name of the row with model.Rowid; IsCollection,
                // CanEdit, Key and IsDelete keep their stored values.
                strSql
                     .Append("UPDATE " + GroupModelTableName)
                     .Append(" SET ")
                     .Append("Smiles = @Smiles")
                     .Append(",")
                     .Append("Content = @Content")
                     .Append(",")
                     .Append("kdxFileBytes = @kdxFileBytes")
                     .Append(",")
                     .Append("Base64String = @Base64String")
                     .Append(",")
                     .Append($"IsRHave = {model.IsRHave}")
                     .Append(",")
                     .Append("Name = @Name")
                     .Append(string.Format(" WHERE Rowid = {0}", model.Rowid));
                string cmdText = strSql.ToString();
                KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), cmdText,
                    new SQLiteParameter("@Smiles", model.Smiles ?? string.Empty),
                    new SQLiteParameter("@Content", model.Content ?? string.Empty),
                    new SQLiteParameter("@kdxFileBytes", model.kdxFileBytes ?? string.Empty),
                    new SQLiteParameter("@Base64String", model.Base64String ?? string.Empty),
                    new SQLiteParameter("@Name", model.Name ?? string.Empty));
                // Returns true whenever no exception occurred, even if no row has that Rowid.
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("KDCSUPGroupTableDB UpdateGCSUPGroup:\n" + e.ToString() + " " + e.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// 修改基团名称
        /// </summary>
        public bool UpdateGCSUPGroupName(int Rowid, string name)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Only the name changes, and uniqueness is not checked here; CheckSupName performs
                // that check.
                strSql
                     .Append("UPDATE " + GroupModelTableName)
                     .Append(" SET ")
                     .Append("Name = @Name")
                     .Append(string.Format(" WHERE Rowid = {0}", Rowid));
                string cmdText = strSql.ToString();
                KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), cmdText, new SQLiteParameter("@Name", name ?? string.Empty));
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("KDCSUPGroupTableDB UpdateGCSUPGroup:\n" + e.ToString() + " " + e.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// 根据Rowid删除基团
        /// </summary>
        public bool DeleteGCSUPGroup(int Rowid)
        {
            try
            {
                string cmdText = "";
                // Removes the row itself rather than flagging it through IsDelete.
                cmdText = string.Format("DELETE FROM {0} WHERE Rowid = {1}", GroupModelTableName, Rowid);
                KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), cmdText);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("KDCSUPGroupTableDB DeleteGCSUPGroup:\n" + e.ToString() + " " + e.StackTrace);
            }
            return false;
        }


    }
}
