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
    /// Reads and edits the local file library. Every query runs against DBConfig.LocalWorkFolderDB,
    /// and a file counts as live only while IsRecycle = 1 and its folder has IsValid = 1.
    /// </summary>
    public class LocalFileMangeImpl : ILocalFileManges
    {
        /// <summary>
        /// Space-separated words in FileName and FileTag each add an AND'ed LIKE filter, so every
        /// word must match. Smiles then narrows the rows by structure search. When all three are
        /// empty, this hands off to the paged query instead.
        /// </summary>
        public List<LocalFileInfoModel> GetLocalFileList(string Smiles, string FileName, string FileTag, long FolderId, string LastCreateTime, int PageSize = 10)
        {
            if (string.IsNullOrEmpty(Smiles) && string.IsNullOrEmpty(FileName) && string.IsNullOrEmpty(FileTag))
            {
                return GetLocalFileList(FolderId, LastCreateTime, PageSize);
            }
            List<LocalFileInfoModel> result = new List<LocalFileInfoModel>();
            List<SQLiteParameter> list = new List<SQLiteParameter>();
            List<LocalFileModel> list2 = new List<LocalFileModel>();
            List<LocalFileModel> source = new List<LocalFileModel>();
            string[] array = new string[0];
            if (!string.IsNullOrEmpty(FileName))
            {
                // Splitting on single spaces keeps empty entries. A double space gives "" and
                // becomes "%%", which matches every non-null name.
                array = FileName.Split(' ');
            }

            string[] array2 = new string[0];
            if (!string.IsNullOrEmpty(FileTag))
            {
                array2 = FileTag.Split(' ');
            }

            // One counter numbers the parameters across both loops, so tag parameters continue
            // after the name ones. For example, two words and one tag give @0, @1 and @2.
            int num = 0;
            SQLiteConnection sqliteConn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            // FolderId is a long, so concatenating it can only insert digits. The user-typed words
            // always go in as parameters.
            string sql = "select \r\nlf.*, lwf.Id as WorkFolderID,  lwf.Name as WorkFolderName, lwf.FileCount, CreateTime, lwf.FolderPath as LocalWorkFolderPath, \r\n(\r\nselect group_concat(am.Marks)\r\nfrom AllMarks am\r\ninner\r\njoin LocalFileMarks lfm on lfm.MarkID = am.ID\r\nwhere lfm.FileId = lf.Id\r\n) as MarkNames,\r\n(\r\nselect group_concat(am.Id)\r\nfrom AllMarks am\r\ninner\r\njoin LocalFileMarks lfm on lfm.MarkID = am.ID\r\nwhere lfm.FileId = lf.Id\r\n) as MarkIds\r\nfrom LocalFile lf\r\ninner\r\njoin LocalWorkFolder lwf on lf.PathId = lwf.Id\r\nwhere lf.IsRecycle = 1 and lwf.IsValid = 1  and lf.PathId = '" + FolderId + "'";
            for (int i = 0; i < array.Length; i++)
            {
                sql += $" and FileName like @{num} ";
                SQLiteParameter item = KDSqliteHelper.CreateInParameter("@" + num, DbType.String, "%" + array[i] + "%");
                list.Add(item);
                num++;
            }

            for (int j = 0; j < array2.Length; j++)
            {
                // MarkNames is the group_concat alias from the select list, so each tag word is
                // matched against the comma-joined tag list. A word can therefore match part of a
                // tag or span two tags.
                sql += $" and MarkNames like @{num} ";
                SQLiteParameter item2 = KDSqliteHelper.CreateInParameter("@" + num, DbType.String, "%" + array2[j] + "%");
                list.Add(item2);
                num++;
            }

            // This query has no ORDER BY or LIMIT. Without Smiles, every matching row in the
            // folder is returned at once and LastCreateTime and PageSize are ignored.
            list2 = DtConverToList.DataTableToList<LocalFileModel>(KDSqliteHelper.ExecuteDataTable(sqliteConn, sql, list.ToArray()));
            new List<LocalFileModel>();
            if (!string.IsNullOrEmpty(Smiles))
            {
                List<LocalSmilesModel> list3 = new List<LocalSmilesModel>();
                foreach (LocalFileModel item3 in list2)
                {
                    LocalSmilesModel item4 = new LocalSmilesModel
                    {
                        CreateTime = item3.FileCreateDatetime.ToString("yyyy-MM-dd HH:mm:ss.fffffff"),
                        FileLength = item3.FileSize.ToInt(),
                        FilePath = item3.ID.ToString(CultureInfo.InvariantCulture),
                        Smiles = item3.Smiles,
                        PicPath = ""
                    };
                    list3.Add(item4);
                }

                // The structure search receives the candidates as JSON and returns the hits. Only
                // their FilePath values are used afterwards.
                list3 = JsonHelper.Deserializer<List<LocalSmilesModel>>(SearchUtil.StructSearchSmiles(Smiles, JsonHelper.Serializer(list3)));
                List<LocalFileModel> list4 = new List<LocalFileModel>();
                foreach (LocalFileModel item5 in list2)
                {
                    // Rows are matched back on the ID string. The format must stay the same as the
                    // one used when the candidates were built.
                    if (list3.FirstOrDefault((LocalSmilesModel s) => s.FilePath == item5.ID.ToString(CultureInfo.InvariantCulture)) != null)
                    {
                        list4.Add(item5);
                    }
                }

                list2 = list4;
                if (string.IsNullOrEmpty(LastCreateTime))
                {
                    // The first page is the newest 50 hits, whatever PageSize is.
                    source = list2.OrderByDescending((LocalFileModel p) => p.FileCreateDatetime).Take(50).ToList();
                }
                else
                {
                    DateTime value = Convert.ToDateTime(LastCreateTime);
                    // Later pages are cut on creation time without sorting, so the rows come in
                    // query order. Rows that share the same timestamp as LastCreateTime are
                    // skipped.
                    source = list2.Where((LocalFileModel p) => p.FileCreateDatetime < value).Take(50).ToList();
                }

                source.Distinct(new Compare()).ToList();
            }
            else
            {
                source = list2;
            }

            foreach (LocalFileModel item6 in source)
            {
                List<FileMarkItemModel> list5 = new List<FileMarkItemModel>();
                LocalFileInfoModel item7 = new LocalFileInfoModel
                {
                    Id = item6.ID,
                    FolderId = item6.PathId,
                    Name = item6.FileName,
                    Path = item6.LocalWorkFolderPath + "\\" + item6.FileName,
                    CreateTime = item6.FileCreateDatetime.ToString("yyyy-MM-dd HH:mm:ss.fffffff"),
                    FileSize = item6.FileSize.ToInt(),
                    PicPath = GetBase64PicPath(item6.ThumbNail, item6.ID.ToString(CultureInfo.InvariantCulture)),
                    FileExt = "." + item6.FileType.ToUpper(),
                    Smiles = item6.Smiles
                };
                string[] array3 = new string[0];
                if (!string.IsNullOrEmpty(item6.MarkNames))
                {
                    // MarkNames and MarkIds come from two separate group_concat subqueries.
                    // Position k in one is read as matching position k in the other.
                    array3 = item6.MarkNames.Split(',');
                }

                string[] array4 = new string[0];
                if (!string.IsNullOrEmpty(item6.MarkIds))
                {
                    array4 = item6.MarkIds.Split(',');
                }

                // A tag text that itself contains a comma would split into extra names. array4[k]
                // could then run past the end of the IDs.
                for (int k = 0; k < array3.Length; k++)
                {
                    FileMarkItemModel item8 = new FileMarkItemModel
                    {
                        MarkContent = array3[k],
                        MarkID = StringExtensions.ToLong(array4[k])
                    };
                    list5.Add(item8);
                }

                item7.Tags = list5;
                result.Add(item7);
            }

            return result;
        }

        /// <summary>
        /// This is keyset paging. An empty LastCreateTime returns the newest PageSize files.
        /// Otherwise it returns the next PageSize files created strictly before that time.
        /// </summary>
        private List<LocalFileInfoModel> GetLocalFileList(long FolderId, string LastCreateTime, int PageSize = 10)
        {
            List<LocalFileInfoModel> list = new List<LocalFileInfoModel>();
            SQLiteConnection sqliteConn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            DataTable dataTable = null;
            if (string.IsNullOrEmpty(LastCreateTime))
            {
                // PageSize is an int concatenated into LIMIT. The @LastiCreatesTime and @PageSize
                // parameters passed here are not referenced by this SQL.
                dataTable = KDSqliteHelper.ExecuteDataTable(sqliteConn, "\r\nselect \r\nlf.*, lwf.Id as WorkFolderID,  lwf.Name as WorkFolderName, lwf.FileCount, CreateTime, lwf.FolderPath as LocalWorkFolderPath, \r\n(\r\nselect group_concat(am.Marks)\r\nfrom AllMarks am \r\ninner join LocalFileMarks lfm on lfm.MarkID = am.ID\r\nwhere lfm.FileId = lf.Id\r\n) as MarkNames,\r\n(\r\nselect group_concat(am.Id)\r\nfrom AllMarks am \r\ninner join LocalFileMarks lfm on lfm.MarkID = am.ID\r\nwhere lfm.FileId = lf.Id\r\n) as MarkIds\r\nfrom LocalFile lf  \r\ninner join LocalWorkFolder lwf on lf.PathId = lwf.Id\r\nwhere lf.IsRecycle = 1 and lwf.IsValid=1  and lf.PathId=@PathId  order by lf.FileCreateDatetime desc limit " + PageSize, KDSqliteHelper.CreateInParameter("@PathId", DbType.Int64, FolderId), KDSqliteHelper.CreateInParameter("@LastiCreatesTime", DbType.String, LastCreateTime), KDSqliteHelper.CreateInParameter("@PageSize", DbType.Int32, PageSize));
            }
            else
            {
                dataTable = KDSqliteHelper.ExecuteDataTable(sqliteConn, "\r\nselect \r\nlf.*, lwf.Id as WorkFolderID,  lwf.Name as WorkFolderName, lwf.FileCount, CreateTime, lwf.FolderPath as LocalWorkFolderPath, \r\n(\r\nselect group_concat(am.Marks)\r\nfrom AllMarks am \r\ninner join LocalFileMarks lfm on lfm.MarkID = am.ID\r\nwhere lfm.FileId = lf.Id\r\n) as MarkNames,\r\n(\r\nselect group_concat(am.Id)\r\nfrom AllMarks am \r\ninner join LocalFileMarks lfm on lfm.MarkID = am.ID\r\nwhere lfm.FileId = lf.Id\r\n) as MarkIds\r\nfrom LocalFile lf  \r\ninner join LocalWorkFolder lwf on lf.PathId = lwf.Id\r\nwhere lf.IsRecycle = 1 and lwf.IsValid=1  and lf.PathId=@PathId and lf.FileCreateDatetime < @LastiCreatesTime order by lf.FileCreateDatetime desc limit " + PageSize + " ", KDSqliteHelper.CreateInParameter("@PathId", DbType.Int64, FolderId), KDSqliteHelper.CreateInParameter("@LastiCreatesTime", DbType.String, LastCreateTime), KDSqliteHelper.CreateInParameter("@PageSize", DbType.Int32, PageSize));
            }

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                LocalFileInfoModel localFileInfoModel = new LocalFileInfoModel();
                List<FileMarkItemModel> list2 = new List<FileMarkItemModel>();
                localFileInfoModel.Id = dataTable.Rows[i]["ID"].ToLong();
                localFileInfoModel.FolderId = dataTable.Rows[i]["PathId"].ToLong();
                localFileInfoModel.Name = dataTable.Rows[i]["FileName"].ToString();
                localFileInfoModel.Path = Path.Combine(dataTable.Rows[i]["LocalWorkFolderPath"].ToString(), localFileInfoModel.Name);
                // The seven fraction digits are the value a caller feeds back as LastCreateTime.
                // This keeps the next page's "<" cut exact.
                localFileInfoModel.CreateTime = ((DateTime)dataTable.Rows[i]["FileCreateDatetime"]).ToString("yyyy-MM-dd HH:mm:ss.fffffff");
                localFileInfoModel.FileSize = dataTable.Rows[i]["FileSize"].ToInt();
                string thumbNail = dataTable.Rows[i]["ThumbNail"].ToString();
                localFileInfoModel.PicPath = GetBase64PicPath(thumbNail, localFileInfoModel.Id.ToString());
                localFileInfoModel.FileExt = "." + dataTable.Rows[i]["FileType"].ToString().ToUpper();
                localFileInfoModel.Smiles = dataTable.Rows[i]["Smiles"].ToString();
                string text = dataTable.Rows[i]["MarkNames"].ToString();
                string text2 = dataTable.Rows[i]["MarkIds"].ToString();
                // ToString never returns null here, so this test always passes. A file with no
                // tags yields "" and is handled by the empty-entry check below.
                if (text != null)
                {
                    string[] array = text.Split(',');
                    string[] array2 = text2.Split(',');
                    for (int j = 0; j < array.Length; j++)
                    {
                        if (!string.IsNullOrEmpty(array[j]))
                        {
                            FileMarkItemModel item = new FileMarkItemModel
                            {
                                MarkID = StringExtensions.ToLong(array2[j]),
                                MarkContent = array[j]
                            };
                            list2.Add(item);
                        }
                    }
                }

                localFileInfoModel.Tags = list2;
                list.Add(localFileInfoModel);
            }

            return list;
        }

        /// <summary>
        /// Returns every valid folder with Num set to the number of filtered files it contains.
        /// With no filter, it uses the stored FileCount instead.
        /// </summary>
        public List<LocalFolder> GetLocalFolderInfo(string Smiles, string FileName, string FileTag)
        {
            if (string.IsNullOrEmpty(Smiles) && string.IsNullOrEmpty(FileName) && string.IsNullOrEmpty(FileTag))
            {
                return GetAllLocalWolderInfo();
            }

            List<SQLiteParameter> list = new List<SQLiteParameter>();
            List<LocalFileModel> list2 = new List<LocalFileModel>();
            List<LocalFolder> list3 = new List<LocalFolder>();
            string[] array = new string[0];
            if (!string.IsNullOrEmpty(FileName))
            {
                array = FileName.Split(' ');
            }

            string[] array2 = new string[0];
            if (!string.IsNullOrEmpty(FileTag))
            {
                array2 = FileTag.Split(' ');
            }

            int num = 0;
            SQLiteConnection sqliteConn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            // This search spans all folders and reads the v_LocalMarks view. Its column names are
            // Marks, not MarkNames.
            string sql = "select * from v_LocalMarks where IsRecycle =1  ";
            for (int i = 0; i < array.Length; i++)
            {
                sql += $" and FileName like @{num} ";
                SQLiteParameter item = KDSqliteHelper.CreateInParameter("@" + num, DbType.String, "%" + array[i] + "%");
                list.Add(item);
                num++;
            }

            for (int j = 0; j < array2.Length; j++)
            {
                sql += $" and Marks like @{num} ";
                SQLiteParameter item2 = KDSqliteHelper.CreateInParameter("@" + num, DbType.String, "%" + array2[j] + "%");
                list.Add(item2);
                num++;
            }

            list2 = DtConverToList.DataTableToList<LocalFileModel>(KDSqliteHelper.ExecuteDataTable(sqliteConn, sql, list.ToArray()));
            new List<LocalFileModel>();
            if (!string.IsNullOrEmpty(Smiles))
            {
                List<LocalSmilesModel> list4 = new List<LocalSmilesModel>();
                foreach (LocalFileModel item3 in list2)
                {
                    LocalSmilesModel item4 = new LocalSmilesModel
                    {
                        CreateTime = item3.FileCreateDatetime.ToString("yyyy-MM-dd HH:mm:ss"),
                        FileLength = item3.FileSize.ToInt(),
                        FilePath = item3.ID.ToString(),
                        Smiles = item3.Smiles,
                        PicPath = ""
                    };
                    list4.Add(item4);
                }

                list4 = JsonHelper.Deserializer<List<LocalSmilesModel>>(SearchUtil.StructSearchSmiles(Smiles, JsonHelper.Serializer(list4)));
                List<LocalFileModel> list5 = new List<LocalFileModel>();
                foreach (LocalFileModel item5 in list2)
                {
                    if (list4.FirstOrDefault((LocalSmilesModel s) => s.FilePath == item5.ID.ToString()) != null)
                    {
                        list5.Add(item5);
                    }
                }

                list2 = list5;
                list2.Distinct(new Compare()).ToList();
            }

            DataTable dataTable = KDSqliteHelper.ExecuteDataTable(sqliteConn, "select * from LocalWorkFolder where  IsValid=1 order by CreateTime desc");
            new List<LocalWorkFolderModel>();
            foreach (LocalWorkFolderModel item6 in DtConverToList.DataTableToList<LocalWorkFolderModel>(dataTable))
            {
                LocalFolder item7 = new LocalFolder();
                int num2 = 0;
                item7.Name = item6.Name;
                item7.Id = item6.ID;
                foreach (LocalFileModel item8 in list2)
                {
                    if (item6.ID == item8.PathId)
                    {
                        num2++;
                        // Num stays at its default when no file in the folder matches.
                        item7.Num = num2;
                    }
                }

                list3.Add(item7);
            }

            return list3;
        }

        /// <summary>
        /// Reads the counts from the stored FileCount column, not from live rows. This includes
        /// recycled files only if that column does.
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

        public void UpdateFileName(long fileId, string fileName)
        {
            KDSqliteHelper.Execute(KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB), "update LocalFile set FileName = @FileName ,FileModifyDatetime=@FileModifyDatetime where ID =@ID and IsRecycle=1", KDSqliteHelper.CreateInParameter("@FileName", DbType.String, fileName), KDSqliteHelper.CreateInParameter("@FileModifyDatetime", DbType.DateTime, DateTime.Now), KDSqliteHelper.CreateInParameter("@ID", DbType.Int64, fileId));
        }

        public string GetPicPath(string filePath, string fileid)
        {
            // filePath is unused. The result depends only on fileid and matches the file
            // GetBase64PicPath writes.
            return PathConfig.PicTemp + "\\" + fileid + ".png";
        }

        /// <summary>
        /// Writes the thumbnail to PicTemp\&lt;fileid&gt;.png, overwriting any earlier copy, and
        /// returns that path. It returns "" for an empty thumbnail or any decode, image or write
        /// failure.
        /// </summary>
        public string GetBase64PicPath(string base64, string fileid)
        {
            string text = PathConfig.PicTemp;
            if (!Directory.Exists(text))
            {
                Directory.CreateDirectory(text);
            }

            if (!string.IsNullOrEmpty(base64) && base64.Contains("base64,"))
            {
                // Strips a data-URI prefix such as "data:image/png;base64,". The 7 is the length
                // of "base64,".
                int num = base64.LastIndexOf("base64,");
                base64 = base64.Substring(num + 7);
            }

            if (string.IsNullOrEmpty(base64))
            {
                return "";
            }

            try
            {
                byte[] buffer = Convert.FromBase64String(base64);
                string path = Path.Combine(text, fileid + ".png");
                using (MemoryStream stream = new MemoryStream(buffer))
                {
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

        public void UpdateSimileAndBase64(string folderPath, string fileName, string path)
        {
            SQLiteConnection sqliteConn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            LocalFileDBImpl localFileDBImpl = new LocalFileDBImpl();
            // Only folderPath and fileName select the row. path is not used.
            LocalFileModel localFileModel2 = GetLocalFileModel(folderPath, fileName);
            localFileDBImpl.Update_Info(sqliteConn, localFileModel2);
        }

        public LocalFileModel GetLocalFileModel(string path, string filename)
        {
            // FolderPath is compared as an exact string, so the stored form must match the
            // caller's form.
            return DtConverToList.ConvertToEntity<LocalFileModel>(KDSqliteHelper.ExecuteDataTable(KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB), "select * from LocalFile where FileName=@filename and pathid=(select ID from LocalWorkFolder where FolderPath=@path)", KDSqliteHelper.CreateInParameter("@filename", DbType.String, filename), KDSqliteHelper.CreateInParameter("@path", DbType.String, path)));
        }

        /// <summary>
        /// path is expected to be a file path. Its parent directory is the folder compared with
        /// FolderPath.
        /// </summary>
        public bool FileNameRepeat(string path, string fileName)
        {
            SQLiteConnection conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            string fullName = directoryInfo.Parent.FullName;
            // ExecuteScalar returns the first column of the first row, which is lf.ID and not a
            // count. A match gives a positive ID, and no match gives null, which converts to 0.
            int num = Convert.ToInt32(KDSqliteHelper.ExecuteScalar(conn, "select \r\nlf.*,lw.FolderPath \r\nfrom LocalFile lf\r\ninner join LocalWorkFolder lw on lf.PathId=lw.id where FileName=@fileNmae and FolderPath=@pathinfo and IsRecycle=1", KDSqliteHelper.CreateInParameter("@fileNmae", DbType.String, fileName), KDSqliteHelper.CreateInParameter("@pathinfo", DbType.String, fullName)));
            if (num <= 0)
            {
                return false;
            }

            return true;
        }

        public void DeletFile(long fileId)
        {
            // This is a soft delete. IsRecycle = 0 hides the file from every listing here, and the
            // row and its tags stay in place.
            KDSqliteHelper.Execute(KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB), "update LocalFile set IsRecycle=0 where ID=@id", KDSqliteHelper.CreateInParameter("@id", DbType.Int64, fileId));
        }

        public LocalFolder GetLocalFolderModel(long folderId)
        {
            LocalFolder localFolder = new LocalFolder();
            DataTable dataTable = KDSqliteHelper.ExecuteDataTable(KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB), "select * from LocalWorkFolder where IsValid=1 and ID=@PathId order by CreateTime desc", KDSqliteHelper.CreateInParameter("@PathId", DbType.Int64, folderId));
            // Reading Rows[0] throws IndexOutOfRange when the folder is missing or invalid.
            localFolder.Id = dataTable.Rows[0]["ID"].ToLong();
            localFolder.Name = dataTable.Rows[0]["Name"].ToString();
            localFolder.Num = dataTable.Rows[0]["FileCount"].ToLong();
            return localFolder;
        }

        /// <summary>
        /// Treats two files as equal when they share a folder. Distinct with this comparer keeps
        /// one file per folder.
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
