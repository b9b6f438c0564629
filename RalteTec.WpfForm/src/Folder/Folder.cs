using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.Model.FileMonitor;
using RalteTec.WpfForm.Config;
using RalteTec.WpfForm.FileMonitor.Impl;
using RalteTec.WpfForm.HelpToolClass;

namespace RalteTec.WpfForm.Folder
{
    /// <summary>
    /// 工作区文件夹：监视文件夹变化，并使LocalFile表与文件夹中的文件一致
    /// </summary>
    public partial class Folder
    {
        /// <summary>
        /// Marker file written into each workspace folder; EndFolder deletes it.
        /// </summary>
        private const string LockFileName = "lock.db";

        /// <summary>
        /// 文件夹中支持的结构文件（不含子文件夹）
        /// </summary>
        public static IEnumerable<string> GetAllSupportedFilesInFolder(string path)
        {
            // Extensions are lowercased before the lookup, so entries in the list must be
            // lowercase and include the dot.
            var types = SupportedFileTypeExtentions.SuportedFileTypeList;
            return Directory.GetFiles(path, "*.*", SearchOption.TopDirectoryOnly)
                .Where(p => types.Contains(Path.GetExtension(p).ToLower()));
        }

        /// <summary>
        /// 程序启动时：同步并监视所有有效的工作区
        /// </summary>
        public void StartFolder()
        {
            // A null result is treated as no workspaces.
            var folders = new LocalWorkFolderDBImpl().GetNoAll() ?? new List<LocalWorkFolderModel>();
            foreach (var folder in folders)
            {
                // A workspace whose folder no longer exists is neither synced nor watched, and its
                // rows are left as they are.
                if (Directory.Exists(folder.FolderPath))
                {
                    // Syncing before the watcher starts picks up changes made while the program
                    // was closed.
                    UpdateFolderAndFileBasicInfomation(folder.FolderPath);
                    new FileSystem().Watcher(folder.FolderPath);
                }
            }
        }

        /// <summary>
        /// 新增工作区：在文件夹中建立lock.db并开始监视；文件夹不可写时返回false
        /// </summary>
        public bool StartFolder(string path)
        {
            try
            {
                // Writing the lock file also checks that the folder is writable; an existing
                // lock.db is overwritten. Unlike the startup overload, no sync is run here.
                File.WriteAllText(Path.Combine(path, LockFileName), "");
                new FileSystem().Watcher(path);
                return true;
            }
            catch (Exception ex)
            {
                KDLogger.Error("Folder", "StartFolder", ex);
                return false;
            }
        }

        /// <summary>
        /// 移除工作区：停止监视并删除lock.db
        /// </summary>
        public void EndFolder(string lockDbPath)
        {
            try
            {
                // The watcher is found by the directory of lockDbPath, which must match the path
                // string the folder was watched under.
                new FileSystem().NotWatcher(Path.GetDirectoryName(lockDbPath));
                if (File.Exists(lockDbPath))
                {
                    File.Delete(lockDbPath);
                }
            }
            catch (Exception ex)
            {
                KDLogger.Error("Folder", "EndFolder", ex);
            }
        }

