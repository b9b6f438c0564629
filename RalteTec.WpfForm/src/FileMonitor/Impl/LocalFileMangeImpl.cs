/*
 * Reads and updates the local work-folder SQLite database that records files under watched
 * folders. GetLocalFileList and GetLocalFolderInfo search the same way. With no SMILES, name or
 * tag text, they fall back to a plain paged or full listing. Otherwise each space-separated word
 * adds a LIKE condition, and a SMILES query then narrows the rows through
 * SearchUtil.StructSearchSmiles. Matching rows become view models, and each file's base64
 * thumbnail is written as a PNG under PathConfig.PicTemp by GetBase64PicPath. Listings use only
 * rows with IsRecycle = 1 and folders with IsValid = 1, and DeletFile sets IsRecycle to 0 to hide
 * a file.
 */
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.Model;
using RalteTec.Model.FileMonitor;
using RalteTec.WpfForm.FileMonitor.Interface;
using RalteTec.WpfForm.Search;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;

namespace RalteTec.WpfForm.FileMonitor.Impl
{
    /// <summary>
    /// Keeps no fields. Each method opens its own connection through
    /// KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB), so calls can be made in any order.
    /// </summary>
    public class LocalFileMangeImpl : ILocalFileManges
    {
        /// <summary>
        /// Returns one folder's files that match every name word and every tag word. For example,
        /// FileName "acid chloride" adds two conditions, so a name must contain both words. Without
        /// Smiles, all matching rows are returned and PageSize and LastCreateTime have no effect.
        /// With Smiles, each page holds up to 50 structure hits, newest first.
        /// </summary>
        public List<LocalFileInfoModel> GetLocalFileList(string Smiles, string FileName, string FileTag, long FolderId, string LastCreateTime, int PageSize = 10)
        {
            // With no filter text, the paged overload puts FolderId, LastCreateTime and PageSize
            // straight into its SQL.
            if (string.IsNullOrEmpty(Smiles) && string.IsNullOrEmpty(FileName) && string.IsNullOrEmpty(FileTag))
            {
                return GetLocalFileList(FolderId, LastCreateTime, PageSize);
            }
            List<LocalFileInfoModel> result = new List<LocalFileInfoModel>();
            List<SQLiteParameter> sqlParams = new List<SQLiteParameter>();
            List<LocalFileModel> matchedFiles = new List<LocalFileModel>();
            List<LocalFileModel> source = new List<LocalFileModel>();
            string[] nameWords = new string[0];
            if (!string.IsNullOrEmpty(FileName))
            {
                // Splitting on single spaces turns a double space into an empty word. That word
                // becomes the pattern "%%", which matches any non-null name.
                nameWords = FileName.Split(' ');
            }

            string[] tagWords = new string[0];
            if (!string.IsNullOrEmpty(FileTag))
            {
                tagWords = FileTag.Split(' ');
            }

            // One counter serves both loops, so parameter names never collide: name words take @0,
            // @1 and so on, and tag words continue from the next number.
            int paramIndex = 0;
            SQLiteConnection sqliteConn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            // MarkNames joins tag texts with char(31) and MarkIds joins tag IDs with the default
            // comma, so the two lists are parsed with different separators further down.
            string sql = "select \r\nlf.*, lwf.Id as WorkFolderID,  lwf.Name as WorkFolderName, lwf.FileCount, CreateTime, lwf.FolderPath as LocalWorkFolderPath, \r\n(\r\nselect group_concat(am.Marks, char(31))\r\nfrom AllMarks am\r\ninner\r\njoin LocalFileMarks lfm on lfm.MarkID = am.ID\r\nwhere lfm.FileId = lf.Id\r\n) as MarkNames,\r\n(\r\nselect group_concat(am.Id)\r\nfrom AllMarks am\r\ninner\r\njoin LocalFileMarks lfm on lfm.MarkID = am.ID\r\nwhere lfm.FileId = lf.Id\r\n) as MarkIds\r\nfrom LocalFile lf\r\ninner\r\njoin LocalWorkFolder lwf on lf.PathId = lwf.Id\r\nwhere lf.IsRecycle = 1 and lwf.IsValid = 1  and lf.PathId = '" + FolderId + "'";
            for (int i = 0; i < nameWords.Length; i++)
            {
                sql += $" and FileName like @{paramIndex} ";
                sqlParams.Add(KDSqliteHelper.CreateInParameter("@" + paramIndex, DbType.String, "%" + nameWords[i] + "%"));
                paramIndex++;
            }

            for (int j = 0; j < tagWords.Length; j++)
            {
                // MarkNames is the group_concat alias from the select list, so each tag word is
                // matched against the joined tag list. A word can therefore match part of a tag.
                sql += $" and MarkNames like @{paramIndex} ";
                sqlParams.Add(KDSqliteHelper.CreateInParameter("@" + paramIndex, DbType.String, "%" + tagWords[j] + "%"));
                paramIndex++;
            }

            // DtConverToList maps each result row onto a LocalFileModel, including the MarkNames,
            // MarkIds and LocalWorkFolderPath aliases.
            matchedFiles = DtConverToList.DataTableToList<LocalFileModel>(KDSqliteHelper.ExecuteDataTable(sqliteConn, sql, sqlParams.ToArray()));
            if (!string.IsNullOrEmpty(Smiles))
            {
                // Each candidate carries the file ID in its FilePath field, so the structure
                // search hits can be matched back to database rows by ID.
                List<LocalSmilesModel> smilesCandidates = new List<LocalSmilesModel>();
                foreach (LocalFileModel file in matchedFiles)
                {
                    LocalSmilesModel candidate = new LocalSmilesModel
                    {
                        CreateTime = file.FileCreateDatetime.ToString("yyyy-MM-dd HH:mm:ss.fffffff"),
                        FileLength = file.FileSize.ToInt(),
                        FilePath = file.ID.ToString(CultureInfo.InvariantCulture),
                        Smiles = file.Smiles,
                        PicPath = ""
                    };
                    smilesCandidates.Add(candidate);
                }

                // The candidates are sent to the structure search as JSON together with the query
                // SMILES. The JSON list it returns is read back as the hit list.
                smilesCandidates = JsonHelper.Deserializer<List<LocalSmilesModel>>(SearchUtil.StructSearchSmiles(Smiles, JsonHelper.Serializer(smilesCandidates)));
                List<LocalFileModel> structureMatches = new List<LocalFileModel>();
                foreach (LocalFileModel file in matchedFiles)
                {
                    // A file is kept when its invariant-culture ID string equals some hit's
                    // FilePath. The database order of matchedFiles is kept, and sorting happens
                    // afterwards.
                    if (smilesCandidates.FirstOrDefault((LocalSmilesModel s) => s.FilePath == file.ID.ToString(CultureInfo.InvariantCulture)) != null)
                    {
                        structureMatches.Add(file);
                    }
                }

                matchedFiles = structureMatches;
                if (string.IsNullOrEmpty(LastCreateTime))
                {
                    // On the first page, with no LastCreateTime, the 50 most recently created hits
                    // are taken.
                    source = matchedFiles.OrderByDescending((LocalFileModel p) => p.FileCreateDatetime).Take(50).ToList();
                }
                else
                {
                    // LastCreateTime is parsed with the current culture. It is expected to be the
                    // CreateTime of the last item on the previous page.
                    DateTime value = Convert.ToDateTime(LastCreateTime);
                    // Later pages are the next 50 hits, newest first, created before
                    // LastCreateTime. Rows that share the same timestamp as LastCreateTime are
                    // skipped.
                    source = matchedFiles.Where((LocalFileModel p) => p.FileCreateDatetime < value).OrderByDescending((LocalFileModel p) => p.FileCreateDatetime).Take(50).ToList();
                }

                source.Distinct(new Compare()).ToList();
            }
            else
            {
                // Without a structure query, the name and tag matches are used as they are, with
                // no ordering or size limit.
                source = matchedFiles;
            }

            foreach (LocalFileModel file in source)
            {
                List<FileMarkItemModel> tags = new List<FileMarkItemModel>();
                // Building PicPath also writes the thumbnail PNG to disk as a side effect. FileExt
                // upper-cases the stored type, so "pdf" becomes ".PDF".
                LocalFileInfoModel fileInfo = new LocalFileInfoModel
                {
                    Id = file.ID,
                    FolderId = file.PathId,
                    Name = file.FileName,
                    Path = file.LocalWorkFolderPath + "\\" + file.FileName,
                    CreateTime = file.FileCreateDatetime.ToString("yyyy-MM-dd HH:mm:ss.fffffff"),
                    FileSize = file.FileSize.ToInt(),
                    PicPath = GetBase64PicPath(file.ThumbNail, file.ID.ToString(CultureInfo.InvariantCulture)),
                    FileExt = "." + file.FileType.ToUpper(),
                    Smiles = file.Smiles
                };
                string[] markNames = new string[0];
                if (!string.IsNullOrEmpty(file.MarkNames))
                {
                    markNames = file.MarkNames.Split('\u001f');
                }

                string[] markIds = new string[0];
                if (!string.IsNullOrEmpty(file.MarkIds))
                {
                    markIds = file.MarkIds.Split(',');
                }

                // The names are joined with char(31), not a comma, since a tag text may itself
                // contain a comma.
                for (int k = 0; k < markNames.Length; k++)
                {
                    FileMarkItemModel tag = new FileMarkItemModel
                    {
                        MarkContent = markNames[k],
                        MarkID = StringExtensions.ToLong(markIds[k])
                    };
                    tags.Add(tag);
                }

                fileInfo.Tags = tags;
                result.Add(fileInfo);
            }

            return result;
        }

