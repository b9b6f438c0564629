using RalteTec.Model.FileMonitor;
using System.Collections.Generic;

namespace RalteTec.WpfForm.FileMonitor.Interface
{
    /// <summary>
    /// Contract for workspace folders; Update takes the old folder id so a record can be matched
    /// while its id changes.
    /// </summary>
    public interface ILocalWorkFolderDB
    {
        #region 添加查询
        /// <summary>
        /// 获取所有已知的文件类型
        /// </summary>
        /// <param name="path">文件夹目录</param>
        /// <returns></returns>
        List<string> GetDrawFiles(string path);

        /// <summary>
        /// 获取所有工作区名
        /// </summary>
        /// <returns></returns>
        List<LocalWorkFolderModel> GetAllWorkSpace();

        /// <summary>
        /// 修改工作空间
        /// </summary>
        /// <param name="model">添加的工作空间</param>
        /// <returns></returns>
        bool Update(LocalWorkFolderModel model, int oldFolderId);

        /// <summary>
        /// 添加工作空间
        /// 当操作已知文件夹的话则在这个操作方法中刷新操作
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        bool Add(LocalWorkFolderModel model);

        /// <summary>
        /// 删除工作空间
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool Delete(int id);

        /// <summary>
        /// 将所有的默认文件夹都设置为未选中状态
        /// </summary>
        /// <returns></returns>
        bool UpdateAllUnDefault();

        /// <summary>
        /// 将文件夹处理为不合法状态
        /// </summary>
        /// <param name="id"></param>
        void SetFolderIsInvalid(int id);

        /// <summary>
        /// 查看文件重名数量
        /// </summary>
        /// <param name="fileName">重命名文件的文件名，并非全路径</param>
        /// <returns></returns>
        int GetFileNameCount(string fileName);

        /// <summary>
        /// 根据文件名获取文件夹ID
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        int GetWordFolderID(string fileName);

        /// <summary>
        /// 获取工作区集合
        /// </summary>
        /// <returns></returns>
        List<LocalWorkFolderModel> GetNoAll();
        #endregion


        /// <summary>
        /// 获取工作区
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        LocalWorkFolderModel GetLocalWorkInfo(int id);
    }
}
