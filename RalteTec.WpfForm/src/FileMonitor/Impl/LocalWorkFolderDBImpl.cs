/*
 * Keeps a SQLite record of local work folders and the drawing files in them, meaning top-level
 * files ending in .cdx, .king, .kdx or .mol, and ties rows in LocalWorkFolder, LocalFile,
 * LocalFileMarks and AllMarks to what is on disk. The database methods each get a connection from
 * KDSqliteHelper for the configured LocalWorkFolderDB. AddFolder relies on the folder row that Add
 * creates or re-enables, because it finds that row by path and writes its ID into each file's
 * PathId. LocalFile.IsRecycle acts as a state flag across methods. AddFolder sets 1 on reused
 * rows, SetFolderIsInvalid and SetFolderNotInvalid swap 1 and 2, and Delete and Update set 0 on a
 * removed folder's files. Most failures turn into false, 0, null or empty results, while methods
 * such as Add, AddFolder, SetFolderNotInvalid and GetName let exceptions reach the caller.
 */
using RalteTec.Model.FileMonitor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;

namespace RalteTec.WpfForm.FileMonitor.Impl
{
    public class LocalWorkFolderDBImpl : Interface.ILocalWorkFolderDB
    {
        /// <summary>
        /// 获得所有的结构文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public List<string> GetDrawFiles(string path)
        {
            // Matching is case-insensitive because each path is lowered before the suffix test, so
            // "A.CDX" is kept and "a.cdxml" is not. Subfolders are not searched, and a missing
            // folder throws from Directory.GetFiles.
            return Directory.GetFiles(path, "*.*", SearchOption.TopDirectoryOnly).Where(s => s.ToLower().EndsWith(".cdx") || s.ToLower().EndsWith(".king") || s.ToLower().EndsWith(".kdx")|| s.ToLower().EndsWith(".mol")).ToList();
        }
        /// <summary>
        /// 添加基本的工作空间信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Add(LocalWorkFolderModel model)
        {
            // FileCount for a new row is the number of matching files found here at the time of
            // the call. It is not updated later by this method.
            List<string> filePathList = GetDrawFiles(model.FolderPath);
            List<System.IO.FileInfo> fileInfoList = new List<System.IO.FileInfo>();
            foreach (var p in filePathList)
            {
                System.IO.FileInfo fileInfoItem = new System.IO.FileInfo(p);
                fileInfoList.Add(fileInfoItem);
            }

            var sqlite_conn = Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.LocalWorkFolderDB);
            // The check skips the row whose ID equals model.ID, so a model that already has a
            // stored ID does not clash with itself. Any other row with exactly the same FolderPath
            // string counts as a duplicate.
            if (CheckPathIsDuplicate(Convert.ToInt32(model.ID), model.FolderPath))
            {
                // If the path is already recorded but disabled (IsValid 0), that row is re-enabled
                // instead of adding a second row for the same path. Its name is read from the row
                // taken by its path, as the new model may carry another (e.g. "Work (2)").
                if (CheckPathIsValid(Convert.ToInt32(model.ID), model.FolderPath) == 0)
                {
                    Common.KDSqliteHelper.ExcuteNonQuery(sqlite_conn, "update LocalWorkFolder set IsValid=1 where Name=@Name and FolderPath=@FolderPath", new SQLiteParameter[] {
                        Common.KDSqliteHelper.CreateInParameter("@Name",DbType.String,GetLocalWorkInfo(GetWordFolderID(model.FolderPath)).Name),
                        Common.KDSqliteHelper.CreateInParameter("@FolderPath",DbType.String,model.FolderPath),
                    });
                }
                else
                {
                    //路径已经添加过
                    throw new ArgumentException("路径已经添加过，请选择其它路径！");
                }

            }
            else
            {
                // Only Name, FileCount, FolderPath and CreateTime are written. Every other column
                // of the new row comes from the table's own defaults.
                Common.KDSqliteHelper.ExcuteNonQuery(sqlite_conn, @"insert into LocalWorkFolder(Name, FileCount, FolderPath, CreateTime) values (@Name, @FileCount, @FolderPath, @CreateTime)", new SQLiteParameter[] {
                        Common.KDSqliteHelper.CreateInParameter("@Name",DbType.String,model.Name),
                        Common.KDSqliteHelper.CreateInParameter("@FileCount",DbType.Int32,filePathList.Count),
                        Common.KDSqliteHelper.CreateInParameter("@FolderPath",DbType.String,model.FolderPath),
                        Common.KDSqliteHelper.CreateInParameter("@CreateTime",DbType.DateTime,model.CreateTime),
                    });
            }

