using System.Collections.Generic;
using RalteTec.Model.FileMonitor;
using RalteTec.Model;

namespace RalteTec.WpfForm.FileMonitor.Interface
{
    /// <summary>
    /// 所有Marks操作
    /// </summary>
    public interface IAllMarksDB
    {

        /// <summary>
        /// 模糊检索
        /// </summary>
        /// <param name="message">检索关键字</param>
        /// <returns></returns>
        List<AllMarksModel> GetFuzzyMarks(string message);

        /// <summary>
        /// 根据文件ID获取Mark
        /// </summary>
        /// <param name="fileId">文件ID</param>
        /// <returns></returns>
        List<AllMarksModel> GetMarksInfo(int fileId);

        /// <summary>
        /// Adds a list of tags to one file and returns an int count or id result.
        /// </summary>
        int Add(List<FileMarkItemModel> list, int fileId);

        /// <summary>
        /// Updates one stored tag record and reports success.
        /// </summary>
        bool Update(AllMarksModel model);

        /// <summary>
        /// 删除一条Mark
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="marksId"></param>
        /// <returns></returns>
        bool Delete(long fileId, int marksId);

        /// <summary>
        /// 获取全部Mark
        /// </summary>
        /// <returns></returns>
        List<AllMarksModel> GetAll();






    }
}