        /// <summary>
        /// Pages through a folder's files, newest first. The first page, with an empty
        /// LastCreateTime, takes the newest PageSize rows. Each later page takes only rows created
        /// strictly before LastCreateTime, which the caller takes from the last item already shown.
        /// PageSize is appended to the text of the limit clause.
        /// </summary>
        private List<LocalFileInfoModel> GetLocalFileList(long FolderId, string LastCreateTime, int PageSize = 10)
        {
            List<LocalFileInfoModel> files = new List<LocalFileInfoModel>();
            SQLiteConnection sqliteConn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            DataTable dataTable = null;
            if (string.IsNullOrEmpty(LastCreateTime))
            {
                // Both queries have the same select list as the search method, so the columns read
                // below exist in either branch.
                dataTable = KDSqliteHelper.ExecuteDataTable(sqliteConn, "\r\nselect \r\nlf.*, lwf.Id as WorkFolderID,  lwf.Name as WorkFolderName, lwf.FileCount, CreateTime, lwf.FolderPath as LocalWorkFolderPath, \r\n(\r\nselect group_concat(am.Marks, char(31))\r\nfrom AllMarks am \r\ninner join LocalFileMarks lfm on lfm.MarkID = am.ID\r\nwhere lfm.FileId = lf.Id\r\n) as MarkNames,\r\n(\r\nselect group_concat(am.Id)\r\nfrom AllMarks am \r\ninner join LocalFileMarks lfm on lfm.MarkID = am.ID\r\nwhere lfm.FileId = lf.Id\r\n) as MarkIds\r\nfrom LocalFile lf  \r\ninner join LocalWorkFolder lwf on lf.PathId = lwf.Id\r\nwhere lf.IsRecycle = 1 and lwf.IsValid=1  and lf.PathId=@PathId  order by lf.FileCreateDatetime desc limit " + PageSize, KDSqliteHelper.CreateInParameter("@PathId", DbType.Int64, FolderId), KDSqliteHelper.CreateInParameter("@LastiCreatesTime", DbType.String, LastCreateTime), KDSqliteHelper.CreateInParameter("@PageSize", DbType.Int32, PageSize));
            }
            else
            {
                dataTable = KDSqliteHelper.ExecuteDataTable(sqliteConn, "\r\nselect \r\nlf.*, lwf.Id as WorkFolderID,  lwf.Name as WorkFolderName, lwf.FileCount, CreateTime, lwf.FolderPath as LocalWorkFolderPath, \r\n(\r\nselect group_concat(am.Marks, char(31))\r\nfrom AllMarks am \r\ninner join LocalFileMarks lfm on lfm.MarkID = am.ID\r\nwhere lfm.FileId = lf.Id\r\n) as MarkNames,\r\n(\r\nselect group_concat(am.Id)\r\nfrom AllMarks am \r\ninner join LocalFileMarks lfm on lfm.MarkID = am.ID\r\nwhere lfm.FileId = lf.Id\r\n) as MarkIds\r\nfrom LocalFile lf  \r\ninner join LocalWorkFolder lwf on lf.PathId = lwf.Id\r\nwhere lf.IsRecycle = 1 and lwf.IsValid=1  and lf.PathId=@PathId and lf.FileCreateDatetime < @LastiCreatesTime order by lf.FileCreateDatetime desc limit " + PageSize + " ", KDSqliteHelper.CreateInParameter("@PathId", DbType.Int64, FolderId), KDSqliteHelper.CreateInParameter("@LastiCreatesTime", DbType.String, LastCreateTime), KDSqliteHelper.CreateInParameter("@PageSize", DbType.Int32, PageSize));
            }

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                LocalFileInfoModel localFileInfoModel = new LocalFileInfoModel();
                List<FileMarkItemModel> tags = new List<FileMarkItemModel>();
                localFileInfoModel.Id = dataTable.Rows[i]["ID"].ToLong();
                localFileInfoModel.FolderId = dataTable.Rows[i]["PathId"].ToLong();
                localFileInfoModel.Name = dataTable.Rows[i]["FileName"].ToString();
                localFileInfoModel.Path = Path.Combine(dataTable.Rows[i]["LocalWorkFolderPath"].ToString(), localFileInfoModel.Name);
                // The cast requires the provider to return FileCreateDatetime as a DateTime. The
                // seven-digit fraction keeps full tick precision, so the value can be passed back
                // as LastCreateTime.
                localFileInfoModel.CreateTime = ((DateTime)dataTable.Rows[i]["FileCreateDatetime"]).ToString("yyyy-MM-dd HH:mm:ss.fffffff");
                localFileInfoModel.FileSize = dataTable.Rows[i]["FileSize"].ToInt();
                // The raw ThumbNail text may start with a data-URI prefix, which GetBase64PicPath
                // removes before decoding.
                string thumbNail = dataTable.Rows[i]["ThumbNail"].ToString();
                localFileInfoModel.PicPath = GetBase64PicPath(thumbNail, localFileInfoModel.Id.ToString());
                localFileInfoModel.FileExt = "." + dataTable.Rows[i]["FileType"].ToString().ToUpper();
                localFileInfoModel.Smiles = dataTable.Rows[i]["Smiles"].ToString();
                // For a file with no tags, the column holds DBNull, and ToString gives an empty
                // string. Splitting that gives one empty entry, which the IsNullOrEmpty check
                // below skips, so the file gets an empty tag list.
                string markNamesCsv = dataTable.Rows[i]["MarkNames"].ToString();
                string markIdsCsv = dataTable.Rows[i]["MarkIds"].ToString();
                if (markNamesCsv != null)
                {
                    string[] markNames = markNamesCsv.Split('\u001f');
                    string[] markIds = markIdsCsv.Split(',');
                    for (int j = 0; j < markNames.Length; j++)
                    {
                        if (!string.IsNullOrEmpty(markNames[j]))
                        {
                            FileMarkItemModel tag = new FileMarkItemModel
                            {
                                MarkID = StringExtensions.ToLong(markIds[j]),
                                MarkContent = markNames[j]
                            };
                            tags.Add(tag);
                        }
                    }
                }

                localFileInfoModel.Tags = tags;
                files.Add(localFileInfoModel);
            }

