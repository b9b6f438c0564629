/*
 * Wraps System.Data.SQLite in static helpers that fill a DataTable, run a statement for its row
 * count, read one scalar, and build typed parameters. GetConnection opens one connection per
 * connection string, caches it in ConnDict, and hands that same open instance to every later
 * caller, so the connection is shared and the shown callers leave it open. Each execute helper
 * creates a command on the given connection, attaches any parameters, and runs it. Overloads
 * taking a SQLiteTransaction enlist the command in a transaction obtained from GetTransaction on
 * that same connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace RalteTec.DAL
{
    public static class SqliteHelper
    {
        /// <summary>
        /// 获取datatable
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="commandText"></param>
        /// <param name="commandParameters"></param>
        /// <returns></returns>
        public static DataTable ExecuteDataTable(SQLiteConnection conn, string commandText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = commandText;
                // Passing no parameters gives an empty array; the null check covers an explicit
                // null.
                if (commandParameters != null)
                {
                    cmd.Parameters.AddRange(commandParameters);
                }

                DataSet ds = new DataSet();
                SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
                // Fill adds one table per result set, but only the first is returned, so a command
                // text holding several selects yields just the first one's rows.
                da.Fill(ds);
                return ds.Tables[0];
            }
        }

        public static DataTable ExecuteDataTable(SQLiteConnection conn, SQLiteTransaction tran, string commandText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                // Setting Transaction ties the command to tran, which must belong to conn.
                cmd.Transaction = tran;
                cmd.CommandText = commandText;
                if (commandParameters != null)
                {
                    cmd.Parameters.AddRange(commandParameters);
                }

                DataSet ds = new DataSet();
                SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
                da.Fill(ds);
                return ds.Tables[0];
            }
        }

        

        /// <summary>
        /// 执行SQL，返回影响行数
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="commandText"></param>
        /// <param name="commandParameters"></param>
        /// <returns></returns>
        public static int ExcuteNonQuery(SQLiteConnection conn, string commandText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = commandText;
                if (commandParameters != null)
                {
                    cmd.Parameters.AddRange(commandParameters);
                }
                // Returns the number of rows the statement changed.
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行不带参的SQL，返回第一行第一列值
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="commandtext"></param>
        /// <returns></returns>
        public static object ExecuteScalar(SQLiteConnection conn, string commandtext)
        {
            // Passes an empty parameter array, so the full overload adds nothing.
            return ExecuteScalar(conn, commandtext, new SQLiteParameter[0]);
        }
        /// <summary>
        /// 执行带参的SQL，返回第一行第一列值
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="commandText"></param>
        /// <param name="commandParameters"></param>
        /// <returns></returns>
        public static object ExecuteScalar(SQLiteConnection conn, string commandText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                cmd.Connection = conn;
                cmd.CommandText = commandText;
                if (commandParameters != null)
                {
                    cmd.Parameters.AddRange(commandParameters);
                }
                // Returns null when the query yields no row, and DBNull.Value when the first cell
                // is NULL; GetGlobalRoamingCodeByCountry relies on the null case.
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// A size of 0 makes CreateParameter use the constructor without a size, as the short-code
        /// lookups do.
        /// </summary>
        public static SQLiteParameter CreateInParameter(string parameterName, DbType dbType, object hisValue)
        {
            return CreateParameter(parameterName, dbType, 0, ParameterDirection.Input, hisValue);
        }

        public static SQLiteParameter CreateInParameter(string parameterName, DbType dbType, int size, object hisValue)
        {
            return CreateParameter(parameterName, dbType, size, ParameterDirection.Input, hisValue);
        }

        public static SQLiteParameter CreateOutPutParameter(string parameterName, DbType dbType, int size)
        {
            return CreateParameter(parameterName, dbType, 0, ParameterDirection.Output, null);
        }

        public static SQLiteParameter CreateParameter(string parameterName, DbType dbType, int size, ParameterDirection direction, object hisValue)
        {
            // A size above zero is passed to the constructor, while zero or less leaves the size
            // unset. For example, CreateInParameter("@shortCode", DbType.String, code) gives size
            // 0, Input direction, and Value set to code.
            SQLiteParameter parameter = size > 0 ? new SQLiteParameter(parameterName, dbType, size) : new SQLiteParameter(parameterName, dbType);
            parameter.Direction = direction;
            // Value is set for every input parameter, even a null one, but for an output parameter
            // only when a non-null value is given; CreateOutPutParameter passes null, so its Value
            // stays unset.
            if (direction != ParameterDirection.Output || hisValue != null)
            {
                parameter.Value = hisValue;
            }
            return parameter;
        }

        #region 数据库连接、事务

        /// <summary>
        /// Keyed by the exact connection string, so two strings naming the same file open two
        /// separate connections.
        /// </summary>
        public static Dictionary<string, SQLiteConnection> ConnDict { get; set; } = new Dictionary<string, SQLiteConnection>();

        /// <summary>
        /// Guards the check-then-add in GetConnection so that two threads asking for the same
        /// string at once cannot each open and store a connection.
        /// </summary>
        private static Object lockObj = new Object();

        /// <summary>
        /// 获取数据库连接
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static SQLiteConnection GetConnection(string connectionString)
        {
            lock (lockObj)
            {
                // The first call for a string opens the connection before storing it; if Open
                // throws, nothing is stored and the next call tries again.
                if (!ConnDict.ContainsKey(connectionString))
                {
                    SQLiteConnection connection = new SQLiteConnection(connectionString);
                    connection.Open();
                    ConnDict[connectionString] = connection;
                    return connection;
                }
                else
                {
                    return ConnDict[connectionString];
                }
            }
        }
        //获取数据库事务(得到后一定要释放：SQLiteTransaction tran=GetTransaction();.....tran.Dispose();)
        /// <summary>
        /// 获取数据库事务
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static SQLiteTransaction GetTransaction(SQLiteConnection conn)
        {
            // The transaction starts on the shared connection returned by GetConnection, which
            // other callers also use.
            return conn.BeginTransaction();
        }
        /// <summary>
        /// 执行sql
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="cmdText"></param>
        public static void Execute(SQLiteConnection conn, string cmdText, params SQLiteParameter[] parms)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = cmdText;
            if (parms != null)
            {
                cmd.Parameters.AddRange(parms);
            }
            // The affected-row count is discarded here; ExcuteNonQuery returns it instead.
            int i = cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// 执行事务带参的sql
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="tran"></param>
        /// <param name="cmdText"></param>
        /// <param name="parms"></param>
        public static void Execute(SQLiteConnection conn, SQLiteTransaction tran, string cmdText, params SQLiteParameter[] parms)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = cmdText;
            // The command joins tran before executing, so its change is kept or undone with that
            // transaction's commit or rollback.
            cmd.Transaction = tran;
            if (parms != null)
            {
                cmd.Parameters.AddRange(parms);
            }
            cmd.ExecuteNonQuery();
        }
        #endregion
    }
}
