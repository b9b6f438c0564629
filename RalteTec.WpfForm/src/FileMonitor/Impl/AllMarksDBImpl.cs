/*
 * Stores and maintains tags for local files in a SQLite database. AllMarks holds each distinct tag
 * text with a RefNumber counter, and LocalFileMarks links a file id to a tag id. Add replaces a
 * file's tags: it first calls DelteMarksInfo, which reads the current links through GetFileMarks,
 * deletes them and decrements their counters. It then relinks each non-deleted item, creating the
 * AllMarks row when the text is new, and IsMarksToFileCount caps a file at six links. Delete
 * removes one link and either decrements or deletes the tag row, while the Get methods read tags
 * by file, by text pattern or all at once. Each method gets its connection from KDSqliteHelper
 * with DBConfig.LocalWorkFolderDB, and most turn exceptions into a status code, false or an empty
 * list instead of throwing.
 */
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.Model;
using RalteTec.Model.FileMonitor;
using RalteTec.WpfForm.FileMonitor.Interface;
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace RalteTec.WpfForm.FileMonitor.Impl
{
    /// <summary>
    /// Implements IAllMarksDB with no fields, so each call fetches its connection and builds its
    /// own helpers.
    /// </summary>
    public class AllMarksDBImpl: IAllMarksDB
    {
        /// <summary>
        /// 添加文档标记信息
        /// </summary>
        /// <param name="list">文档标记信息集合</param>
        /// <param name="fileId">文件id</param>
        public int Add(List<FileMarkItemModel> list, int fileId)
        {
            // Return codes: 1 for success, 0 when clearing the old links failed or an exception
            // escaped, -2 when the six-link cap is reached, and -1 when linking a new tag failed.
            // res is overwritten per item, so it reports the last item that set it rather than the
            // whole batch.
            int res =1;

            SQLiteConnection conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            // Existing links are cleared first, so the list replaces the file's tags rather than
            // extending them; if clearing fails, nothing is added and 0 is returned.
            try
            {
                //删除标记信息
                    if (!DelteMarksInfo(fileId))
                    {
                        res = 0;
                        return res;
                    }


                //添加标记信息
                foreach (FileMarkItemModel item in list)
                {
                    //不保存删除状态
                    if (item.MarkKeepStatus == "Deleted")
                    {
                        // Deleted items are skipped without linking, and since their old links
                        // were already removed above, they drop off the file.
                        res = 1;

                        continue;
                    }

                    //当本地文件计数达到6次时
                    if (IsMarksToFileCount(fileId))
                    {
                        // The count is re-read before each item, after the clear above. Each
                        // successful add raises it, so once six links exist the next non-deleted
                        // item returns -2, while items already linked in this call stay committed.
                        res = -2;

                        return res;
                    }

                    long MarkId;

                    //如果不存在这个标记则新增并统计该标记加入本地文件标记数
                    if (KDSqliteHelper.ExecuteScalar(conn, "select Marks from AllMarks where Marks=@Marks", KDSqliteHelper.CreateInParameter("@Marks", System.Data.DbType.String, item.MarkContent)) == null)
                    {
                        // New tag text: the AllMarks row is inserted outside any transaction and
                        // its ID is read back by text. RefNumber is not raised on this path, so
                        // the row keeps the value the table gives it on insert. If the insert
                        // affects no rows, nothing is linked and res keeps its previous value.
                        if (KDSqliteHelper.ExcuteNonQuery(conn, "insert into AllMarks(Marks) values (@Marks)", KDSqliteHelper.CreateInParameter("@Marks", System.Data.DbType.String, item.MarkContent)) > 0)
                        {
                            MarkId = Convert.ToInt64(KDSqliteHelper.ExecuteScalar(conn, "select ID from AllMarks where Marks=@Marks", KDSqliteHelper.CreateInParameter("@Marks", System.Data.DbType.String, item.MarkContent)));

                            LocalFileMarksModel model = new LocalFileMarksModel();
                            model.FileId = fileId;
                            model.MarkID = MarkId;


                            LocalFileMarksDBImpl localFileMarksDBImpl = new LocalFileMarksDBImpl();

                            // Only the link insert runs in this transaction, so a rollback leaves
                            // the new AllMarks row in place without a link and sets res to -1.
                            using (SQLiteTransaction trans = KDSqliteHelper.GetTransaction(conn))
                            {
                                try
                                {
                                    localFileMarksDBImpl.Add(conn, trans, model);
                                    res = 1;
                                    trans.Commit();
                                }
                                catch (Exception)
                                {
                                    res = -1;
                                    trans.Rollback();
                                }
                            }
                        }
                    }
                    else//存在则
                    {
                        // Existing tag text: the ID is looked up by text, and the link insert and
                        // the RefNumber increment share one transaction, so they commit or roll
                        // back together. A rollback here leaves res unchanged.
                        MarkId = Convert.ToInt64(KDSqliteHelper.ExecuteScalar(conn, "select ID from AllMarks where Marks=@Marks", KDSqliteHelper.CreateInParameter("@Marks", System.Data.DbType.String, item.MarkContent)));

                        LocalFileMarksModel model = new LocalFileMarksModel();
                        model.FileId = fileId;
                        model.MarkID = MarkId;


                        LocalFileMarksDBImpl localFileMarksDBImpl = new LocalFileMarksDBImpl();

                        using (SQLiteTransaction trans = KDSqliteHelper.GetTransaction(conn))
                        {
                            try
                            {
                                localFileMarksDBImpl.Add(conn, trans, model);
                                KDSqliteHelper.Execute(conn, trans, "update  AllMarks  set RefNumber=RefNumber +1 where ID=@MarksID", KDSqliteHelper.CreateInParameter("@MarksID", System.Data.DbType.Int64, MarkId));
                                res = 1;
                                trans.Commit();
                            }
                            catch (Exception)
                            {
                                trans.Rollback();
                            }
                        }
                    }
                }

            }
            catch
            {
                // Any exception outside the per-item transactions lands here, including the
                // lookups by text and the insert into AllMarks.
                res = 0;
            }

            return res;
        }

        /// <summary>
        /// 删除文档标记
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="marksId"></param>
        public bool Delete(long fileId, int marksId)
        {
            // res stays -1 unless the commit completes; the result maps -1 to false and 1 to true.
            int res = -1;

            try
            {
                SQLiteConnection conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);

                SQLiteTransaction trans = KDSqliteHelper.GetTransaction(conn);

                try
                {
                    using (trans)
                    {
                        //删除本地文件标记记录
                        KDSqliteHelper.Execute(conn, trans, "delete  from LocalFileMarks  where FileId=@FileId and MarkID=@MarkID", KDSqliteHelper.CreateInParameter("@FileId", System.Data.DbType.Int64, fileId), KDSqliteHelper.CreateInParameter("@MarkID", System.Data.DbType.Int64, marksId));

                        //减少标记计数
                        if (Convert.ToInt32(KDSqliteHelper.ExecuteScalar(conn, "select RefNumber from AllMarks where ID=@MarkID", KDSqliteHelper.CreateInParameter("@MarkID", System.Data.DbType.Int32, marksId))) < 1)
                        {
                            // A RefNumber below 1 removes the tag row itself; otherwise the
                            // counter is decremented. For example, RefNumber 3 becomes 2 and the
                            // row stays, while RefNumber 0 deletes the row.
                            KDSqliteHelper.Execute(conn, trans, "delete  from AllMarks  where ID=@MarkID", KDSqliteHelper.CreateInParameter("@MarkID", System.Data.DbType.Int64, marksId));
                        }
                        else
                        {
                            KDSqliteHelper.Execute(conn, trans, "update   AllMarks  set RefNumber=RefNumber -1 where ID=@MarkID", KDSqliteHelper.CreateInParameter("@MarkID", System.Data.DbType.Int64, marksId));
                        }

                        trans.Commit();

                        res = 1;
                    }
                }
                catch (Exception)
                {
                    // The rollback undoes both the link delete and the counter change. The outer
                    // catch swallows failures in getting the connection or transaction, and res
                    // stays -1.
                    trans.Rollback();
                }
            }
            catch
            {

            }

            if (res < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 模糊查询标记
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public List<AllMarksModel> GetFuzzyMarks(string message)
        {
            List<AllMarksModel> list=new List<AllMarksModel>();

            try
            {
                SQLiteConnection conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);

                // The text is wrapped as %message% for LIKE, so % and _ inside it also act as
                // wildcards, and a null message gives %%, which matches any non-null tag. The
                // filter on b.IsRecycle=1 drops tags with no link, so the LEFT JOIN behaves like
                // an inner join, and a tag linked to several such rows appears once per row.
                list = new List<AllMarksModel>();

                //只查询删除状态下的标记模糊查询
                list = DtConverToList.DataTableToList<AllMarksModel>(KDSqliteHelper.ExecuteDataTable(conn, "select a.* ,b.IsRecycle,b.FileId,b.FileId from allmarks a  LEFT JOIN localfilemarks b on a.ID=b.Markid where a.marks  like @Message and b.IsRecycle=1", KDSqliteHelper.CreateInParameter("@Message", System.Data.DbType.String, "%" + message + "%")));
            }
            catch
            {
                // Any failure returns an empty list, so a caller cannot tell an error from no
                // match.
                list = new List<AllMarksModel>();
            }

            return list;
        }

        /// <summary>
        /// 根据文件信息id获取标记信息
        /// </summary>
        /// <param name="fileId">文件信息ID</param>
        /// <returns></returns>
        public List<AllMarksModel> GetMarksInfo(int fileId)
        {
            List<LocalFileMarksModel> list = new List<LocalFileMarksModel>();

            List<AllMarksModel> allMarksModels = null;

            try
            {
                SQLiteConnection conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);

                allMarksModels = new List<AllMarksModel>();

                // Runs one AllMarks query per link row, each mapped with ConvertToEntity; results
                // follow the order in which the link rows come back.
                foreach (LocalFileMarksModel item in DtConverToList.DataTableToList<LocalFileMarksModel>(KDSqliteHelper.ExecuteDataTable(conn, "select * from LocalFileMarks where FileId=@FileId ", KDSqliteHelper.CreateInParameter("@FileId", System.Data.DbType.Int32, fileId))))
                {
                    AllMarksModel model = new AllMarksModel();

                    model = DtConverToList.ConvertToEntity<AllMarksModel>(KDSqliteHelper.ExecuteDataTable(conn, "select * from AllMarks where ID=@ID ", KDSqliteHelper.CreateInParameter("@ID", System.Data.DbType.Int32, item.MarkID)));

                    allMarksModels.Add(model);
                }
            }
            catch (Exception)
            {
                // Any failure discards the partial results and returns an empty list.
                allMarksModels = new List<AllMarksModel>();

            }
            return allMarksModels;
        }

        /// <summary>
        /// 更新标记信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Update(AllMarksModel model)
        {
            int res = -1;
            try
            {
                SQLiteConnection conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);

                // Overwrites both the text and RefNumber with the model's values.
                res = KDSqliteHelper.ExcuteNonQuery(conn, "update AllMarks set Marks = @Marks, RefNumber = @RefNumber where ID = @ID",
                    KDSqliteHelper.CreateInParameter("@ID", System.Data.DbType.Int32, model.ID),
                    KDSqliteHelper.CreateInParameter("@Marks", System.Data.DbType.String, model.Marks),
                    KDSqliteHelper.CreateInParameter("@RefNumber", System.Data.DbType.Int32, model.RefNumber));

            }
            catch
            {

            }
            // Only an exception leaves res at -1. An ID that matches no row affects 0 rows and
            // still yields true.
            if (res < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public bool IsMarksToFile(int fileId, string marks)
        {
            

            int res = -1;
            try
            {
                SQLiteConnection conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);

                // The subquery finds the tag ID by exact text. If no tag has that text it yields
                // NULL, MarkID=NULL matches nothing and the count is 0. Errors leave res at -1, so
                // both cases return false.
                res = Convert.ToInt32(KDSqliteHelper.ExecuteScalar(conn, "select count(*) from LocalFileMarks where FileId=@FileId and MarkID=(select ID from AllMarks where Marks=@Marks)" ,
                      KDSqliteHelper.CreateInParameter("@FileId", System.Data.DbType.Int64, fileId),
                      KDSqliteHelper.CreateInParameter("@Marks", System.Data.DbType.String, marks)));

            }
            catch (Exception)
            {
                
                
            }
            if (res <= 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 当本地文件标记记数达到6次时，不允许增加标记
        /// </summary>
        /// <param name="fileId"></param>
        /// <returns></returns>
        bool IsMarksToFileCount(int fileId)
        {
            int res = -1;
            try
            {
                SQLiteConnection conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);

                res = Convert.ToInt32(KDSqliteHelper.ExecuteScalar(conn, "select count(*) from LocalFileMarks where FileId=@FileId ",
                      KDSqliteHelper.CreateInParameter("@FileId", System.Data.DbType.Int64, fileId)));

            }
            catch (Exception)
            {


            }
            // A query failure leaves res at -1, which is below 6, so the cap counts as not
            // reached. Example: 5 links gives false and 6 gives true.
            if (res < 6)
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// 获取所有的标记信息
        /// </summary>
        /// <returns></returns>
        public List<AllMarksModel> GetAll()
        {
            List<AllMarksModel> allMarksModels = new List<AllMarksModel>();

            // There is no try here, unlike the other readers, so connection and query exceptions
            // reach the caller.
            SQLiteConnection conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);

            allMarksModels = DtConverToList.DataTableToList<AllMarksModel>(KDSqliteHelper.ExecuteDataTable(conn, "select * from AllMarks "));

            return allMarksModels;
        }



        /// <summary>
        /// 获取指定文件的标记信息
        /// </summary>
        /// <param name="fileId"></param>
        /// <returns></returns>
        List<AllMarksModel> GetFileMarks(int fileId)
        {
            List<AllMarksModel> allMarksModels = new List<AllMarksModel>() ;

            try
            {
                List<LocalFileMarksModel> list = new List<LocalFileMarksModel>();

                AllMarksModel model =null;

                SQLiteConnection conn = KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);

                // fileId is an int, so concatenating it into the SQL yields a plain number. Each
                // link's tag row is then loaded by MarkID, one query per link, as in GetMarksInfo.
                list = DtConverToList.DataTableToList<LocalFileMarksModel>(KDSqliteHelper.ExecuteDataTable(conn, "select * from LocalFileMarks where FileId=" + fileId));

                allMarksModels = new List<AllMarksModel>();

                foreach (LocalFileMarksModel item in list)
                {
                    var dt = KDSqliteHelper.ExecuteDataTable(conn, "select * from AllMarks where ID=" + item.MarkID);

                    model = new AllMarksModel();

                    model = DtConverToList.ConvertToEntity<AllMarksModel>(dt);

                    allMarksModels.Add(model);
                }

            }
            catch (Exception ex)
            {
                // Rethrowing with throw ex resets the stack trace. The exception escapes
                // DelteMarksInfo, which calls this before its own try, and Add's outer catch then
                // catches it and returns 0.
                throw ex;
            }

            return allMarksModels;
        }

        /// <summary>
        /// 删除标记信息
        /// </summary>
        /// <param name="fileId"></param>
        /// <returns></returns>
        bool DelteMarksInfo(int fileId)
        {
            int res = 0;

            SQLiteConnection conn =  KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);

            // The transaction is opened before GetFileMarks runs, and that read happens outside
            // the try below.
            SQLiteTransaction trans = KDSqliteHelper.GetTransaction(conn);

            //查询出标记信息
            List<AllMarksModel> list = this.GetFileMarks(fileId);

            using (trans)
            {
                try
                {
                    // Each tag linked to the file loses its link and one from RefNumber; unlike
                    // Delete, rows whose counter reaches zero or below are kept. An empty list
                    // commits nothing and returns true.
                    foreach (AllMarksModel item in list)
                    {
                        //删除本地文件标记记录
                        KDSqliteHelper.Execute(conn, trans, "delete from LocalFileMarks  where FileId=@FileId and MarkID=@MarkID", KDSqliteHelper.CreateInParameter("@FileId", System.Data.DbType.Int32, fileId), KDSqliteHelper.CreateInParameter("@MarkID", System.Data.DbType.Int32, item.ID));

                        //减少标记计数
                        KDSqliteHelper.Execute(conn, trans, "update  AllMarks  set RefNumber=RefNumber -1 where ID=@MarksID", KDSqliteHelper.CreateInParameter("@MarksID", System.Data.DbType.Int64, item.ID));
                    }

                    res = 1;
                    trans.Commit();
                }
                catch (Exception)
                {
                    res = -1;
                    trans.Rollback();
                }
            }

            // Returns true only after the commit. A rollback sets res to -1 and returns false,
            // which makes Add return 0.
            if (res <= 0)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

    }
}