            return files;
        }

        /// <summary>
        /// Returns every valid folder together with how many files match the search. Files are
        /// filtered from the v_LocalMarks view without regard to folder and are then counted per
        /// folder in memory by PathId.
        /// </summary>
        public List<LocalFolder> GetLocalFolderInfo(string Smiles, string FileName, string FileTag)
        {
            if (string.IsNullOrEmpty(Smiles) && string.IsNullOrEmpty(FileName) && string.IsNullOrEmpty(FileTag))
            {
                return GetAllLocalWolderInfo();
            }

            List<SQLiteParameter> sqlParams = new List<SQLiteParameter>();
            List<LocalFileModel> matchedFiles = new List<LocalFileModel>();
            List<LocalFolder> folders = new List<LocalFolder>();
            string[] nameWords = new string[0];
            if (!string.IsNullOrEmpty(FileName))
            {
                nameWords = FileName.Split(' ');
            }

            string[] tagWords = new string[0];
            if (!string.IsNullOrEmpty(FileTag))
            {
                tagWords = FileTag.Split(' ');
            }

            int paramIndex = 0;
            SQLiteConnection sqliteConn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            string sql = "select * from v_LocalMarks where IsRecycle =1  ";
            for (int i = 0; i < nameWords.Length; i++)
            {
                sql += $" and FileName like @{paramIndex} ";
                sqlParams.Add(KDSqliteHelper.CreateInParameter("@" + paramIndex, DbType.String, "%" + nameWords[i] + "%"));
                paramIndex++;
            }

            for (int j = 0; j < tagWords.Length; j++)
            {
                // In this view, tag words are matched against its Marks column rather than the
                // MarkNames alias used in the file search.
                sql += $" and Marks like @{paramIndex} ";
                sqlParams.Add(KDSqliteHelper.CreateInParameter("@" + paramIndex, DbType.String, "%" + tagWords[j] + "%"));
                paramIndex++;
            }

            matchedFiles = DtConverToList.DataTableToList<LocalFileModel>(KDSqliteHelper.ExecuteDataTable(sqliteConn, sql, sqlParams.ToArray()));
            if (!string.IsNullOrEmpty(Smiles))
            {
                List<LocalSmilesModel> smilesCandidates = new List<LocalSmilesModel>();
                foreach (LocalFileModel file in matchedFiles)
                {
                    LocalSmilesModel candidate = new LocalSmilesModel
                    {
                        CreateTime = file.FileCreateDatetime.ToString("yyyy-MM-dd HH:mm:ss"),
                        FileLength = file.FileSize.ToInt(),
                        FilePath = file.ID.ToString(),
                        Smiles = file.Smiles,
                        PicPath = ""
                    };
                    smilesCandidates.Add(candidate);
                }

                smilesCandidates = JsonHelper.Deserializer<List<LocalSmilesModel>>(SearchUtil.StructSearchSmiles(Smiles, JsonHelper.Serializer(smilesCandidates)));
                List<LocalFileModel> structureMatches = new List<LocalFileModel>();
                foreach (LocalFileModel file in matchedFiles)
                {
                    if (smilesCandidates.FirstOrDefault((LocalSmilesModel s) => s.FilePath == file.ID.ToString()) != null)
                    {
                        structureMatches.Add(file);
                    }
                }

                matchedFiles = structureMatches;
                matchedFiles.Distinct(new Compare()).ToList();
            }

            // Folders come newest first, and every valid folder appears even when nothing in it
            // matched.
            DataTable dataTable = KDSqliteHelper.ExecuteDataTable(sqliteConn, "select * from LocalWorkFolder where  IsValid=1 order by CreateTime desc");
            foreach (LocalWorkFolderModel workFolder in DtConverToList.DataTableToList<LocalWorkFolderModel>(dataTable))
            {
                LocalFolder folder = new LocalFolder();
                int fileCount = 0;
                folder.Name = workFolder.Name;
                folder.Id = workFolder.ID;
                // Num is assigned only inside the match branch, so a folder with no matches keeps
                // Num's initial value. For example, three matches with PathId 4 give folder 4 a
                // Num of 3.
                foreach (LocalFileModel file in matchedFiles)
                {
                    if (workFolder.ID == file.PathId)
                    {
                        fileCount++;
                        folder.Num = fileCount;
                    }
                }

                folders.Add(folder);
            }

            return folders;
        }