            // Both branches return true. A path that is already active surfaces as the
            // ArgumentException above, not as false.
            return true;
        }


        public void AddFolder(LocalWorkFolderModel model)
        {
            // The extension filter is the same as in GetDrawFiles, so both methods see the same
            // set of files for a folder.
            List<string> filePathList = Directory.GetFiles(model.FolderPath, "*.*", SearchOption.TopDirectoryOnly).Where(s => s.ToLower().EndsWith(".cdx") || s.ToLower().EndsWith(".king") || s.ToLower().EndsWith(".kdx")|| s.ToLower().EndsWith(".mol")).ToList();
            List<System.IO.FileInfo> fileInfoList = new List<System.IO.FileInfo>();
            foreach (var p in filePathList)
            {
                System.IO.FileInfo fileInfoItem = new System.IO.FileInfo(p);
                fileInfoList.Add(fileInfoItem);
            }

            var sqlite_conn = Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.LocalWorkFolderDB);

            // This replaces the caller's model with the folder's row, taken by its path, so every
            // PathId below points at that row.
            model = GetLocalWorkInfo(GetWordFolderID(model.FolderPath));
            // Rows of every folder are loaded, so the match on name and type below can find a row
            // that belongs to another folder.
            var modelFileInfoList = Common.DtConverToList.DataTableToList<LocalFileModel>(Common.KDSqliteHelper.ExecuteDataTable(sqlite_conn, " select * from LocalFile "));
            var fileLocal = new LocalFileDBImpl();

