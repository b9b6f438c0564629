using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using RalteTec.DAL;

namespace RalteTec.Common
{
    /// <summary>
    /// 002调用的SQLite帮助类名称，转到RalteTec.DAL.SqliteHelper
    /// </summary>
    public static class KDSqliteHelper
    {
        /// <summary>
        /// Hands back the same cached, already open connection as SqliteHelper, so callers must not
        /// close or dispose it.
        /// </summary>
        public static SQLiteConnection GetConnection(string connectionString) => SqliteHelper.GetConnection(connectionString);

        /// <summary>
        /// Shares SqliteHelper's limit of one open transaction per cached connection.
        /// </summary>
        public static SQLiteTransaction GetTransaction(SQLiteConnection conn) => SqliteHelper.GetTransaction(conn);

        public static DataTable ExecuteDataTable(SQLiteConnection conn, string commandText, params SQLiteParameter[] commandParameters)
            => SqliteHelper.ExecuteDataTable(conn, commandText, commandParameters);

        public static DataTable ExecuteDataTable(SQLiteConnection conn, SQLiteTransaction tran, string commandText, params SQLiteParameter[] commandParameters)
            => SqliteHelper.ExecuteDataTable(conn, tran, commandText, commandParameters);

        public static int ExcuteNonQuery(SQLiteConnection conn, string commandText, params SQLiteParameter[] commandParameters)
            => SqliteHelper.ExcuteNonQuery(conn, commandText, commandParameters);

        /// <summary>
        /// Forwards to the overload without parameters, which passes an empty parameter array.
        /// </summary>
        public static object ExecuteScalar(SQLiteConnection conn, string commandText) => SqliteHelper.ExecuteScalar(conn, commandText);

        public static object ExecuteScalar(SQLiteConnection conn, string commandText, params SQLiteParameter[] commandParameters)
            => SqliteHelper.ExecuteScalar(conn, commandText, commandParameters);

        public static void Execute(SQLiteConnection conn, string cmdText, params SQLiteParameter[] parms) => SqliteHelper.Execute(conn, cmdText, parms);

        public static void Execute(SQLiteConnection conn, SQLiteTransaction tran, string cmdText, params SQLiteParameter[] parms)
            => SqliteHelper.Execute(conn, tran, cmdText, parms);

        public static SQLiteParameter CreateInParameter(string parameterName, DbType dbType, object hisValue)
            => SqliteHelper.CreateInParameter(parameterName, dbType, hisValue);

        /// <summary>
        /// T needs a public parameterless constructor, as the new() constraint requires.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : new() => DtConverToList.DataTableToList<T>(dt);
    }
}