        /// <summary>
        /// With no search, the count is the FileCount stored on each folder row, not a count of
        /// LocalFile rows.
        /// </summary>
        private List<LocalFolder> GetAllLocalWolderInfo()
        {
            List<LocalFolder> list = new List<LocalFolder>();
            DataTable dataTable = KDSqliteHelper.ExecuteDataTable(KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB), "select * from LocalWorkFolder where IsValid=1 order by CreateTime desc");
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                LocalFolder localFolder = new LocalFolder();
                localFolder.Id = dataTable.Rows[i]["ID"].ToLong();
                localFolder.Name = dataTable.Rows[i]["Name"].ToString();
                localFolder.Num = dataTable.Rows[i]["FileCount"].ToLong();
                list.Add(localFolder);
            }

            return list;
        }

        /// <summary>
        /// Renames only the database record and stamps FileModifyDatetime with local time. The
        /// IsRecycle = 1 condition leaves deleted files unchanged.
        /// </summary>
        public void UpdateFileName(long fileId, string fileName)
        {
            KDSqliteHelper.Execute(KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB), "update LocalFile set FileName = @FileName ,FileModifyDatetime=@FileModifyDatetime where ID =@ID and IsRecycle=1", KDSqliteHelper.CreateInParameter("@FileName", DbType.String, fileName), KDSqliteHelper.CreateInParameter("@FileModifyDatetime", DbType.DateTime, DateTime.Now), KDSqliteHelper.CreateInParameter("@ID", DbType.Int64, fileId));
        }

        /// <summary>
        /// Builds the same PicTemp path that GetBase64PicPath writes for a given file ID.
        /// </summary>
        public string GetPicPath(string filePath, string fileid)
        {
            return PathConfig.PicTemp + "\\" + fileid + ".png";
        }

        /// <summary>
        /// Decodes a base64 thumbnail, saves it as PicTemp\&lt;fileid&gt;.png and returns that
        /// path. It returns "" for empty input or any decode failure. It creates the PicTemp
        /// directory on first use.
        /// </summary>
        public string GetBase64PicPath(string base64, string fileid)
        {
            string text = PathConfig.PicTemp;
            if (!Directory.Exists(text))
            {
                Directory.CreateDirectory(text);
            }

            // Removes a data-URI prefix. For "data:image/png;base64,AAAA", LastIndexOf finds where
            // "base64," starts, and adding its 7 characters leaves "AAAA".
            if (!string.IsNullOrEmpty(base64) && base64.Contains("base64,"))
            {
                int num = base64.LastIndexOf("base64,");
                base64 = base64.Substring(num + 7);
            }

            // This runs after the prefix is removed, so input that was only a prefix also returns
            // "".
            if (string.IsNullOrEmpty(base64))
            {
                return "";
            }

            // Invalid base64 text or bytes that are not an image throw here. The exception is
            // logged to the console and "" is returned, so a listing continues without the
            // picture.
            try
            {
                byte[] buffer = Convert.FromBase64String(base64);
                string path = Path.Combine(text, fileid + ".png");
                using (MemoryStream stream = new MemoryStream(buffer))
                {
                    // GDI+ needs the source stream to stay open while the Bitmap is in use, so the
                    // save happens inside the using block. The output is always PNG, whatever
                    // format the original image had.
                    Bitmap bitmap = new Bitmap(stream);
                    bitmap.Save(path, ImageFormat.Png);
                    bitmap.Dispose();
                }

                return path;
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetBase64PicPath exception:" + ex.Message + "," + ex.Source + "," + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Looks up the file record by folder path and file name, then hands it to
        /// LocalFileDBImpl.Update_Info on the same database.
        /// </summary>
        public void UpdateSmilesAndBase64(string folderPath, string fileName, string path)
        {
            SQLiteConnection sqliteConn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            LocalFileDBImpl localFileDBImpl = new LocalFileDBImpl();
            localFileDBImpl.Update_Info(sqliteConn, GetLocalFileModel(folderPath, fileName));
        }

        public LocalFileModel GetLocalFileModel(string path, string filename)
        {
            // The subquery turns the folder path into its LocalWorkFolder ID, so folderPath must
            // equal a stored FolderPath exactly.
            return DtConverToList.ConvertToEntity<LocalFileModel>(KDSqliteHelper.ExecuteDataTable(KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB), "select * from LocalFile where FileName=@filename and pathid=(select ID from LocalWorkFolder where FolderPath=@path)", KDSqliteHelper.CreateInParameter("@filename", DbType.String, filename), KDSqliteHelper.CreateInParameter("@path", DbType.String, path)));
        }

        /// <summary>
        /// Compares the parent directory of path with stored folder paths. For example,
        /// "C:\Work\Data\new.txt" is checked against FolderPath "C:\Work\Data". It returns true
        /// when the scalar result, converted to an int, is above zero.
        /// </summary>
        public bool FileNameRepeat(string path, string fileName)
        {
            SQLiteConnection conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            string fullName = directoryInfo.Parent.FullName;
            int num = Convert.ToInt32(KDSqliteHelper.ExecuteScalar(conn, "select \r\nlf.*,lw.FolderPath \r\nfrom LocalFile lf\r\ninner join LocalWorkFolder lw on lf.PathId=lw.id where FileName=@fileNmae and FolderPath=@pathinfo and IsRecycle=1", KDSqliteHelper.CreateInParameter("@fileNmae", DbType.String, fileName), KDSqliteHelper.CreateInParameter("@pathinfo", DbType.String, fullName)));
            if (num <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Soft delete: the row stays in the table, but IsRecycle = 0 removes it from every listing
        /// and search in this class.
        /// </summary>
        public void DeletFile(long fileId)
        {
            KDSqliteHelper.Execute(KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB), "update LocalFile set IsRecycle=0 where ID=@id", KDSqliteHelper.CreateInParameter("@id", DbType.Int64, fileId));
        }

        /// <summary>
        /// Expects an existing valid folder with this ID. If no row matches, Rows[0] on the empty
        /// table throws.
        /// </summary>
        public LocalFolder GetLocalFolderModel(long folderId)
        {
            LocalFolder localFolder = new LocalFolder();
            DataTable dataTable = KDSqliteHelper.ExecuteDataTable(KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB), "select * from LocalWorkFolder where IsValid=1 and ID=@PathId order by CreateTime desc", KDSqliteHelper.CreateInParameter("@PathId", DbType.Int64, folderId));
            localFolder.Id = dataTable.Rows[0]["ID"].ToLong();
            localFolder.Name = dataTable.Rows[0]["Name"].ToString();
            localFolder.Num = dataTable.Rows[0]["FileCount"].ToLong();
            return localFolder;
        }

        /// <summary>
        /// Treats two file models as equal when they share a PathId. GetHashCode uses the same
        /// field, so it stays consistent with Equals.
        /// </summary>
        private class Compare : IEqualityComparer<LocalFileModel>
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
    }
}
