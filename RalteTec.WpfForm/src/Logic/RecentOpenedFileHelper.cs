using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.Model;

namespace RalteTec.WpfForm.Logic
{
    /// <summary>
    /// 最近打开的文件（LocalWorkFolder.db3的RecentOpenFiles），按打开时间从新到旧
    /// </summary>
    public static class RecentOpenedFileHelper
    {
        /// <summary>
        /// Evaluated on every access, so each query asks the helper for the connection again.
        /// </summary>
        private static SQLiteConnection Conn => KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);

        public static List<OpenRecentFileModel> GetAllOpenRecent(int maxCount)
        {
            // ID desc breaks ties between equal OpenDatetime values, putting the later insert
            // first. In SQLite a negative LIMIT means no upper bound.
            return KDSqliteHelper.DataTableToList<OpenRecentFileModel>(KDSqliteHelper.ExecuteDataTable(Conn,
                "select * from RecentOpenFiles order by OpenDatetime desc, ID desc limit @max",
                KDSqliteHelper.CreateInParameter("@max", DbType.Int32, maxCount)));
        }

        /// <summary>
        /// 没有记录时返回null
        /// </summary>
        public static OpenRecentFileModel GetOpenRecent(string fileName, string filePath)
        {
            var dt = KDSqliteHelper.ExecuteDataTable(Conn, "select * from RecentOpenFiles where FileName = @name and FilePath = @path",
                KDSqliteHelper.CreateInParameter("@name", DbType.String, fileName),
                KDSqliteHelper.CreateInParameter("@path", DbType.String, filePath));
            return dt.Rows.Count > 0 ? dt.ConvertToEntity<OpenRecentFileModel>() : null;
        }

        /// <summary>
        /// 记录一次打开：已有记录时更新缩略图并移到最前，否则新增
        /// </summary>
        public static void SetOpenRecent(string fileName, string filePath, string thumbnail)
        {
            // One timestamp and one parameter set serve both the update and the insert, so both
            // statements store identical values.
            var parameters = new[]
            {
                KDSqliteHelper.CreateInParameter("@name", DbType.String, fileName),
                KDSqliteHelper.CreateInParameter("@path", DbType.String, filePath),
                KDSqliteHelper.CreateInParameter("@thumbnail", DbType.String, thumbnail),
                KDSqliteHelper.CreateInParameter("@time", DbType.DateTime, DateTime.Now),
            };
            // A record is keyed by the FileName plus FilePath pair. The insert runs only when the
            // update matched no row, so a pair is never added twice here.
            if (KDSqliteHelper.ExcuteNonQuery(Conn, "update RecentOpenFiles set Thumbnail = @thumbnail, OpenDatetime = @time where FileName = @name and FilePath = @path", parameters) == 0)
            {
                KDSqliteHelper.Execute(Conn, "insert into RecentOpenFiles(FileName, FilePath, Thumbnail, OpenDatetime) values (@name, @path, @thumbnail, @time)", parameters);
            }
        }

        /// <summary>
        /// 只更新缩略图，不改变顺序
        /// </summary>
        public static void SetOpenRecentThumbnailPath(string fileName, string filePath, string thumbnail)
        {
            KDSqliteHelper.Execute(Conn, "update RecentOpenFiles set Thumbnail = @thumbnail where FileName = @name and FilePath = @path",
                KDSqliteHelper.CreateInParameter("@thumbnail", DbType.String, thumbnail),
                KDSqliteHelper.CreateInParameter("@name", DbType.String, fileName),
                KDSqliteHelper.CreateInParameter("@path", DbType.String, filePath));
        }

        /// <summary>
        /// 删除已不存在的文件的记录
        /// </summary>
        public static void RemoveInvalidOpenRecent(string filePath)
        {
            // Matches on path only, so records with any file name under that path are deleted.
            KDSqliteHelper.Execute(Conn, "delete from RecentOpenFiles where FilePath = @path",
                KDSqliteHelper.CreateInParameter("@path", DbType.String, filePath));
        }
    }
}
