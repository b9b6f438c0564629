/*
 * Adds the CountryEng and ShortCode columns to the GlobalRoaming table of the local work-folder
 * database, then copies that table's rows from the application-folder database. The shared helper
 * checks for a column by reading a result schema and adds the column with ALTER TABLE only when it
 * is missing. The copy runs only when ShortCode was added on this run, so it happens once per
 * database. The copy clears the destination table and resets its autoincrement counter before
 * inserting all source rows in one transaction.
 */
using RalteTec.Common;
using RalteTec.Config;
using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;

namespace RalteTec.WpfForm.DBUpdate
{
    public static class DBUpdateCommon
    {
        /// <summary>
        /// Returns true only if the column had to be added. The existence check compares names with
        /// exact, case-sensitive equality.
        /// </summary>
        public static bool AddNewTableColumn(SQLiteConnection sqliteConn, string tableName, string columnName, string columnType, string defaultValue = null)
        {
            bool bNeedAdd = false;
            DataTable schemaTable;
            // The limit 1 query is run only to read the result schema, so it also works on an
            // empty table.
            using (var reader = new SQLiteCommand("select * from " + tableName + " limit 1", sqliteConn).ExecuteReader())
            {
                schemaTable = reader.GetSchemaTable();
            }
            // The first field of each schema row is taken as a column name.
            var tableColumns = schemaTable.AsEnumerable()
                                                                          .Select(col => { return new { ColumnName = col.ItemArray[0].ToString() }; });
            var firstOrDefault = tableColumns.FirstOrDefault(col => { return col.ColumnName == columnName; });
            if (firstOrDefault == null || string.IsNullOrEmpty(firstOrDefault.ColumnName))
            {
                // The type and default are appended as raw SQL, e.g. "alter table GlobalRoaming
                // add column CountryEng TEXT(120) default('')". A null or empty default adds
                // nothing after the type.
                new SQLiteCommand("alter table " + tableName + " add column " + columnName + " " + columnType + " " + (defaultValue != null && defaultValue.Length > 0 ? defaultValue : ""), sqliteConn).ExecuteNonQuery();
                bNeedAdd = true;
            }
            return bNeedAdd;
        }
    }

    /// <summary>
    /// 更新GlobalRoaming表
    /// </summary>
    class GlobalRoamingTableUpdate
    {
        /// <summary>
        /// async void, so callers start the work and cannot await its completion; the body runs on
        /// a thread-pool task.
        /// </summary>
        public static async void TranslateDataFromSourceToDestination()
        {
            await Task.Run(() =>
            {
                var destinationDataString = DBConfig.LocalWorkFolderDB;

                var tableName = "GlobalRoaming";

                var columName = "CountryEng";
                var columnType = "TEXT(120)";
                var defautlValue = "default('')";
                var needAddColumn = true;
                var bUpdateFinish = UpdateDestStructure(destinationDataString,
                                                        tableName,
                                                        columName,
                                                        columnType,
                                                        defautlValue,
                                                        needAddColumn);

                var columName2 = "ShortCode";
                var columnType2 = "TEXT(2)";
                var needAddColumn2 = true;
                // ShortCode is added second and its result gates the copy below. A database that
                // already has ShortCode keeps its existing rows.
                var bUpdateFinish2 = UpdateDestStructure(destinationDataString,
                                                        tableName,
                                                        columName2,
                                                        columnType2,
                                                        defautlValue,
                                                        needAddColumn2);

                var sourceDataString = DBConfig.ApplicationFolderWorkFolderDB;

                var sourceSqlString = "select Country, CountryEng, Value, ShortCode from " + tableName;
                var destinationSqlString = "insert into " + tableName + "(Country, CountryEng, Value, ShortCode) values (@Country, @CountryEng, @Value, @ShortCode)";

                // The source rows are read before the copy decision, so this query runs even when
                // no copy follows.
                var sourceTable = GetSourceData(sourceDataString, sourceSqlString);

                if (bUpdateFinish2)
                {
                    var destinationConn = KDSqliteHelper.GetConnection(destinationDataString);
                    AddNewData(sourceTable, tableName, destinationConn, destinationSqlString);
                }
            });
        }

        /// <summary>
        /// Replaces the whole destination table with the source rows. Resetting the table's seq
        /// entry in SQLite's sqlite_sequence makes autoincrement ids restart from 1 for the copied
        /// rows.
        /// </summary>
        private static void AddNewData(DataTable sourceTable, string tableName, SQLiteConnection destinationConn, string destinationSqlString)
        {
            var tran = KDSqliteHelper.GetTransaction(destinationConn);
            using (var cmd = new SQLiteCommand("delete from " + tableName + ";" +
                                                            "update sqlite_sequence set seq=0 where name=@TableName;", destinationConn))
            {
                cmd.Transaction = tran;
                cmd.Parameters.Add(KDSqliteHelper.CreateInParameter("@TableName", DbType.String, tableName));
                cmd.ExecuteNonQuery();
            }

            // All inserts share one transaction with the delete above and are committed together
            // at the end, so the delete is undone if an insert fails.
            foreach (DataRow dr in sourceTable.Rows)
            {
                using (var cmd = new SQLiteCommand(destinationSqlString, destinationConn))
                {
                    cmd.Transaction = tran;
                    cmd.Parameters.AddRange(new SQLiteParameter[]
                            {
                                KDSqliteHelper.CreateInParameter("@Country", DbType.String, dr["Country"]),
                                KDSqliteHelper.CreateInParameter("@CountryEng", DbType.String, dr["CountryEng"]),
                                KDSqliteHelper.CreateInParameter("@Value", DbType.String, dr["Value"]),
                                KDSqliteHelper.CreateInParameter("@ShortCode", DbType.String, dr["ShortCode"]),
                            });
                    cmd.ExecuteNonQuery();
                }
            }
            tran.Commit();
        }

        /// <summary>
        /// With needAddColumn false this returns true without touching the schema. Otherwise the
        /// result is whether the column was newly added.
        /// </summary>
        private static bool UpdateDestStructure(string destinationDataString, string tableName, string columnName, string columnType, string defaultValue, bool needAddColumn)
        {
            var destinationConn = KDSqliteHelper.GetConnection(destinationDataString);
            return !needAddColumn || DBUpdateCommon.AddNewTableColumn(destinationConn, tableName, columnName, columnType, defaultValue);
        }

        /// <summary>
        /// Reads the whole result of the query into memory as a DataTable on a connection to the
        /// source database.
        /// </summary>
        private static DataTable GetSourceData(string sourceDataString, string sourceSqlString)
        {
            var sourceConn = KDSqliteHelper.GetConnection(sourceDataString);
            var sourceTable = KDSqliteHelper.ExecuteDataTable(sourceConn, sourceSqlString);
            return sourceTable;
        }
    }
}
