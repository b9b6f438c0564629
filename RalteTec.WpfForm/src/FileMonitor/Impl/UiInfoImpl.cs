/*
 * Reads the local work-folder SQLite database and turns its LocalWorkFolder, LocalFile,
 * LocalFileMarks and AllMarks rows into per-folder lists of file items, each carrying its marks,
 * for the UI. It also imports rows from an older database file and from a recent-files XML file.
 * The read methods follow one pattern: load folder rows, load the files under each folder, then
 * for each file run one query for its MarkID links and one AllMarks query per link. The paged
 * GetAll hands off to the unpaged GetAll when isAll is true, and GetInfo falls back to GetNoSql
 * when its query text ends up empty. Both import methods insert inside a transaction and delete
 * the source file only once committed is 1.
 */
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.Model;
using RalteTec.Model.FileMonitor;
using RalteTec.WpfForm.FileMonitor.Interface;
using RalteTec.WpfForm.PublicClass;
using TalleFen;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;


namespace RalteTec.WpfForm.FileMonitor.Impl
{
    /// <summary>
    /// Holds no fields. Each database method gets its own connection from
    /// KDSqliteHelper.GetConnection, so calls share no state and can run in any order.
    /// </summary>
    public class UiInfoImpl : IUiInfo
    {
        /// <summary>
        /// 获取所有已经备份过的文件
        /// </summary>
        /// <returns></returns>
        public List<FileFolderWithFilelist> GetAllBackupFiles()
        {
            // The same connection serves the single query below. All grouping and sorting
            // afterwards happens in memory over the returned table.
            SQLiteConnection conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            // Joins each file to its work folder and keeps files with IsRecycle = 1 and a non-null
            // ThumbNail in folders with IsValid = 1. Each row carries the file columns plus the
            // folder's ID, Name, FileCount, CreateTime and FolderPath, so one row holds enough to
            // build both the folder and the file item.
            var dt = KDSqliteHelper.ExecuteDataTable(conn, @"select lf.*, lwf.Id as WorkFolderID, lwf.Name as WorkFolderName, lwf.FileCount, CreateTime, lwf.FolderPath as LocalWorkFolderPath
                    from LocalFile lf 
                    inner join LocalWorkFolder lwf on lf.PathId = lwf.Id
                    where lf.IsRecycle = 1 and lwf.IsValid=1 and lf.ThumbNail is not null order by CreateTime desc");
            List<FileFolderWithFilelist> wordFolders = new List<FileFolderWithFilelist>();
            // The first pass creates one folder entry per distinct WorkFolderID, taking its fields
            // from the first row seen for that ID. For example, rows with folder IDs 3, 5, 3 yield
            // two entries, 3 then 5.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (!wordFolders.Any(s => s.WorkFolderID == dt.Rows[i]["WorkFolderID"].ToLong()))
                {
                    FileFolderWithFilelist WordFolders = new FileFolderWithFilelist { WorkFolderID = dt.Rows[i]["WorkFolderID"].ToLong(), WorkFolderName = dt.Rows[i]["WorkFolderName"].ToString(), FileCount = dt.Rows[i]["FileCount"].ToLong(), CreatTime = dt.Rows[i]["CreateTime"].ToDateTime() };
                        wordFolders.Add(WordFolders);

                }
            }

            // The second pass rescans every row for each folder and keeps the rows whose
            // WorkFolderID matches. Every row therefore lands in exactly one folder's list.
            foreach (var wordFolder in wordFolders)
            {
                List<LocalFileItemWithMarksInfo> localFileItemWithMarksInfoList = new List<LocalFileItemWithMarksInfo>();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (dt.Rows[i]["WorkFolderID"].ToLong() == wordFolder.WorkFolderID) {
                        // The values are converted through the ToLong, ToDateTime and ToString
                        // helpers. FileSize stays a string, which is the form GetFileSize
                        // produces.
                        LocalFileItemWithMarksInfo localFileItemWithMarksInfo = new LocalFileItemWithMarksInfo { ID = dt.Rows[i]["ID"].ToLong(), FileCreateDatetime = dt.Rows[i]["FileCreateDatetime"].ToDateTime(), FileMD5 = dt.Rows[i]["FileMD5"].ToString(), FileModifyDatetime = dt.Rows[i]["FileModifyDatetime"].ToDateTime(), FileName = dt.Rows[i]["FileName"].ToString(), FileSize = dt.Rows[i]["FileSize"].ToString(), FileType = dt.Rows[i]["FileType"].ToString(), IdentityCode = dt.Rows[i]["IdentityCode"].ToString(), LocalWorkFolderPath = dt.Rows[i]["LocalWorkFolderPath"].ToString() };
                        localFileItemWithMarksInfo.Smiles = dt.Rows[i]["Smiles"].ToString();
                        localFileItemWithMarksInfo.ThumbNail = dt.Rows[i]["ThumbNail"].ToString();
                        localFileItemWithMarksInfoList.Add(localFileItemWithMarksInfo);
                    }
                }

                // Files are re-sorted by FileCreateDatetime, newest first. This ordering does not
                // depend on the CreateTime order the SQL returned.
                var localList = localFileItemWithMarksInfoList.OrderByDescending(p => p.FileCreateDatetime).ToList();
                wordFolder.FileList = localList;
            }
            // Folders are sorted by CreatTime, newest first. OrderByDescending is stable, so
            // folders with equal times keep their first-seen order.
            return wordFolders.OrderByDescending(p => p.CreatTime).ToList();

        }

