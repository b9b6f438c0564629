using System.Collections.Generic;
using RalteTec.Model.FileMonitor;
using TalleFen;

namespace RalteTec.WpfForm.FileMonitor.Interface
{
    /// <summary>
    /// 具体的对应的UIFolder的方法
    /// </summary>
    public interface IUiInfo
    {
        /// <summary>
        /// 获取所有备份的文件
        /// </summary>
        /// <returns></returns>
        List<FileFolderWithFilelist> GetAllBackupFiles();


        /// <summary>
        /// 获取所有备份的文件数量
        /// </summary>
        /// <returns></returns>
        int GetAllNeedBackupFilesCount();

        /// <summary>
        /// UI加载方法
        /// </summary>
        /// <param name="id">文件夹ID值</param>
        /// <returns></returns>
        List<FileFolderWithFilelist> GetAll(int id);


        /// <summary>
        /// 所有文件加载方法
        /// </summary>
        /// <param name="localWorkFolderId"></param>
        /// <param name="isAll">true表示所有</param>
        /// <returns></returns>
        List<FileFolderWithFilelist> GetAll(int localWorkFolderId, bool isAll, int pageCount, System.DateTime lastTime);

        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="fileName">文件集合</param>
        /// <param name="titile">文件标签</param>
        /// <param name="IsSmiles">是否detify</param>
        /// <param name="elements">更新的元素</param>
        /// <returns>ModelList</returns>
        List<FileFolderWithFilelist> GetInfo(List<string> fileName, List<AllMarksModel> titile, bool IsSmiles, List<object> elements);

        /// <summary>
        /// 从数据库1.0升级为最新的库之后，数据迁移的方法
        /// </summary>
        /// <param name="DBPath">旧数据文件路径</param>
        void CopyOldDBDataToNewDB(string DBPath);

        /// <summary>
        /// 从化学GL导入最新的库之后，数据迁移的方法
        /// </summary>
        /// <param name="path">旧数据文件路径</param>
        void CopyXML(string path);



    }
}
