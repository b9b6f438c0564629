/*
 * Prepares the per-user application data folder when the program starts. It creates the working
 * folders, then copies each bundled database (atom, SUP, template, local work folder) only if the
 * user does not already have one. It carries atom favorite flags over from the first old atom
 * database found, adds the Thumbnail column to RecentOpenFiles, and moves recent-file records into
 * the new store. Last, it deletes every top-level file in the data root that is not on the
 * reserved list, so the migration steps must run before that sweep. An exception at any step is
 * logged and skips all the steps after it.
 */
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.Config;
using RalteTec.WpfForm.DBUpdate;
using RalteTec.WpfForm.FileMonitor.Impl;
using RalteTec.WpfForm.PublicClass;
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace RalteTec.WpfForm.KDData
{
    /// <summary>
    /// 用于执行对RalteTec基础数据库的更新操作
    /// </summary>
    class KDDataInitial
    {
        /// <summary>
        /// 将随着程序发布对的新数据库文件复制到AppData文件夹下，原有的数据文件不会被覆盖
        /// </summary>
        public static void CopyNewDataToAppDataDB()
        {
            try
            {
                if (!Directory.Exists(PathConfig.OlePath))
                {
                    Directory.CreateDirectory(PathConfig.OlePath);
                }
                if (!Directory.Exists(PathConfig.OleCopyDataFolderPath))
                {
                    Directory.CreateDirectory(PathConfig.OleCopyDataFolderPath);
                }
                if (!Directory.Exists(PathConfig.OleNewDataPathEmbedd))
                {
                    Directory.CreateDirectory(PathConfig.OleNewDataPathEmbedd);
                }

                //Check that application data folder exists.
                if (!Directory.Exists(PathConfig.ApplicationDataRootPath))
                {
                    Directory.CreateDirectory(PathConfig.ApplicationDataRootPath);
                }

                //Copy generic atom to core app data path
                //If user has atom db then it will be used instead.
                if (!File.Exists(PathConfig.AppDataAtomDBPath45))
                {
                    // Copying only when the target is missing keeps the user's existing atom
                    // database and its edits.
                    File.Copy(PathConfig.GLocalAtomDBPath, PathConfig.AppDataAtomDBPath45);
                }

                //从老的数据库中同步元素的收藏状态
                string atomDBConnectString = "";
                // OldAtomDbList is tried in order, and only the first file that exists is used as
                // the source of favorite flags.
                foreach (string atomPath in Config.FixedConfigData.AtomDataConfig.OldAtomDbList)
                {
                    if (File.Exists(PathConfig.GetApplicationDataRootFilePath(atomPath)))
                    {
                        atomDBConnectString = DBConfig.GetDBConnectionString(PathConfig.GetApplicationDataRootFilePath(atomPath));
                        break;
                    }
                }
                if (!string.IsNullOrEmpty(atomDBConnectString))
                {
                    DataTable atomDt = null;
                    using (SQLiteConnection tempConn = new SQLiteConnection(atomDBConnectString))
                    {
                        // Only name and isCollect are read. Closing the connection and clearing
                        // its pool releases the old file before later steps copy or delete files.
                        atomDt = KDSqliteHelper.ExecuteDataTable(tempConn, string.Format("select name, isCollect from GAtom"));
                        tempConn.Close();
                        SQLiteConnection.ClearPool(tempConn);
                    }

                    //全部数据放在一个事务里可以避免发生每次插入时都需要加载新数据，提升效率
                    using (SQLiteConnection newConn = new SQLiteConnection(DBConfig.AtomDB))
                    {
                        // The update runs only when the old database gave at least one row.
                        if (atomDt?.Rows.Count > 0)
                        {
                            newConn.Open();
                            SQLiteTransaction trans = newConn.BeginTransaction();
                            try
                            {
                                foreach (DataRow row in atomDt.Rows)
                                {
                                    // Rows are matched by name, so atoms missing from the new
                                    // database are left unchanged.
                                    KDSqliteHelper.Execute(newConn, trans, "update GAtom set isCollect = @isCollect where name = @name",
                                        new SQLiteParameter("@isCollect", row["isCollect"]),
                                        new SQLiteParameter("@name", row["name"]));
                                }
                                trans.Commit();
                            }
                            catch
                            {
                                // If any update fails, all of them are undone, and the exception
                                // is swallowed so the remaining setup steps still run.
                                trans.Rollback();
                            }
                        }
                    }
                }

                // Releases pooled SQLite connections so that no pooled handle keeps a database
                // file open during the copies and deletions that follow.
                SQLiteConnection.ClearAllPools();
                //Copy RalteTecSUP to core app data path
                //If user has RalteTecSUP db then it will be used instead.
                if (!File.Exists(PathConfig.AppDataRalteTecSUPDBPath))
                {
                    File.Copy(PathConfig.RalteTecSUPDBPath, PathConfig.AppDataRalteTecSUPDBPath);
                }

                //Copy RalteTecTemplate to core app data path
                //If user has RalteTecTemplate db then it will be used instead.
                if (!File.Exists(PathConfig.AppDataTemplateDBPathV1))
                {
                    File.Copy(PathConfig.GLocalTemplateDBPath, PathConfig.AppDataTemplateDBPathV1);
                }

                //Copy LocalWorkFolder to core app data path
                //If user has LocalWorkFolder db then it will be used instead.
                if (!File.Exists(PathConfig.AppDataLocalWorkFolder))
                {
                    File.Copy(PathConfig.LocalWorkFolder, PathConfig.AppDataLocalWorkFolder);
                }

                //将表RecentOpenFiles添加字段Thumbnail
                if (File.Exists(PathConfig.AppDataLocalWorkFolder))
                {
                    using (SQLiteConnection conn = new SQLiteConnection(DBConfig.LocalWorkFolderDB))
                    {
                        conn.Open();
                        // Makes sure RecentOpenFiles has a text column named Thumbnail.
                        DBUpdateCommon.AddNewTableColumn(conn, "RecentOpenFiles", "Thumbnail", "text");
                    }
                }

                //Check that temp work folder exists
                if (!Directory.Exists(PathConfig.TempDataPath))
                {
                    Directory.CreateDirectory(PathConfig.TempDataPath);
                }

                // 将打开最近的文件XML文件拷贝到AppData， 将XML里的记录转移到数据库中
                UiInfoImpl uiInfoMonitor = new UiInfoImpl();
                uiInfoMonitor.CopyXML(PathConfig.OldOpenRecentDataFilePath);
                // The recent-files XML is copied first, and then records from the old file
                // database are moved into the new one.
                uiInfoMonitor.CopyOldDBDataToNewDB(PathConfig.TempGLocalFileDBPath);

                // Only files directly in the root are listed; subfolders and their contents are
                // left alone by the sweep below.
                var tempFileList = Directory.GetFiles(PathConfig.ApplicationDataRootPath);
                string[] reservedFiles = new string[]
                {
                    PathConfig.AppDataAtomDBPath45,
                    PathConfig.AppDataRalteTecSUPDBPath,
                    PathConfig.AppDataLocalWorkFolder,
                    PathConfig.LoginConfigFilePath,
                    PathConfig.LanguageConfigFilePath,
                    PathConfig.OtherUIConfigFilePath,
                    PathConfig.UserConfigPath,
                    PathConfig.ConfigPath,
                    PathConfig.UserGroupConfigPath,
                    PathConfig.CompManagerPopPath,
                    PathConfig.AppDataTemplateDBPathV1,
                    PathConfig.AppSystemConfigDBPath,
                    PathConfig.DrawSettingPath,
                    PathConfig.MessageIDsConfigPath,
                    PathConfig.ReadMsgIDsConfigPath,
                };
                foreach (var tempFilePath in tempFileList)
                {
                    // Contains compares exact strings, so a reserved file survives only if its
                    // configured path matches the path GetFiles returns, character for character.
                    if (!reservedFiles.Contains(tempFilePath))
                    {
                        File.Delete(tempFilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                KDLogger.Error(nameof(MainWindow), "CopyToAppDataDB", ex);
            }
        }
    }
}