        /// <summary>
        /// 新文件加入LocalFile，内容变化的文件更新MD5、大小和修改时间，已不存在的文件标为删除，并更新工作区文件数
        /// </summary>
        public void UpdateFolderAndFileBasicInfomation(string folder)
        {
            var conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            object pathId = KDSqliteHelper.ExecuteScalar(conn, "select ID from LocalWorkFolder where FolderPath = @path",
                KDSqliteHelper.CreateInParameter("@path", DbType.String, folder));
            // Only folders registered in LocalWorkFolder are synced. Any other path, or a missing
            // folder, returns with nothing changed.
            if (pathId == null || !Directory.Exists(folder))
            {
                return;
            }
            var rows = KDSqliteHelper.DataTableToList<LocalFileModel>(KDSqliteHelper.ExecuteDataTable(conn, "select * from LocalFile where PathId = @pathId",
                KDSqliteHelper.CreateInParameter("@pathId", DbType.Int64, pathId)));
            var files = GetAllSupportedFilesInFolder(folder).ToList();

            using (var tran = KDSqliteHelper.GetTransaction(conn))
            {
                foreach (string file in files)
                {
                    var info = new FileInfo(file);
                    string md5 = MD5Hash.GetMD5HashFromFile(file);
                    // Names are matched ignoring case, as Windows file names are.
                    var row = rows.FirstOrDefault(r => string.Equals(r.FileName, info.Name, StringComparison.OrdinalIgnoreCase));
                    if (row == null)
                    {
                        // IsRecycle 1 marks a file that is present. Smiles and ThumbNail start
                        // empty and are filled later by UpdatePicAndSmiles.
                        KDSqliteHelper.Execute(conn, tran, "insert into LocalFile(FileName, FileMD5, FileType, IdentityCode, FileCreateDatetime, FileModifyDatetime, Smiles, ThumbNail, PathId, FileSize, IsRecycle) values (@name, @md5, @type, @identity, @create, @modify, '', '', @pathId, @size, 1)",
                            KDSqliteHelper.CreateInParameter("@name", DbType.String, info.Name),
                            KDSqliteHelper.CreateInParameter("@md5", DbType.String, md5),
                            KDSqliteHelper.CreateInParameter("@type", DbType.String, info.Extension.TrimStart('.')),
                            KDSqliteHelper.CreateInParameter("@identity", DbType.String, new LocalWorkFolderDBImpl().GetTimeStamp(info.CreationTime)),
                            KDSqliteHelper.CreateInParameter("@create", DbType.DateTime, info.CreationTime),
                            KDSqliteHelper.CreateInParameter("@modify", DbType.DateTime, info.LastWriteTime),
                            KDSqliteHelper.CreateInParameter("@pathId", DbType.Int64, pathId),
                            KDSqliteHelper.CreateInParameter("@size", DbType.String, info.Length.ToString()));
                    }
                    else if (row.IsRecycle != 1 || row.FileMD5 != md5)
                    {
                        // This also restores a row marked 0 when its file comes back. A present
                        // file with an unchanged MD5 is not written.
                        KDSqliteHelper.Execute(conn, tran, "update LocalFile set FileMD5 = @md5, FileSize = @size, FileModifyDatetime = @modify, IsRecycle = 1 where ID = @id",
                            KDSqliteHelper.CreateInParameter("@md5", DbType.String, md5),
                            KDSqliteHelper.CreateInParameter("@size", DbType.String, info.Length.ToString()),
                            KDSqliteHelper.CreateInParameter("@modify", DbType.DateTime, info.LastWriteTime),
                            KDSqliteHelper.CreateInParameter("@id", DbType.Int64, row.ID));
                    }
                }
                // Rows for vanished files are kept and marked 0, not deleted, so a file that
                // returns gets its old ID back.
                foreach (var row in rows.Where(r => r.IsRecycle == 1 && !files.Any(f => string.Equals(Path.GetFileName(f), r.FileName, StringComparison.OrdinalIgnoreCase))))
                {
                    KDSqliteHelper.Execute(conn, tran, "update LocalFile set IsRecycle = 0 where ID = @id",
                        KDSqliteHelper.CreateInParameter("@id", DbType.Int64, row.ID));
                }
                // FileCount counts only supported files at the top level of the folder.
                KDSqliteHelper.Execute(conn, tran, "update LocalWorkFolder set FileCount = @count where ID = @pathId",
                    KDSqliteHelper.CreateInParameter("@count", DbType.Int32, files.Count),
                    KDSqliteHelper.CreateInParameter("@pathId", DbType.Int64, pathId));
                // All inserts and updates of one sync are committed together here.
                tran.Commit();
            }
        }
    }
}
