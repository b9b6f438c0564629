using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.Model.FileMonitor;
using RalteTec.WpfForm.HelpToolClass;

namespace RalteTec.WpfForm.FileMonitor.Impl
{
    /// <summary>
    /// 本地文件表（LocalWorkFolder.db3的LocalFile）的操作
    /// </summary>
    public class LocalFileDBImpl
    {
        /// <summary>
        /// This is evaluated on every use, so each statement in this class calls GetConnection
        /// again instead of holding one connection.
        /// </summary>
        private static SQLiteConnection Conn => KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);

        /// <summary>
        /// 获取单个备份文件及其工作区
        /// </summary>
        public FileFolderWithFilelist GetBackupModel(int fileId)
        {
            // The inner join means a file whose PathId has no LocalWorkFolder row returns null,
            // the same as an unknown id. lw.ID is not selected, so row["ID"] below is the file's
            // own ID.
            DataTable dt = KDSqliteHelper.ExecuteDataTable(Conn,
                "select lf.*, lw.Name as WorkFolderName, lw.FolderPath as LocalWorkFolderPath, lw.FileCount, lw.CreateTime from LocalFile lf inner join LocalWorkFolder lw on lf.PathId = lw.ID where lf.ID = @id",
                KDSqliteHelper.CreateInParameter("@id", DbType.Int64, fileId));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            // The group always holds exactly one file. BackupFileItem relies on this when it reads
            // only the first entry, and it combines LocalWorkFolderPath, the folder's FolderPath,
            // with FileName.
            return new FileFolderWithFilelist
            {
                WorkFolderID = row["PathId"].ToLong(),
                WorkFolderName = row["WorkFolderName"].ToString(),
                FileCount = row["FileCount"].ToLong(),
                CreatTime = row["CreateTime"].ToDateTime(),
                FileList = new List<LocalFileItemWithMarksInfo>
                {
                    new LocalFileItemWithMarksInfo
                    {
                        ID = row["ID"].ToLong(),
                        FileName = row["FileName"].ToString(),
                        FileType = row["FileType"].ToString(),
                        FileMD5 = row["FileMD5"].ToString(),
                        FileSize = row["FileSize"].ToString(),
                        IdentityCode = row["IdentityCode"].ToString(),
                        FileCreateDatetime = row["FileCreateDatetime"].ToDateTime(),
                        FileModifyDatetime = row["FileModifyDatetime"].ToDateTime(),
                        Smiles = row["Smiles"].ToString(),
                        ThumbNail = row["ThumbNail"].ToString(),
                        PathId = row["PathId"].ToLong(),
                        LocalWorkFolderPath = row["LocalWorkFolderPath"].ToString(),
                    }
                }
            };
        }

        /// <summary>
        /// 文件重命名：按旧文件名和工作区路径找到文件；新文件名在该工作区已有未删除的文件时不修改
        /// </summary>
        public bool Update(LocalFileModel model, string oldFileName, string path)
        {
            // The folder is matched by exact string equality on FolderPath. A path written
            // differently, such as with a trailing separator, finds no folder and the rename is
            // refused.
            object pathId = KDSqliteHelper.ExecuteScalar(Conn, "select ID from LocalWorkFolder where FolderPath = @path",
                KDSqliteHelper.CreateInParameter("@path", DbType.String, path));
            if (pathId == null)
            {
                return false;
            }
            // Only rows with IsRecycle = 1 count as conflicts. Renaming a file to its current name
            // is also refused when its row has IsRecycle = 1, because the row matches itself.
            object repeat = KDSqliteHelper.ExecuteScalar(Conn, "select count(*) from LocalFile where FileName = @name and PathId = @pathId and IsRecycle = 1",
                KDSqliteHelper.CreateInParameter("@name", DbType.String, model.FileName),
                KDSqliteHelper.CreateInParameter("@pathId", DbType.Int64, pathId));
            if (Convert.ToInt64(repeat) > 0)
            {
                return false;
            }
            // The update matches every row with the old name in the folder, whatever its IsRecycle
            // value, and returns true if any row changed.
            return KDSqliteHelper.ExcuteNonQuery(Conn,
                "update LocalFile set FileName = @name, FileType = @type, IdentityCode = @identity, FileModifyDatetime = @modify where FileName = @oldName and PathId = @pathId",
                KDSqliteHelper.CreateInParameter("@name", DbType.String, model.FileName),
                KDSqliteHelper.CreateInParameter("@type", DbType.String, model.FileType),
                KDSqliteHelper.CreateInParameter("@identity", DbType.String, model.IdentityCode),
                KDSqliteHelper.CreateInParameter("@modify", DbType.DateTime, model.FileModifyDatetime),
                KDSqliteHelper.CreateInParameter("@oldName", DbType.String, oldFileName),
                KDSqliteHelper.CreateInParameter("@pathId", DbType.Int64, pathId)) > 0;
        }

