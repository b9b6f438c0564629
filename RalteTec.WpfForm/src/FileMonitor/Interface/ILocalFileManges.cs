using System.Collections.Generic;
using RalteTec.Model.FileMonitor;
using RalteTec.Model;

namespace RalteTec.WpfForm.FileMonitor.Interface
{
    /// <summary>
    /// Contract for local file queries, renaming and deletion; LastCreateTime together with
    /// PageSize pages the file list, ten items by default.
    /// </summary>
    public interface ILocalFileManges
    {
        #region 获取文件夹
        /// <summary>
        /// 一个文件下的其文件夹
        /// </summary>
        /// <param name="Smiles">SMILES</param>
        /// <param name="FileName">文件名字</param>
        /// <returns></returns>
        List<LocalFolder> GetLocalFolderInfo(string Smiles, string FileName, string FileTag);

        /// <summary>
        /// 获取一个文件夹下的
        /// </summary>
        /// <param name="Smiles">Smiles字符串</param>
        /// <param name="FileTag">文件标签</param>
        /// <param name="FileName">文件名称</param>
        /// <param name="FolderId">文件夹ID</param>
        /// <param name="LastCreateTime">最后时间</param>
        /// <param name="PageSize">数量</param>
        /// <returns></returns>
        List<LocalFileInfoModel> GetLocalFileList(string Smiles, string FileName, string FileTag, long FolderId, string LastCreateTime, int PageSize = 10);
        #endregion
        #region 文件名修改

        /// <summary>
        /// Renames the file with this id; check FileNameRepeat first, because it returns nothing to
        /// report a clash.
        /// </summary>
        void UpdateFileName(long fileId, string fileName);

        #endregion
        /// <summary>
        /// 重命名的时候文件名是否重复
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="fileName">重命名的名字</param>
        /// <returns></returns>
        bool FileNameRepeat(string path, string fileName);

        #region 删除文件
        /// <summary>
        /// Deletes the file with this id; it returns nothing, so failures are not reported.
        /// </summary>
        void DeletFile(long fileId);
        #endregion


        /// <summary>
        /// 修改文件的Tag标签
        /// </summary>
        /// <param name="folderPath"></param>
        /// <param name="fileName"></param>
        /// <param name="path"></param>
        void UpdateSmilesAndBase64(string folderPath, string fileName, string path);
        #region  获取单个文件
        /// <summary>
        /// 获取文件对象
        /// </summary>
        /// <param name="path"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        LocalFileModel GetLocalFileModel(string path, string filename);
        #endregion





        /// <summary>
        /// 根据文件夹ID值获取相应的模型实体
        /// </summary>
        /// <param name="folderId">文件夹的ID值</param>
        /// <returns>文件夹的模型实体</returns>
        LocalFolder GetLocalFolderModel(long folderId);
    }
}
