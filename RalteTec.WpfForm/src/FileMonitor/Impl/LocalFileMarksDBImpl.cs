/*
 * Inserts one file-to-mark link into LocalFileMarks on the caller's connection and transaction, so
 * it commits or rolls back with the caller's other work.
 */
using RalteTec.Common;
using RalteTec.Model.FileMonitor;
using RalteTec.WpfForm.FileMonitor.Interface;
using System;
using System.Data;
using System.Data.SQLite;

namespace RalteTec.WpfForm.FileMonitor.Impl
{
    public class LocalFileMarksDBImpl : ILocalFileMarksDB
    {
        public bool Add(SQLiteConnection conn, SQLiteTransaction tran, LocalFileMarksModel model)
        {
            try
            {
                string sql = "insert into LocalFileMarks(FileId, MarkID) values (@FileId, @MarkID)";
                KDSqliteHelper.Execute(conn, tran, sql, KDSqliteHelper.CreateInParameter("@FileId", DbType.Int64, model.FileId), KDSqliteHelper.CreateInParameter("@MarkID", DbType.Int64, model.MarkID));
                // True means Execute did not throw; a failure surfaces as an exception, never as
                // false.
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

    }
}
