using RalteTec.Model.FileMonitor;
using System.Data.SQLite;

namespace RalteTec.WpfForm.FileMonitor.Interface
{
    /// <summary>
    /// 文件标签操作
    /// </summary>
    public interface ILocalFileMarksDB
    {
        /// <summary>
        /// 文件中添加Mark
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="tran"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        bool Add(SQLiteConnection conn, SQLiteTransaction tran, LocalFileMarksModel model);
    }
}
