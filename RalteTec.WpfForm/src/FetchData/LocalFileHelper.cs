/*
 * Sends local-file requests to the server through HttpManager: a lookup of files with the same
 * name, and backup uploads of a file together with its thumbnail picture. Each method gets a
 * RequestParams from HttpManager.GetRequestParams, sets POST, adds body or file fields, and awaits
 * HttpManager.HttpRequest, which yields the raw response and the parsed bean. Both backup methods
 * choose the add URL for Overwrite mode and the rename URL for any other mode. BackupFileItem
 * first resolves the file and thumbnail paths from a locally cached record found by numeric id,
 * then uploads them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Handlers;
using System.Threading.Tasks;
using RalteTec.Config;
using RalteTec.Model;
using RalteTec.WpfForm.FileMonitor.Impl;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Model;

namespace RalteTec.WpfForm.FetchData
{
    /// <summary>
    /// 本地文件操作，上传，发送相关操作
    /// </summary>
    public static class LocalFileHelper
    {
        /// <summary>
        /// 根据文件名查找后台同名文件列表
        /// 包括同名，不同后缀名文件的查找
        /// </summary>
        /// <param name="fileName"></param>
        public static async Task<(HttpResponse, NetBean<FolderFileExtModel> data, FolderFileExtModel)>
            CheckRepeatByFileNameUrl(string fileName)
        {
            var requestAccountParameterUrl = UrlConfig.CheckRepeatByFileNameUrl;

            RequestParams @params = HttpManager.GetRequestParams();
            @params.Method = HttpMethod.Post;
            @params.AddBodyParam("FileName", fileName);
            // The file name travels as a JSON body here, while the backup requests below send file
            // fields.
            @params.asJsonContent = true;
            
            var (result, availableAccountModel) = await
                HttpManager.HttpRequest<NetBean<FolderFileExtModel>>(requestAccountParameterUrl, @params);

            // Data is taken only when the HTTP call succeeded and the bean reports OK.
            if (result.IsSuccess && availableAccountModel.IsOk())
            {
                FolderFileExtModel data = availableAccountModel.Data;
                return (result, availableAccountModel, data);
            }
            // On failure the response and bean are still returned, so callers can read the error,
            // but the third item is null.
            return (result, availableAccountModel, null);
        }
        
        /// <summary>
        /// 单个文件备份
        /// </summary>
        /// <param name="backupMode"></param>
        /// <param name="fileInfoModel"></param>
        /// <param name="fileName"></param>
        public static async Task<(HttpResponse, NetBean<Dictionary<string, string>>)> HttpSingleBackup(
            FileBackupMode backupMode, LocalFileInfoModel fileInfoModel, string fileName)
        {
            var requestBackupUrl = UrlConfig.LocalFileBackupAddUrl;
            // For example, Overwrite posts to LocalFileBackupAddUrl, while every other mode posts
            // to LocalFileBackupReNameUrl.
            if (backupMode != FileBackupMode.Overwrite)
                requestBackupUrl = UrlConfig.LocalFileBackupReNameUrl;

            RequestParams @paramsBackup = HttpManager.GetRequestParams();
            @paramsBackup.Method = HttpMethod.Post;
            // Both file fields take local paths from the model: the main file from Path and the
            // thumbnail from PicPath.
            @paramsBackup.AddFileParam("oss", fileInfoModel.Path);
            @paramsBackup.AddFileParam("smallpic", fileInfoModel.PicPath);
            @paramsBackup.AddBodyParam("fileName", fileName);
            // Smiles is passed as-is here, whereas BackupFileItem replaces a null value with an
            // empty string.
            @paramsBackup.AddBodyParam("filesmiles", fileInfoModel.Smiles);

            var (result, availableAccountModel) = await
                HttpManager.HttpRequest<NetBean<Dictionary<string, string>>>(requestBackupUrl, @paramsBackup);

            return (result, availableAccountModel);
        }

        /// <summary>
        /// 单个文件备份-同步版本
        /// </summary>
        /// <param name="fileIdString"></param>
        /// <param name="backupFileModel"></param>
        /// <param name="fileNameWithWorkFolder"></param>
        /// <param name="backupMode"></param>
        /// <param name="msgHandler"></param>
        /// <returns></returns>
        public static async Task<(HttpResponse, NetBean<Dictionary<string, string>>)> BackupFileItem(
            string fileIdString,LocalFileDBImpl backupFileModel,string fileNameWithWorkFolder,
            FileBackupMode backupMode,ProgressMessageHandler msgHandler)
        {
            // Both items stay null when the id is not an integer or has no cached file list, so
            // callers must check for null before using the response or bean.
            HttpResponse result = null;
            NetBean<Dictionary<string, string>> availableAccountModel = null;

            // "42" parses to 42, while "abc" or an empty string fails and falls through to return
            // two nulls. InvariantCulture keeps parsing the same under any current culture.
            if (int.TryParse(fileIdString, NumberStyles.Integer, CultureInfo.InvariantCulture, out int fileId))
            {
                #region 拼装分享信息类

                // Starts empty; it is filled from the cached file list, and without one the null
                // result is returned below.
                BackupFileItemModel fileItemModel = new BackupFileItemModel();
                            
                //获取本地缓存文件信息
                var fileInfo = backupFileModel.GetBackupModel(fileId);
                var lstFileInfo = fileInfo?.FileList;
                // Only the first cached entry of FileList is used; any further entries are
                // ignored.
                if (lstFileInfo?.Count>0)
                {
                    fileItemModel = new BackupFileItemModel()
                    {                                
                        WorkFolderName = fileInfo.WorkFolderName,
                        FileName = lstFileInfo[0].FileName,
                        FileNamePinYin = lstFileInfo[0].FileName,
                        FileFolderPath = lstFileInfo[0].LocalWorkFolderPath,
                        FileSmiles = lstFileInfo[0].Smiles,
                        FileExtension = lstFileInfo[0].FileType,
                        ModifyTime = lstFileInfo[0].FileModifyDatetime,
                        FileImageBase64String = lstFileInfo[0].ThumbNail,
                    };

                }
                else
                {
                    return (result, availableAccountModel);
                }

                // A missing cache entry has already returned the null result above, so
                // Path.Combine is reached only with a cached file.
                string fileFullPath = Path.Combine(fileItemModel.FileFolderPath, fileItemModel.FileName);
                // The thumbnail is stored as a base64 string, so GetBase64PicPath turns it, with
                // the id string, into a path that can be uploaded as the smallpic file.
                string picFullPath = new LocalFileMangeImpl().GetBase64PicPath(fileItemModel.FileImageBase64String,fileIdString);
                #endregion

                #region 数据分享发送

                var requestBackupUrl = UrlConfig.LocalFileBackupAddUrl;
                // The same Overwrite-versus-rename URL choice as in HttpSingleBackup.
                if (backupMode != FileBackupMode.Overwrite)
                    requestBackupUrl = UrlConfig.LocalFileBackupReNameUrl;

                RequestParams @paramsBackup = HttpManager.GetRequestParams();
                @paramsBackup.Method = HttpMethod.Post;
                @paramsBackup.AddFileParam("oss", fileFullPath);
                @paramsBackup.AddFileParam("smallpic", picFullPath);
                // The server receives the caller's fileNameWithWorkFolder, not the cached FileName
                // used to build the local path.
                @paramsBackup.AddBodyParam("fileName", fileNameWithWorkFolder);
                // A null Smiles is sent as an empty string.
                @paramsBackup.AddBodyParam("filesmiles", fileItemModel.FileSmiles??"");
                
                (result, availableAccountModel) =
                    await HttpManager.HttpRequest<NetBean<Dictionary<string, string>>>(requestBackupUrl, @paramsBackup);
                #endregion
            }
            // When the id parsed and a cached file was found, this returns the upload's response
            // and bean.
            return (result, availableAccountModel);
        }
    }
}