        /// <summary>
        /// Counts with the same join and filters as GetAllBackupFiles except the ThumbNail
        /// condition. Files without a thumbnail are therefore counted here but not listed there.
        /// </summary>
        public int GetAllNeedBackupFilesCount()
        {
            // The scalar is turned into text and parsed. A null result or text that is not an
            // integer fails TryParse, and the method then returns 0 instead of throwing.
            if (!int.TryParse((KDSqliteHelper.ExecuteScalar(KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB),@"select count(1) as AllNeedBackupCount
                    from LocalFile lf 
                    inner join LocalWorkFolder lwf on lf.PathId = lwf.Id
                    where lf.IsRecycle = 1 and lwf.IsValid=1 order by CreateTime desc"))?.ToString(),out int result)) 
            {
                return 0;
            }

            return result;
        }

        /// <summary>
        /// Builds the full, unpaged listing for one work folder. It loads the LocalWorkFolder rows
        /// whose ID equals id, then that folder's files with IsRecycle = 1 ordered by newest
        /// modification time, then each file's marks. If any step throws, the whole result is
        /// replaced by an empty list, so callers never get a partial listing.
        /// </summary>
        public List<FileFolderWithFilelist> GetAll(int id)
        {
            List<FileFolderWithFilelist> fileFolder = new List<FileFolderWithFilelist>();
            FileFolderWithFilelist localWorkFolder = null;
            List<LocalFileItemWithMarksInfo> localFileItemWith = null;
            LocalFileItemWithMarksInfo localFileItemWithMarksInfo = null;
            List<LocalFileMarksModel> localFileMarksModelList = null;
            List<AllMarksModel> allMarksModelList = new List<AllMarksModel>();
            AllMarksModel allMarksModel = null;
            try
            {
                var conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
                List<LocalWorkFolderModel> localFolderModelListList = new List<LocalWorkFolderModel>();
                var localFolderModelDB = new LocalWorkFolderDBImpl();
                // The integer id is inserted into the SQL as its decimal text. An id with no
                // matching row gives an empty loop and an empty result.
                localFolderModelListList = KDSqliteHelper.ExecuteDataTable(conn, "select * from LocalWorkFolder where ID=" + id.ToString() + "  ").DataTableToList<LocalWorkFolderModel>();
                foreach (var localFolderModelList in localFolderModelListList)
                {
                    localFileItemWith = new List<LocalFileItemWithMarksInfo>();

                    List<LocalFileModel> localFileModelList = new List<LocalFileModel>();
                    localWorkFolder = new FileFolderWithFilelist();
                    LocalFileModel localFileModel = new LocalFileModel();
                    // Files are matched on PathId equal to the folder's ID. The SQL ordering by
                    // FileModifyDatetime descending is kept because no in-memory sort follows.
                    foreach (var LocalFile in KDSqliteHelper.ExecuteDataTable(conn, "select * from LocalFile where PathId=" + localFolderModelList.ID + " and IsRecycle=1  order by FileModifyDatetime desc").DataTableToList<LocalFileModel>())
                    {

                        localFileItemWithMarksInfo = new LocalFileItemWithMarksInfo();
                        localFileItemWithMarksInfo.ID = LocalFile.ID;
                        localFileItemWithMarksInfo.FileName = LocalFile.FileName;
                        localFileItemWithMarksInfo.FileModifyDatetime = LocalFile.FileModifyDatetime;
                        localFileItemWithMarksInfo.FileMD5 = LocalFile.FileMD5;
                        localFileItemWithMarksInfo.IdentityCode = LocalFile.IdentityCode;
                        localFileItemWithMarksInfo.FileCreateDatetime = LocalFile.FileCreateDatetime;
                        localFileItemWithMarksInfo.Smiles = LocalFile.Smiles;
                        localFileItemWithMarksInfo.ThumbNail = LocalFile.ThumbNail;
                        // Convert.ToInt32 throws when PathId is outside the int range. That
                        // exception reaches the outer catch and empties the whole result.
                        localFileItemWithMarksInfo.PathId = Convert.ToInt32(LocalFile.PathId);
                        // ToUpper throws on a null FileType, which likewise empties the result.
                        // For example, "png" is stored as "PNG".
                        localFileItemWithMarksInfo.FileType = LocalFile.FileType.ToUpper();
                        localFileItemWithMarksInfo.FileSize = LocalFile.FileSize;
                        localFileItemWithMarksInfo.LocalWorkFolderPath = localFolderModelList.FolderPath;
                        // Only link rows with IsRecycle = 1 count as attached marks for this file.
                        localFileMarksModelList = KDSqliteHelper.ExecuteDataTable(conn, "select MarkID from LocalFileMarks where FileId=" + LocalFile.ID + " and IsRecycle=1").DataTableToList<LocalFileMarksModel>();
                        allMarksModelList = new List<AllMarksModel>();
                        foreach (var Marks in localFileMarksModelList)
                        {

                            // Fetches the AllMarks row for the link, limited to rows with
                            // RefNumber > 0. Whatever ConvertToEntity returns is added, so
                            // Marks_List gets one entry per link row.
                            DataTable dtMarks = KDSqliteHelper.ExecuteDataTable(conn, "select * from AllMarks where ID=" + Marks.MarkID + " and RefNumber>0");
                            allMarksModel = new AllMarksModel();
                            allMarksModel = dtMarks.ConvertToEntity<AllMarksModel>();
                            allMarksModelList.Add(allMarksModel);
                        }

                        // The item is added to the list before Marks_List is assigned. This works
                        // because the list holds the same object, so the assignment is visible
                        // through it.
                        localFileItemWith.Add(localFileItemWithMarksInfo);
                        localFileItemWithMarksInfo.Marks_List = allMarksModelList;
                    }
                    // FileCount is the column stored on the folder row, not the number of items
                    // collected in FileList.
                    localWorkFolder.FileCount = localFolderModelList.FileCount;
                    localWorkFolder.WorkFolderID = localFolderModelList.ID;
                    localWorkFolder.WorkFolderName = localFolderModelList.Name;
                    localWorkFolder.FileList = localFileItemWith;
                    fileFolder.Add(localWorkFolder);
                }
            }
            catch (Exception)
            {
                fileFolder = new List<FileFolderWithFilelist>();
            }

            return fileFolder;
        }
        /// <summary>
        /// Searches files by name fragments and mark texts, then groups the hits by work folder.
        /// Each fileName entry must occur in FileName and each title Marks text must occur in
        /// Marks, all joined with AND and with IsRecycle != 0 on the v_LocalMarks view. With no
        /// filters at all, it lists every LocalFile with IsRecycle = 1. Exceptions are swallowed,
        /// and the folders added so far are returned.
        /// </summary>
        public List<FileFolderWithFilelist> GetInfo(List<string> fileName, List<AllMarksModel> title, bool IsSmiles,List<object> elements)
        {
            SQLiteConnection conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            List<FileFolderWithFilelist> fileFolder = new List<FileFolderWithFilelist>();
            FileFolderWithFilelist localWorkFolder = null;
            LocalFileItemWithMarksInfo localFileItemWithMarksInfo = null;
            List<LocalFileItemWithMarksInfo> localFileItemWith = null;
            List<LocalFileModel> localFileModelList = new List<LocalFileModel>();
            LocalWorkFolderModel localFolderModelList = null;
            List<LocalFileMarksModel> localFileMarksModelList = null;
            AllMarksModel allMarksModel = null;
            List<AllMarksModel> allMarksModelList = new List<AllMarksModel>();
            List<v_LocalMarksModel> LocalSmilesModelList = new List<v_LocalMarksModel>();
            try
            {
               
                string strWork = "";
                List<SQLiteParameter> workParameters = new List<SQLiteParameter>();
                // For example, fileName ["ab", "cd"] builds "select * from v_LocalMarks where
                // FileName like '%' || @fileName0 || '%' and IsRecycle!=0 and FileName like '%' ||
                // @fileName1 || '%'". The user's text travels only in parameters.
                for (int j = 0; j < fileName.Count; j++)
                {
                    if (j == 0)
                    {
                        strWork += "select * from v_LocalMarks where FileName  like " + "'%' || @fileName" + j + " || '%'" + " and IsRecycle!=0 ";
                    }
                    else
                    {
                        strWork += " and  FileName like " + "'%' || @fileName" + j + " || '%'";
                    }
                    // A null fragment is bound as "", which turns its clause into '%%' and matches
                    // every name.
                    workParameters.Add(KDSqliteHelper.CreateInParameter("@fileName" + j, DbType.String, fileName[j] ?? ""));
                }

                // Mark clauses are appended after any name clauses, so both kinds of filter must
                // hold together.
                for (int k = 0; k < title.Count; k++)
                {
                    if (k == 0)
                    {
                        // With no name fragments the tag clause has to open the SELECT itself. In
                        // that case the IsRecycle!=0 condition is added here.
                        if(fileName.Count <= 0)
                        {
                            strWork += "select * from v_LocalMarks where Marks like " + "'%' || @marks" + k + " || '%' " + " and IsRecycle!=0 ";
                        }
                        else
                        {
                            strWork += " and  Marks like " + "'%' || @marks" + k + " || '%'";
                        }
                        
                    }
                    else
                    {
                        strWork += " and  Marks like " + "'%' || @marks" + k + " || '%'";
                    }
                    // A null Marks text is bound as "", so that clause matches any row.
                    workParameters.Add(KDSqliteHelper.CreateInParameter("@marks" + k, DbType.String, title[k].Marks ?? ""));
                }

                string strLocalMarkName = "";
                // The view is queried only when at least one filter exists. Without filters, the
                // else branch lists files directly.
                if (fileName.Count > 0 || title.Count > 0)
                {
                    LocalSmilesModelList = KDSqliteHelper.ExecuteDataTable(conn, strWork, workParameters.ToArray()).DataTableToList<v_LocalMarksModel>();

                    // Builds an ID list from the view hits, for example "select * from LocalFile
                    // where ID=4 or ID=9". A repeated ID only repeats an OR term, and each
                    // LocalFile row is still returned once. This query does not add an IsRecycle
                    // filter.
                    for (int i = 0; i < LocalSmilesModelList.Count; i++)
                    {
                        if (i == 0)
                        {
                            strLocalMarkName += "select * from LocalFile where ID=" + LocalSmilesModelList[i].ID;
                        }
                        else
                        {
                            strLocalMarkName += " or ID=" + LocalSmilesModelList[i].ID;
                        }

                    }

                    

                }
                else
                {
                    strLocalMarkName = "select * from LocalFile where IsRecycle=1";
                }

                // The text is empty only when filters were given but the view returned no rows. In
                // that case GetNoSql returns the folders with no file lists.
                if (!string.IsNullOrEmpty(strLocalMarkName))
                {
                    localFileModelList = KDSqliteHelper.ExecuteDataTable(conn, strLocalMarkName).DataTableToList<LocalFileModel>();
                    
                }
                else
                {
                    return GetNoSql();
                }

                if (IsSmiles)
                {
                    List<LocalSmilesModel> localSmilesModel = new List<LocalSmilesModel>();

                    foreach (var localFileModel in localFileModelList)
                    {
                        LocalSmilesModel temp = new LocalSmilesModel();
                        temp.CreateTime = localFileModel.FileCreateDatetime.ToString("yyyy-MM-dd HH:mm:ss");
                        temp.FileLength =localFileModel.FileSize.ToInt();
                        temp.FilePath = localFileModel.ID.ToString();
                        temp.Smiles = localFileModel.Smiles;
                        temp.PicPath = "";
                        localSmilesModel.Add(temp);
                    } 

                    var localFileModelListNew = new List<LocalFileModel>();

                    foreach (var item in localFileModelList)
                    {
                        if(localSmilesModel.FirstOrDefault(s => s.FilePath == item.ID.ToString()) != null)
                        {
                            localFileModelListNew.Add(item);
                        }                        
                    }

                    localFileModelList = localFileModelListNew;
                }

                // Compare treats files with the same PathId as equal, so this loop runs once per
                // folder, in the order each folder first appears among the files.
                foreach (var distinctFile in localFileModelList.Distinct(new Compare()).ToList())
                {
                    localFileItemWith = new List<LocalFileItemWithMarksInfo>();
                    localFolderModelList = new LocalWorkFolderModel();
                    localWorkFolder = new FileFolderWithFilelist();
                    // Loads the folder row only if it has IsValid = 1. The PathId is placed in the
                    // SQL as quoted text.
                    localFolderModelList = KDSqliteHelper.ExecuteDataTable(conn, "select * from LocalWorkFolder where ID='" + distinctFile.PathId + "' and IsValid=1 order by CreateTime desc").ConvertToEntity<LocalWorkFolderModel>();
                    localWorkFolder.FileCount = localFolderModelList.FileCount;
                    localWorkFolder.WorkFolderID = localFolderModelList.ID;
                    localWorkFolder.WorkFolderName = localFolderModelList.Name;
                    // Rescans all matched files and keeps those in this folder. For example, files
                    // with PathId 2, 7, 2 produce folder 2 with two items, then folder 7 with one.
                    foreach (var LocalFile in localFileModelList)
                    {
                        if (localFolderModelList.ID == LocalFile.PathId)
                        {
                            localFileItemWithMarksInfo = new LocalFileItemWithMarksInfo();
                            localFileItemWithMarksInfo.FileCreateDatetime = LocalFile.FileCreateDatetime;
                            localFileItemWithMarksInfo.FileMD5 = LocalFile.FileMD5;
                            localFileItemWithMarksInfo.FileModifyDatetime = LocalFile.FileModifyDatetime;
                            localFileItemWithMarksInfo.FileName = LocalFile.FileName;
                            localFileItemWithMarksInfo.FileSize = LocalFile.FileSize;
                            localFileItemWithMarksInfo.FileType = LocalFile.FileType.ToUpper();
                            localFileItemWithMarksInfo.ID = LocalFile.ID;
                            localFileItemWithMarksInfo.IdentityCode = LocalFile.IdentityCode;
                            localFileItemWithMarksInfo.PathId = Convert.ToInt32(LocalFile.PathId);
                            localFileItemWithMarksInfo.Smiles = LocalFile.Smiles;
                            localFileItemWithMarksInfo.ThumbNail = LocalFile.ThumbNail;
                            localFileItemWithMarksInfo.LocalWorkFolderPath = localFolderModelList.FolderPath;
                            // Mark loading repeats the per-file pattern used by GetAll: one link
                            // query, then one AllMarks query for each link.
                            localFileMarksModelList = KDSqliteHelper.ExecuteDataTable(conn, "select MarkID from LocalFileMarks where FileId = " + LocalFile.ID + " and IsRecycle=1").DataTableToList<LocalFileMarksModel>();
                            allMarksModelList = new List<AllMarksModel>();
                            foreach (var Marks in localFileMarksModelList)
                            {

                                DataTable dtMarks = KDSqliteHelper.ExecuteDataTable(conn, "select * from AllMarks where ID=" + Marks.MarkID + " and RefNumber>0");
                                allMarksModel = new AllMarksModel();
                                allMarksModel = dtMarks.ConvertToEntity<AllMarksModel>();
                                  
                                allMarksModelList.Add(allMarksModel);
                            }

                            localFileItemWithMarksInfo.Marks_List = allMarksModelList;

                            localFileItemWith.Add(localFileItemWithMarksInfo);
                        }
                    }
                    localWorkFolder.FileList = localFileItemWith;
                    fileFolder.Add(localWorkFolder);
                }
            }
            catch
            {
            }
            // Holds whatever folders were added before any exception, which may be none.
            return fileFolder;
        }

        /// <summary>
        /// Defines equality by PathId alone, and the hash comes from PathId to match. Distinct
        /// therefore keeps the first file from each folder.
        /// </summary>
        class Compare : IEqualityComparer<LocalFileModel>
        {
            public bool Equals(LocalFileModel x, LocalFileModel y)
            {
                return x.PathId == y.PathId;
            }
            public int GetHashCode(LocalFileModel obj)
            {
                return obj.PathId.GetHashCode();
            }
        }

        /// <summary>
        /// Moves data from an older database at DBPath into the current one. It reads all
        /// GLocalPath and GLocalFile rows, inserts the folders first and then the files, each file
        /// linked to its folder by path, and deletes the old file only after the insert commits. If
        /// DBPath does not exist, it returns at once; other failures are swallowed.
        /// </summary>
        public void CopyOldDBDataToNewDB(string DBPath)
        {
            if (!File.Exists(DBPath))
            {
                return;
            }

            SQLiteConnection oldConn = KDSqliteHelper.GetConnection("Data Source=" + DBPath + ";Pooling=true;FailIfMissing=false");
            // Stays -1 unless the loop finishes and the commit path is reached. Only the value 1
            // allows the old file to be deleted.
            int committed = -1;
            try
            {
                List<GLocalFileModel> oldFileList = new List<GLocalFileModel>();
                List<GLoaclPathModel> oldPathList = new List<GLoaclPathModel>();
                oldFileList = KDSqliteHelper.ExecuteDataTable(oldConn, "select * from GLocalFile").DataTableToList<GLocalFileModel>();
                oldPathList = KDSqliteHelper.ExecuteDataTable(oldConn, "select * from GLocalPath").DataTableToList<GLoaclPathModel>();
                // The old connection is closed and disposed once both tables have been read into
                // memory. Nothing after this point uses it.
                oldConn.Close();
                oldConn.Dispose();

                var conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
                using (var transaction = KDSqliteHelper.GetTransaction(conn))
                {
                    try
                    {
                        foreach (GLoaclPathModel folder in oldPathList)
                        {
                            // Folders must be inserted first so the file lookups below can find
                            // them. Name is the last path segment, for example "C:\data\proj"
                            // gives "proj"; a path ending in a separator gives "".
                            KDSqliteHelper.Execute(conn, transaction, "insert into LocalWorkFolder(Name, FileCount, FolderPath) values (@Name, @FileCount, @FolderPath)",
                                KDSqliteHelper.CreateInParameter("@Name", DbType.String, Path.GetFileName(folder.FolderPath)),
                                KDSqliteHelper.CreateInParameter("@FileCount", DbType.Int32, folder.FileCount),
                                KDSqliteHelper.CreateInParameter("@FolderPath", DbType.String, folder.FolderPath));
                        }

                        foreach (GLocalFileModel file in oldFileList)
                        {
                            // Finds the new folder whose FolderPath equals the file's directory,
                            // for example "C:\data\proj\a.dat" gives "C:\data\proj". If no folder
                            // matches, Rows[0] throws, and the catch rolls back the whole import.
                            int pathId = Convert.ToInt32(KDSqliteHelper.ExecuteDataTable(conn, "select * from LocalWorkFolder where FolderPath = @Name",
                                KDSqliteHelper.CreateInParameter("@Name", DbType.String, Path.GetDirectoryName(file.FilePath))).Rows[0]["Id"]);
                            // Reads each file from disk for its MD5 and size, so a missing or
                            // unreadable file makes the hash throw and rolls the import back.
                            // FileType loses its dots (".png" becomes "png"). IdentityCode is a
                            // fresh 32-character GUID, and FileCreateDatetime is the import time.
                            // ThumbNail is stored as null, which keeps these rows out of
                            // GetAllBackupFiles.
                            KDSqliteHelper.Execute(conn, transaction, "insert into LocalFile(FileName, FileMD5,FileType, IdentityCode,FileCreateDatetime,Smiles,ThumbNail,PathId,FileSize) values (@FileName, @FileMD5,@FileType, @IdentityCode,@FileCreateDatetime,@Smiles,@ThumbNail,@PathId,@FileSize)",
                                KDSqliteHelper.CreateInParameter("@FileName", DbType.String, Path.GetFileName(file.FilePath)),
                                KDSqliteHelper.CreateInParameter("@FileMD5", DbType.String, GetMD5HashFromFile(file.FilePath)),
                                KDSqliteHelper.CreateInParameter("@FileType", DbType.String, file.FileType.Replace(".", "")),
                                KDSqliteHelper.CreateInParameter("@IdentityCode", DbType.String, Guid.NewGuid().ToString("N")),
                                KDSqliteHelper.CreateInParameter("@FileCreateDatetime", DbType.DateTime, DateTime.Now),
                                KDSqliteHelper.CreateInParameter("@Smiles", DbType.String, file.Smiles),
                                KDSqliteHelper.CreateInParameter("@ThumbNail", DbType.String, DBNull.Value),
                                KDSqliteHelper.CreateInParameter("@PathId", DbType.Int32, pathId),
                                KDSqliteHelper.CreateInParameter("@FileSize", DbType.String, GetFileSize(file.FilePath)));
                        }

                        committed = 1;
                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        // After a rollback, committed stays -1 and the old database file is kept.
                        transaction.Rollback();
                    }
                }

                if (committed == 1)
                {
                    File.Delete(DBPath);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the file's MD5 as lowercase hex while holding DrawFileUtil.LockReadObject, so it
        /// does not read at the same time as other code that takes that lock. Any failure is
        /// rethrown as a plain Exception whose message carries the original text.
        /// </summary>
        public static string GetMD5HashFromFile(string fileName)
        {
            lock (DrawFileUtil.LockReadObject)
            {
                try
                {
                    // The file is opened with read-write access. A file that cannot be opened for
                    // writing therefore fails here, even though the code only reads it.
                    using (FileStream fileStream = File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                        byte[] hash = md5.ComputeHash(fileStream);
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < hash.Length; i++)
                        {
                            // Each byte becomes two lowercase hex digits, so the 16-byte MD5 gives
                            // a 32-character string.
                            sb.Append(hash[i].ToString("x2"));
                        }
                        return sb.ToString();
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("GetMD5HashFromFile() fail,error:" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Formats a file's length in kilobytes, always rounded up. For example, 1500 bytes is
        /// 1.46, which becomes "2 KB"; 0 bytes gives "0 KB". Any exception, such as a missing file,
        /// gives "-".
        /// </summary>
        public static string GetFileSize(string path)
        {
            string size = "";
            try
            {
                FileInfo fileInfo = new FileInfo(path);
                size = Math.Ceiling(fileInfo.Length / 1024d).ToString() + " KB";
            }
            catch (Exception)
            {
                size = "-";
            }
            return size;
        }

        /// <summary>
        /// Builds folder entries with no FileList from the models LocalWorkFolderDBImpl.GetNoAll
        /// returns. GetInfo returns these when a search finds nothing. An exception leaves the
        /// entries added so far.
        /// </summary>
        private  List<FileFolderWithFilelist> GetNoSql()
        {
            List<FileFolderWithFilelist> fileFolder = new List<FileFolderWithFilelist>();
            
            try
            {
                FileFolderWithFilelist localWorkFolder = null;
                List<LocalWorkFolderModel> localFolderModelList = new List<LocalWorkFolderModel>();
                var localFolderModel = new LocalWorkFolderDBImpl();
                localFolderModelList = localFolderModel.GetNoAll();
                foreach (var item in localFolderModelList)
                {
                    localWorkFolder = new FileFolderWithFilelist();
                    localWorkFolder.FileCount = item.FileCount;
                    localWorkFolder.WorkFolderID = item.ID;
                    localWorkFolder.WorkFolderName = item.Name;
                    fileFolder.Add(localWorkFolder);
                }
            }
            catch (Exception)
            {
                
            }
            return fileFolder;
        }

        /// <summary>
        /// Imports recent-file entries from the XML at path into RecentOpenFiles within one
        /// transaction, and deletes the XML afterwards when committed is 1. A missing file does
        /// nothing. Any load or parse error is swallowed, and the file is left in place.
        /// </summary>
        public void CopyXML(string path)
        {
            var conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            try
            {
                int committed = 0;
                System.Xml.XmlDocument recentXml = new System.Xml.XmlDocument();
                if (File.Exists(path))
                {
                    List<OpenRecentFileModel> list = new List<OpenRecentFileModel>();
                    recentXml.Load(path);
                    // Reads the children of the root element named FileList. If there is no such
                    // root, this selects null and throws. A child that is not an element fails the
                    // XmlElement cast.
                    foreach (System.Xml.XmlElement node in recentXml.SelectSingleNode("FileList").ChildNodes)
                    {
                        OpenRecentFileModel model = new OpenRecentFileModel();
                        var childNodes = node.ChildNodes;
                        // Each entry's first child gives the FileName and its second gives the
                        // FilePath. An entry with fewer than two children throws before anything
                        // is inserted.
                        model.FileName = childNodes.Item(0).InnerText;
                        model.FilePath = childNodes.Item(1).InnerText;
                        list.Add(model);
                    }

                    using (var transaction = KDSqliteHelper.GetTransaction(conn))
                    {
                        try
                        {
                            foreach (OpenRecentFileModel item in list)
                            {
                                KDSqliteHelper.Execute(conn, transaction, "insert into RecentOpenFiles (FileName, FilePath) values (@FileName, @FilePath)",
                                    KDSqliteHelper.CreateInParameter("@FileName", DbType.String, item.FileName),
                                    KDSqliteHelper.CreateInParameter("@FilePath", DbType.String, item.FilePath));
                                // committed becomes 1 once any row is inserted, and the rollback path
                                // resets it to 0.
                                committed = 1;
                            }
                            transaction.Commit();
                            committed = 1;
                        }
                        catch
                        {
                            transaction.Rollback();
                            committed = 0;
                        }
                    }
                    // The XML file is deleted only while committed is 1, which happens when the insert
                    // committed.
                    if (committed == 1)
                    {
                        File.Delete(path);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns one page of a folder's files, or the full listing when isAll is true. The page
        /// holds up to pageCount files modified strictly before lastTime, newest first. Passing the
        /// last item's FileModifyDatetime as the next lastTime moves to the following page. Any
        /// exception gives an empty list.
        /// </summary>
        public List<FileFolderWithFilelist> GetAll(int localWorkFolderId, bool isAll, int pageCount, DateTime lastTime)
        {
            SQLiteConnection conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            List<FileFolderWithFilelist> fileFolder = new List<FileFolderWithFilelist>();
            FileFolderWithFilelist localWorkFolder = null;
            List<LocalFileItemWithMarksInfo> localFileItemWith = null;
            LocalFileItemWithMarksInfo localFileItemWithMarksInfo = null;
            List<LocalFileMarksModel> localFileMarksModelList = null;
            List<AllMarksModel> allMarksModelList = new List<AllMarksModel>();
            AllMarksModel allMarksModel = null;
            try
            {
                if (isAll)
                {
                    // The unpaged overload filters on IsRecycle = 1 and has no limit. This paged
                    // query applies neither of those.
                    return GetAll(localWorkFolderId);
                }

                List<LocalWorkFolderModel> localFolderModelListList = new List<LocalWorkFolderModel>();
                var localFolderModelDB = new LocalWorkFolderDBImpl();
                localFolderModelListList = KDSqliteHelper.ExecuteDataTable(conn, "select * from LocalWorkFolder where ID=" + localWorkFolderId.ToString() + "  ").DataTableToList<LocalWorkFolderModel>();
                foreach (var localFolderModelList in localFolderModelListList)
                {
                    localFileItemWith = new List<LocalFileItemWithMarksInfo>();

                    List<LocalFileModel> localFileModelList = new List<LocalFileModel>();
                    localWorkFolder = new FileFolderWithFilelist();
                    LocalFileModel localFileModel = new LocalFileModel();

                    string strLocalFile = "";
                    System.Data.DataTable dtDB = null;
                    // pageCount is placed into the SQL as text. In SQLite, LIMIT 0 returns no rows
                    // and a negative limit returns all rows.
                    strLocalFile = "select * from localfile where pathid=@pathid and filemodifydatetime < @lastTime order by  filemodifydatetime desc " + " limit " + pageCount;
                    // The pathid parameter is the requested folder id, which equals the ID of the
                    // folder row being processed.
                    dtDB = KDSqliteHelper.ExecuteDataTable(conn, strLocalFile,
                        KDSqliteHelper.CreateInParameter("@pathid", System.Data.DbType.Int32, localWorkFolderId),
                        KDSqliteHelper.CreateInParameter("@lastTime", System.Data.DbType.DateTime, lastTime));

                    foreach (var LocalFile in dtDB.DataTableToList<LocalFileModel>())
                    {
                        localFileItemWithMarksInfo = new LocalFileItemWithMarksInfo();
                        localFileItemWithMarksInfo.ID = LocalFile.ID;
                        localFileItemWithMarksInfo.FileName = LocalFile.FileName;
                        localFileItemWithMarksInfo.FileModifyDatetime = LocalFile.FileModifyDatetime;
                        localFileItemWithMarksInfo.FileMD5 = LocalFile.FileMD5;
                        localFileItemWithMarksInfo.IdentityCode = LocalFile.IdentityCode;
                        localFileItemWithMarksInfo.FileCreateDatetime = LocalFile.FileCreateDatetime;
                        localFileItemWithMarksInfo.Smiles = LocalFile.Smiles;
                        localFileItemWithMarksInfo.ThumbNail = LocalFile.ThumbNail;
                        localFileItemWithMarksInfo.PathId = Convert.ToInt32(LocalFile.PathId);
                        localFileItemWithMarksInfo.FileType = LocalFile.FileType.ToUpper();
                        localFileItemWithMarksInfo.FileSize = LocalFile.FileSize;
                        localFileItemWithMarksInfo.LocalWorkFolderPath = localFolderModelList.FolderPath;
                        // The marks are loaded per file exactly as in the unpaged GetAll.
                        localFileMarksModelList = KDSqliteHelper.ExecuteDataTable(conn, "select MarkID from LocalFileMarks where FileId=" + LocalFile.ID + " and IsRecycle=1").DataTableToList<LocalFileMarksModel>();
                        allMarksModelList = new List<AllMarksModel>();
                        foreach (var Marks in localFileMarksModelList)
                        {
                            DataTable dtMarks = KDSqliteHelper.ExecuteDataTable(conn, "select * from AllMarks where ID=" + Marks.MarkID + " and RefNumber>0");
                            allMarksModel = new AllMarksModel();
                            allMarksModel = dtMarks.ConvertToEntity<AllMarksModel>();

                            allMarksModelList.Add(allMarksModel);
                        }

                        localFileItemWith.Add(localFileItemWithMarksInfo);
                        localFileItemWithMarksInfo.Marks_List = allMarksModelList;
                    }

                    // FileCount comes from the folder row, so it is independent of how many files
                    // this page holds.
                    localWorkFolder.FileCount = localFolderModelList.FileCount;
                    localWorkFolder.WorkFolderID = localFolderModelList.ID;
                    localWorkFolder.WorkFolderName = localFolderModelList.Name;
                    localWorkFolder.FileList = localFileItemWith;
                    fileFolder.Add(localWorkFolder);
                }
            }
            catch
            {
                // Any exception discards the folders built so far, so the caller gets either a
                // full page or nothing.
                fileFolder = new List<FileFolderWithFilelist>();
            }

            return fileFolder;
        }
    }
}