        /// <summary>
        /// 按磁盘上的文件更新MD5、大小和修改时间，并写入model的SMILES和缩略图
        /// </summary>
        public bool Update_Info(SQLiteConnection conn, LocalFileModel model)
        {
            string folderPath = Convert.ToString(KDSqliteHelper.ExecuteScalar(conn, "select FolderPath from LocalWorkFolder where ID = @id",
                KDSqliteHelper.CreateInParameter("@id", DbType.Int64, model.PathId)));
            // Convert.ToString turns a missing folder row into an empty string. The IsNullOrEmpty
            // check then stops the bare file name from being looked up relative to the working
            // directory.
            string filePath = Path.Combine(folderPath, model.FileName ?? "");
            if (string.IsNullOrEmpty(folderPath) || !File.Exists(filePath))
            {
                return false;
            }
            var fileInfo = new FileInfo(filePath);
            // MD5, size and modify time come from the file on disk. A null Smiles or ThumbNail in
            // model overwrites the stored value with an empty string.
            return KDSqliteHelper.ExcuteNonQuery(conn,
                "update LocalFile set FileMD5 = @md5, FileSize = @size, FileModifyDatetime = @modify, Smiles = @smiles, ThumbNail = @thumbNail where ID = @id",
                KDSqliteHelper.CreateInParameter("@md5", DbType.String, MD5Hash.GetMD5HashFromFile(filePath)),
                KDSqliteHelper.CreateInParameter("@size", DbType.String, fileInfo.Length.ToString()),
                KDSqliteHelper.CreateInParameter("@modify", DbType.DateTime, fileInfo.LastWriteTime),
                KDSqliteHelper.CreateInParameter("@smiles", DbType.String, model.Smiles ?? ""),
                KDSqliteHelper.CreateInParameter("@thumbNail", DbType.String, model.ThumbNail ?? ""),
                KDSqliteHelper.CreateInParameter("@id", DbType.Int64, model.ID)) > 0;
        }

        /// <summary>
        /// 从云端下载到工作区的文件记为已备份
        /// </summary>
        public void UpdateDownloadMarks(string path, string filename)
        {
            // When no folder has this path, the subquery yields NULL and no row is updated. The
            // affected-row count is not reported to the caller, and DateTime.Now records local
            // time.
            KDSqliteHelper.Execute(Conn,
                "update LocalFile set BackupState = @state, BackupDatetime = @time where FileName = @name and PathId = (select ID from LocalWorkFolder where FolderPath = @path)",
                KDSqliteHelper.CreateInParameter("@state", DbType.Int32, (int)FileBackUpState.Success),
                KDSqliteHelper.CreateInParameter("@time", DbType.DateTime, DateTime.Now),
                KDSqliteHelper.CreateInParameter("@name", DbType.String, filename),
                KDSqliteHelper.CreateInParameter("@path", DbType.String, path));
        }
    }
}