            List<string> newPathList = new List<string>();
            List<string> oldPathList = new List<string>();
            foreach (var p in filePathList)
            {
                LocalFileModel model1 = new LocalFileModel();
                System.IO.FileInfo fileInfoItem = fileInfoList.FirstOrDefault(s => s.FullName == p);
                // The stamp of each file is compared with IdentityCode on stored rows. A file
                // copied or recreated on disk gets a new creation time and so a new stamp.
                model1.IdentityCode = GetTimeStamp(fileInfoItem.CreationTime);
                string fileName = Path.GetFileName(p);
                // The leading dot is removed and case is kept, so "Ring.CDX" gives "CDX" and is
                // compared with FileType exactly as written.
                string fileType = Path.GetExtension(p).Remove(0, 1);
                // A file that already has a live row in this folder (a second pass over it) is
                // left as it is.
                if (modelFileInfoList.Any(s => s.PathId == model.ID && s.FileType == fileType && fileName == s.FileName && s.IsRecycle != 0))
                {
                    continue;
                }
                var existing = modelFileInfoList.FirstOrDefault(s => s.FileType == fileType && fileName == s.FileName);
                // A file counts as already recorded only if a LocalFile row has the same name and
                // type, the same creation stamp, and IsRecycle 0. A renamed file, a recreated file
                // or a row of another folder whose flag is non-zero goes to newPathList and gets a
                // fresh row.
                if (existing!=null&& existing.IdentityCode==model1.IdentityCode&&existing.IsRecycle==0)
                {
                    oldPathList.Add(p);
                }
                else
                {
                    newPathList.Add(p);
                }
            }


                
            // Inserts and reassignments share one transaction, so a failure while hashing or
            // writing any file leaves none of this pass's LocalFile changes in place.
            using (var trans = Common.KDSqliteHelper.GetTransaction(sqlite_conn))
            {
                try
                {
                    foreach (var p in newPathList)
                    {
                        if (Path.GetExtension(p) != null)
                        {
                            System.IO.FileInfo fileInfoItem = fileInfoList.FirstOrDefault(s => s.FullName == p);
                            var identity = GetTimeStamp(fileInfoItem.CreationTime);
                            string fileName = Path.GetFileName(p);
                            string fileType = Path.GetExtension(p).Remove(0, 1);
                            // The MD5 is computed only for files that get a new row.
                            // FileModifyDatetime is filled from the creation time below, and
                            // FileSize holds the byte count as text, or "-" when it cannot be
                            // read.
                            LocalFileModel localFile = new LocalFileModel()
                            {
                                FileName = fileName,
                                FileMD5 = HelpToolClass.MD5Hash.GetMD5HashFromFile(p),
                                IdentityCode = GetTimeStamp(fileInfoItem.CreationTime),
                                FileCreateDatetime = fileInfoItem.CreationTime,
                                Smiles = "",
                                PathId = model.ID,
                                FileType = fileType,
                                FileSize = GetFileSize(p),
                            };

                            Common.KDSqliteHelper.Execute(sqlite_conn, trans, @"insert into LocalFile(FileName, FileMD5,FileType, IdentityCode,FileCreateDatetime,FileModifyDatetime,Smiles,ThumbNail,PathId,FileSize) values (@FileName, @FileMD5,@FileType, @IdentityCode,@FileCreateDatetime,@FileModifyDatetime,@Smiles,@ThumbNail,@PathId,@FileSize)", new SQLiteParameter[] {
                                 Common.KDSqliteHelper.CreateInParameter("@FileName",DbType.String,localFile.FileName),
                                 Common.KDSqliteHelper.CreateInParameter("@FileMD5",DbType.String,localFile.FileMD5),
                                 Common.KDSqliteHelper.CreateInParameter("@FileType",DbType.String,localFile.FileType),
                                 Common.KDSqliteHelper.CreateInParameter("@IdentityCode",DbType.String,localFile.IdentityCode),
                                 Common.KDSqliteHelper.CreateInParameter("@FileCreateDatetime",DbType.DateTime,localFile.FileCreateDatetime),
                                 Common.KDSqliteHelper.CreateInParameter("@FileModifyDatetime",DbType.DateTime,localFile.FileCreateDatetime),
                                 Common.KDSqliteHelper.CreateInParameter("@Smiles",DbType.String,localFile.Smiles),
                                 Common.KDSqliteHelper.CreateInParameter("@ThumbNail",DbType.String,localFile.ThumbNail),
                                 Common.KDSqliteHelper.CreateInParameter("@PathId",DbType.Int32,localFile.PathId),
                                 Common.KDSqliteHelper.CreateInParameter("@FileSize",DbType.String,localFile.FileSize),
                        });

                        }

                    }

                    foreach (var p in oldPathList)
                    {
                        if (Path.GetExtension(p) != null)
                        {

                            System.IO.FileInfo fileInfoItem = fileInfoList.FirstOrDefault(s => s.FullName == p);
                            LocalFileModel localFile = new LocalFileModel();
                            localFile.IdentityCode = GetTimeStamp(fileInfoItem.CreationTime);
                            localFile.PathId = model.ID;

                            // The match is by IdentityCode only, so every LocalFile row with this
                            // creation stamp is moved to this folder and marked live with
                            // IsRecycle 1, whatever its name or old PathId.
                            Common.KDSqliteHelper.Execute(sqlite_conn, trans, "update  LocalFile set PathId=@PathId ,IsRecycle=1 where IdentityCode=@IdentityCode", new SQLiteParameter[] {
                            Common.KDSqliteHelper.CreateInParameter("@PathId", DbType.Int32,localFile.PathId),
                            Common.KDSqliteHelper.CreateInParameter("@IdentityCode", DbType.String,localFile.IdentityCode)
                            });
                            // The subquery returns one id. If several LocalFile rows share the
                            // stamp, SQLite uses the first row it finds, and only that file's
                            // marks are set back to IsRecycle 1.
                            Common.KDSqliteHelper.Execute(sqlite_conn, "update LocalFileMarks set IsRecycle=1  where FileId=(select id from localfile where IdentityCode=@IdentityCode) ", new SQLiteParameter[] {
                                Common.KDSqliteHelper.CreateInParameter("@IdentityCode", DbType.String,localFile.IdentityCode),
                            });

                        }
                    }
                    // The commit runs only after both loops finish. Any exception rolls back and
                    // is rethrown to the caller.
                    trans.Commit();

                }
                catch (Exception e)
                {
                    trans.Rollback();
                    throw e;
                }
            }

        }

        public string GetTimeStamp(DateTime dateTime)
        {
            // The result is whole milliseconds between the local form of the time and
            // DateTime1970, written in decimal. Convert.ToInt64 rounds rather than truncates, so a
            // difference of 1500.6 ms gives "1501".
            return (Convert.ToInt64((dateTime.ToLocalTime() - WpfForm.Config.GlobalStaticMembers.DateTime1970).TotalMilliseconds)).ToString();

        }
        /// <summary>
        /// Returns the file length in bytes as text, for example "2048" for a 2 KB file. If
        /// FileInfo or Length throws, for example because the file was removed between the scan and
        /// this call, the result is "-".
        /// </summary>
        public string GetFileSize(string path)
        {
            string printSize;
            try
            {
                FileInfo file = new FileInfo(path);
                printSize = file.Length.ToString();
            }
            catch (Exception)
            {
                printSize = "-";
            }
            return printSize;
        }

        /// <summary>
        /// 根据工作空间id删除工作空间
        /// </summary>
        /// <param name="pathId"></param>
        /// <returns></returns>
        public bool Delete(int pathId)
        {
            try
            {
                var sqlite_conn = Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.LocalWorkFolderDB);
                // The files are flagged 0 before the folder row is deleted. Their PathId is left
                // unchanged, which lets the join below still find them by the removed folder's ID.
                Common.KDSqliteHelper.Execute(sqlite_conn, "update LocalFile set IsRecycle=0  where   PathId=@id", new SQLiteParameter[] {
                                Common.KDSqliteHelper.CreateInParameter("@id", DbType.Int32,pathId),
                });
                Common.KDSqliteHelper.Execute(sqlite_conn, @"delete  from LocalWorkFolder  where ID = @ID", new SQLiteParameter[] {
                    Common.KDSqliteHelper.CreateInParameter("@ID",DbType.Int32,pathId),
            });
                // The inner join returns one row per mark, so a file with three marks appears
                // three times. The update below then runs three times for the same FileId, with
                // the same result.
                DataTable dt = Common.KDSqliteHelper.ExecuteDataTable(sqlite_conn, @"
select 
lf.ID
from localfile lf
inner join localfilemarks lms on lms.FileId=lf.ID
where lf.PathId=@id", new SQLiteParameter[] {
                    Common.KDSqliteHelper.CreateInParameter("@id", DbType.Int64,Convert.ToInt64(pathId)),
            });
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    Common.KDSqliteHelper.Execute(sqlite_conn, "update LocalFileMarks set IsRecycle=0  where FileId=@id", new SQLiteParameter[] {
                    Common.KDSqliteHelper.CreateInParameter("@id", DbType.Int64,Convert.ToInt64(dt.Rows[i]["ID"])),
            });
                }

                // Any exception in the steps above makes Delete return false. Steps that ran
                // before the failure are not rolled back, because no transaction is used here.
                return true;
            }
            catch (Exception e)
            {
            }
            return false;
        }

        /// <summary>
        /// 获取所有的本地文件夹工作空间
        /// </summary>
        /// <returns></returns>
        public List<LocalWorkFolderModel> GetAllWorkSpace()
        {
            var sqlite_conn = Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.LocalWorkFolderDB);
            DataTable dt;
            try
            {
                // Disabled folders (IsValid 0) are included, with the newest CreateTime first. A
                // query or conversion error gives an empty list rather than null.
                dt = Common.KDSqliteHelper.ExecuteDataTable(sqlite_conn, @"select * from LocalWorkFolder order by CreateTime desc");
                return Common.DtConverToList.DataTableToList<LocalWorkFolderModel>(dt);
            }
            catch
            {
                return new List<LocalWorkFolderModel>();
            }

        }

        /// <summary>
        /// 根据工作空间信息更新更新工作空间信息+oldFolderId为要修改数据的ID
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Update(LocalWorkFolderModel model, int oldFolderId)
        {
            var ret = -1;
            try
            {
                var sqlite_conn = Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.LocalWorkFolderDB);
                // This ArgumentException is caught by the outer catch, so a duplicate path makes
                // Update return false instead of throwing.
                if (CheckPathIsDuplicate(Convert.ToInt32(model.ID), model.FolderPath))
                {
                    //路径已经添加过
                    throw new ArgumentException("路径已经添加过，请选择其它路径！");
                }


                //如果没有添加过可以添加进去了
                //首先得到对应点文件列表
                UiInfoImpl ui = new UiInfoImpl();
                List<FileFolderWithFilelist> listFolder = new List<FileFolderWithFilelist>();
                // The old folder's files and marks come from UiInfoImpl.GetAll. They drive the
                // recycle flags and the decrements of mark reference counts below.
                listFolder = ui.GetAll(oldFolderId);

                //获取之前文件夹的时间
                DateTimeFormatInfo dtInfo = new DateTimeFormatInfo();
                // The old CreateTime is kept for the new row, cut to whole seconds by the format.
                // If no row has oldFolderId, ExecuteScalar gives null, Convert.ToDateTime turns
                // that into DateTime.MinValue, and the time becomes "0001-01-01 00:00:00".
                DateTime date = Convert.ToDateTime(Common.KDSqliteHelper.ExecuteScalar(sqlite_conn, @"select CreateTime from LocalWorkFolder where ID=@ID", new SQLiteParameter[] {
                        Common.KDSqliteHelper.CreateInParameter("@ID",DbType.Int32,oldFolderId)
                    }));
                string time = date.ToString("yyyy-MM-dd HH:mm:ss");
                using (var trans = Common.KDSqliteHelper.GetTransaction(sqlite_conn))
                {
                    try
                    {
                        foreach (var fitem in listFolder)
                        {
                            foreach (var p in fitem.FileList)
                            {
                                // The update matches by PathId, so it flags every file of that
                                // folder and repeats once per file in the list with the same
                                // effect.
                                Common.KDSqliteHelper.Execute(sqlite_conn, trans, "update LocalFile set IsRecycle=0  where   PathId=@id", new SQLiteParameter[] {
                                Common.KDSqliteHelper.CreateInParameter("@id", DbType.Int32,p.PathId),
                });

                                foreach (var pitem in p.Marks_List)
                                {
                                    // The RefNumber>0 guard stops the count at zero. A mark used
                                    // by two files of the old folder loses two references, for
                                    // example 5 becomes 3.
                                    Common.KDSqliteHelper.Execute(sqlite_conn, trans, @"update AllMarks set RefNumber=RefNumber-1 where ID=@MarkID and RefNumber>0", new SQLiteParameter[] {
                                Common.KDSqliteHelper.CreateInParameter("@MarkID",DbType.Int32,pitem.ID)
                            });
                                }
                            }
                        }
                        // The old row is deleted and a new one inserted rather than edited in
                        // place. The folder therefore gets a new row, and the LocalFile rows keep
                        // the old PathId.
                        Common.KDSqliteHelper.Execute(sqlite_conn, trans, @"delete  from LocalWorkFolder  where ID = @ID", new SQLiteParameter[] {
                Common.KDSqliteHelper.CreateInParameter("@ID",DbType.Int32,oldFolderId),
            });

                        Common.KDSqliteHelper.Execute(sqlite_conn, trans, @"insert into LocalWorkFolder(Name, FileCount, FolderPath,CreateTime) values (@Name, @FileCount, @FolderPath,@CreateTime)", new SQLiteParameter[] {
                     Common.KDSqliteHelper.CreateInParameter("@Name", DbType.String, model.Name),
                     Common.KDSqliteHelper.CreateInParameter("@FileCount", DbType.Int32, model.FileCount),
                     Common.KDSqliteHelper.CreateInParameter("@FolderPath", DbType.String, model.FolderPath),
                     Common.KDSqliteHelper.CreateInParameter("@CreateTime", DbType.DateTime2, time)
                 });
                        trans.Commit();
                        // ret becomes 1 only after the commit. A rollback, a duplicate path or any
                        // earlier error leaves it at -1 and gives false.
                        ret = 1;

                    }
                    catch (Exception e)
                    {
                        trans.Rollback();
                    }
                }
            }
            catch
            {
            }

            if (ret < 0)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// 更新所有工作空间为非默认空间
        /// </summary>
        /// <returns></returns>
        public bool UpdateAllUnDefault()
        {
            var ret = -1;
            try
            {
                // ret takes the helper's result, so an update that changes zero rows still returns
                // true. Only an exception, which keeps -1, or a negative result gives false.
                ret = Common.KDSqliteHelper.ExcuteNonQuery(Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.LocalWorkFolderDB), "update LocalWorkFolder set IsDefault = 0 ");
            }
            catch
            {
            }

            if (ret < 0)
            {
                return false;
            }
            return true;
        }

        public void SetFolderIsInvalid(int id)
        {
            try
            {
                var sqlite_conn = Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.LocalWorkFolderDB);
                // The folder row is kept and only disabled. Add and SetFolderNotInvalid can bring
                // it back.
                Common.KDSqliteHelper.Execute(sqlite_conn, "update LocalWorkFolder set IsValid = 0 where ID = @ID", new SQLiteParameter[] {
                Common.KDSqliteHelper.CreateInParameter("@ID",DbType.Int32,id),
                });
                // Only live files (IsRecycle 1) move to 2, so files already at 0 stay there.
                // SetFolderNotInvalid reverses exactly this step, turning 2 back into 1. Errors in
                // either statement are swallowed.
                Common.KDSqliteHelper.Execute(sqlite_conn, "update LocalFile set IsRecycle=2  where   PathId=@id and IsRecycle=1 ", new SQLiteParameter[] {
                                Common.KDSqliteHelper.CreateInParameter("@id", DbType.Int32,id),
                });
            }
            catch
            {
            }
        }

        public void SetFolderNotInvalid(int id)
        {
            var sqlite_conn = Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.LocalWorkFolderDB);
            // There is no catch here, so database errors reach the caller. The IsRecycle 2 to 1
            // step below runs only if this update succeeds.
            Common.KDSqliteHelper.ExcuteNonQuery(sqlite_conn, "update LocalWorkFolder set IsValid = 1 where ID = @ID", new SQLiteParameter[] {
                Common.KDSqliteHelper.CreateInParameter("@ID",DbType.Int32,id)
            });

            Common.KDSqliteHelper.ExcuteNonQuery(sqlite_conn, "update LocalFile set IsRecycle = 1 where PathID = @ID and IsRecycle=2", new SQLiteParameter[] {
                Common.KDSqliteHelper.CreateInParameter("@ID",DbType.Int32,id)
            });
        }


        /// <summary>
        /// Returns true when another row, meaning one with a different ID, has exactly this
        /// FolderPath. The match is by exact string, so "D:\Work" and "D:\Work\" are different
        /// paths. A query error counts as no duplicate.
        /// </summary>
        private bool CheckPathIsDuplicate(int id, string folderPath)
        {
            object str = null;
            try
            {
                var sqlite_conn = Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.LocalWorkFolderDB);
                str = Common.KDSqliteHelper.ExecuteScalar(sqlite_conn, "select 1 from LocalWorkFolder where FolderPath = @FolderPath and ID != @ID", new SQLiteParameter[] {
                Common.KDSqliteHelper.CreateInParameter("@ID",DbType.Int32,id),
                Common.KDSqliteHelper.CreateInParameter("@FolderPath",DbType.String,folderPath)
                });
            }
            catch
            {

            }

            if (str != null)
            {
                return true;
            }

            return false;
        }

        public int GetFileNameCount(string filename)
        {
            object c = 0;
            try
            {
                var sqlite_conn = Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.LocalWorkFolderDB);

                // Counts folders whose path ends with the given text. "Work" matches both
                // "D:\Work" and "D:\MyWork". In SQLite, LIKE ignores ASCII case, and a % or _ in
                // the text acts as a wildcard. Any error returns 0.
                c = Common.KDSqliteHelper.ExecuteScalar(sqlite_conn, "select count(*) from LocalWorkFolder where folderpath like '%' || @FileName", new SQLiteParameter[] {
                Common.KDSqliteHelper.CreateInParameter("@FileName",DbType.String,filename)
                });
            }
            catch (Exception e)
            {

            }

            return Convert.ToInt32(c);
        }

        /// <summary>
        /// 获取WORD笔记本ID
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public int GetWordFolderID(string fileName)
        {
            object c = 0;
            try
            {
                var sqlite_conn = Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.LocalWorkFolderDB);
                // The lookup needs an exact FolderPath match. If no row matches, ExecuteScalar
                // returns null and Convert.ToInt32 turns it into 0, and errors also give 0. Add
                // and AddFolder pass this ID to GetLocalWorkInfo.
                c = Common.KDSqliteHelper.ExecuteScalar(sqlite_conn, "select ID from LocalWorkFolder where FolderPath=@Name", new SQLiteParameter[] {
                Common.KDSqliteHelper.CreateInParameter("@Name",DbType.String,fileName)
                });
            }
            catch (Exception e)
            {

            }

            return Convert.ToInt32(c);
        }

        /// <summary>
        /// 获取所有的有效工作空间
        /// </summary>
        /// <returns></returns>
        public List<LocalWorkFolderModel> GetNoAll()
        {
            List<LocalWorkFolderModel> list;
            try
            {
                list = new List<LocalWorkFolderModel>();
                // Only folders with IsValid 1 are listed, newest first. Unlike GetAllWorkSpace, an
                // error here returns null, so callers must check for it.
                list = Common.DtConverToList.DataTableToList<LocalWorkFolderModel>(Common.KDSqliteHelper.ExecuteDataTable(Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.LocalWorkFolderDB), @"select * from LocalWorkFolder where IsValid =1  order by CreateTime desc"));

            }
            catch
            {
                list = null;
            }
            return list;

        }

        /// <summary>
        /// 获取有效工作空间中文件的总数
        /// </summary>
        /// <returns></returns>
        public int GetSumCount()
        {
            try
            {
                List<LocalWorkFolderModel> list = new List<LocalWorkFolderModel>();
                // The total counts supported files on disk, found through
                // Folder.GetAllSupportedFilesInFolder for each valid folder. It does not add up
                // the stored FileCount values. One unreadable folder makes the whole result 0.
                list = Common.DtConverToList.DataTableToList<LocalWorkFolderModel>(Common.KDSqliteHelper.ExecuteDataTable(Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.LocalWorkFolderDB), @"select * from LocalWorkFolder where IsValid =1  order by CreateTime desc"));

                int sum = 0;
                foreach (var item in list)
                {
                    int count = WpfForm.Folder.Folder.GetAllSupportedFilesInFolder(item.FolderPath).Count();
                    sum = sum + count;
                }
                return sum;
            }
            catch
            {
                return 0;
            }


        }

        public string GetName(string workspacePartName)
        {
            // Returns the name of the newest valid folder that starts with the given text, so
            // "Work" can return "Work (2)". With no match, Convert.ToString on null gives an empty
            // string. Errors are not caught.
            var str = Convert.ToString(Common.KDSqliteHelper.ExecuteScalar(Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.LocalWorkFolderDB), @"select name from LocalWorkFolder where IsValid=1 and name like @Name || '%' order by createtime desc", new SQLiteParameter[] {
                Common.KDSqliteHelper.CreateInParameter("@Name", DbType.String, workspacePartName)
            }));

            return str;
        }

        public LocalWorkFolderModel GetLocalWorkInfo(int id)
        {
            LocalWorkFolderModel item = new LocalWorkFolderModel();
            try
            {
                // An exception gives a new, empty model rather than null, so callers such as Add
                // and AddFolder always receive an object.
                item = Common.DtConverToList.ConvertToEntity<LocalWorkFolderModel>(Common.KDSqliteHelper.ExecuteDataTable(Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.LocalWorkFolderDB), @"select * from LocalWorkFolder where ID=@ID", new SQLiteParameter[] {
                Common.KDSqliteHelper.CreateInParameter("@ID", DbType.Int32, id)
            }));
            }
            catch
            {
                item = new LocalWorkFolderModel();
            }
            return item;
        }
        #region  实现无效数据的检查问题

        /// <summary>
        /// Returns IsValid of another row with the same path, which is 1 for active and 0 for
        /// disabled. No match or an error also gives 0, so Add calls this only after
        /// CheckPathIsDuplicate has found such a row.
        /// </summary>
        private int CheckPathIsValid(int id, string folderPath)
        {
            object str = null;
            try
            {
                var sqlite_conn = Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.LocalWorkFolderDB);
                str = Common.KDSqliteHelper.ExecuteScalar(sqlite_conn, "select IsValid from LocalWorkFolder where FolderPath = @FolderPath and ID != @ID", new SQLiteParameter[] {
                Common.KDSqliteHelper.CreateInParameter("@ID",DbType.Int32,id),
                Common.KDSqliteHelper.CreateInParameter("@FolderPath",DbType.String,folderPath)
                });
            }
            catch
            {

            }

            return Convert.ToInt32(str);
        }
        #endregion
    }
}
