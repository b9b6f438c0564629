using System.Collections.Generic;
using RalteTec.Model.FileMonitor;

namespace RalteTec.WpfForm.FileMonitor.Interface
{
    /// <summary>
    /// 文件操作
    /// </summary>
    public interface ILocalFileDB
    {
        //查看是否修改文件缩略图，查询时候需要几个字段

        /// <summary>
        ///  根据条件查询都有哪些
        /// </summary>
        /// <param name="sql">查询条件</param>
        /// <returns></returns>
        List<LocalFileModel> GetALL(string sql);

        /// <summary>
        /// 添加文件
        /// </summary>
        /// <param name="model">需要添加的文件</param>
        /// <returns></returns>
        bool Add(LocalFileModel model);

        /// <summary>
        /// 更新文件,但是不能有所为重名
        /// 如果重名则不能修改路径
        /// </summary>
        /// <param name="model">需要修改的文件</param>
        /// <param name="oldFileName">需要修改的文件的旧文件名</param>
        /// <returns></returns>
        bool Update(LocalFileModel model, string oldFileName, string path);

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="filePath">文件的文件夹路径</param>
        /// <returns></returns>
        bool Delete(string fileName, string filePath);

        /// <summary>
        /// 修改文件，但是不能修改文件的路径,如果重名不能修改
        /// </summary>
        /// <param name="model">需要修改的model</param>
        /// <returns></returns>
        bool Update_Info(LocalFileModel model);

        /// <summary>
        /// 获取没有删除的数据
        /// </summary>
        /// <param name="fileType">文件类型</param>
        /// <param name="fileName">没有后缀的文件名称文件</param>
        /// <param name="path">文件夹地址</param>
        /// <returns></returns>
        LocalFileModel GetFile(string fileType, string fileName, string path);

        /// <summary>
        /// 获取有备份的文件集合
        /// </summary>
        /// <returns></returns>
        List<LocalFileModel> GetBackupList();

        /// <summary>
        /// 获取单个备份文件
        /// </summary>
        /// <returns></returns>
        FileFolderWithFilelist GetBackupModel(int fileId);

        /// <summary>
        /// 备份后修改状态
        /// </summary>
        /// <param name="fileID"></param>
        /// <returns></returns>
        bool Update_Backup(int fileID);

        /// <summary>
        /// 重命名文件
        /// </summary>
        /// <param name="model">文件</param>
        /// <returns></returns>
        int UpdateSysFileName(LocalFileModel model);


        /// <summary>
        /// 重命名文件
        /// </summary>
        /// <param name="fileId">文件ID</param>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        int UpdateSysFileName(int fileId, string fileName);



        /// <summary>
        /// 备份失败重置文件状态
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        bool ResetBackup(string fileName);


        /// <summary>
        /// 恢复文件
        /// </summary>
        /// <param name="fileId"></param>
        /// <returns></returns>
        bool EecoverFile(int fileId);

        /// <summary>
        /// 是否为重名
        /// </summary>
        /// <param name="name">文件名</param>
        /// <param name="folderId">文件总夹</param>
        /// <returns></returns>
        bool IsFileName(string name, int folderId);

        /// <summary>
        /// 更新下载的模板
        /// </summary>
        /// <param name="path"></param>
        /// <param name="filename"></param>
        void UpdateDownloadMarks(string path, string filename);

        /// <summary>
        /// 获取工作区的所有文件
        /// </summary>
        /// <param name="workSpacePath">工作区地址</param>
        /// <returns></returns>
        List<LocalFileModel> GetAllFileInWorkSpace(string workSpacePath);

    }
}
