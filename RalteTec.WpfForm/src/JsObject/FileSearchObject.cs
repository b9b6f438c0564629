/*
 * Passes each call to the held MainWindow like the file-manage object does, but it uses the search
 * variants of the rename, mark, delete, folder-list, backup and language methods, and it targets
 * fileSearchBrowser. Backups are again skipped when CloseUploadToCloud returns true.
 * GetLocalFolderFileCount sends a folder's JSON back to the page through
 * window.setFolderFileCount. getSelectSmilesAndPic writes the static VarConfig.ISJS, which the
 * file-manage object also writes, so the last call from either one decides its value.
 */
using CefSharp;
using RalteTec.WpfForm.Config;
using RalteTec.WpfForm.Html;

namespace RalteTec.WpfForm.JsObject
{
    public class FileSearchObject
    {
        /// <summary>
        /// Set once in the constructor; each method depends on it being non-null.
        /// </summary>
        private readonly MainWindow mainWindow;
        public FileSearchObject(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;
        }
        public void pcLogin()
        {
            mainWindow.PCLogin();
        }
        public void docMore()
        {    
            mainWindow.DocMore();
        }
        public void register()
        {
            mainWindow.Register();
        }
        public void cloudDownload(string data)
        {
            mainWindow.FileSearchCloudFileDownload(data);
        }
        public void cloudReName(string data)
        {
            mainWindow.RenameFileSearchCloudFile(data);
        }
        public void cloudMark(string data)
        {
            mainWindow.EditFileSearchCloudFileMarks(data);
        }
        public void cloudDelete(string data)
        {
            mainWindow.DeleteFileSearchCloudFiles(data);
        }
        public void addLocalFolder()
        {
            mainWindow.AddLocalFolder();
        }
        public void localFileListBackup()
        {
            // The backup happens only if CloseUploadToCloud returns false; otherwise the request
            // is dropped without a message.
            if(!mainWindow.CloseUploadToCloud())
              mainWindow.LocalFileListBackup();
        }
        public void localFileBackup(string fileInfodata, string folderdata)
        {
            if (!mainWindow.CloseUploadToCloud())
                mainWindow.BackupSearchLocalFile(fileInfodata, folderdata);
        }
        public void localEditFile(string data)
        {
            mainWindow.LoadLocalChemFile(data);
        }
        public void localReName(string data)
        {
            mainWindow.RenameFileSearchLocalFile(data);
        }
        public void localMark(string data)
        {
            mainWindow.EditFileSearchLocalFileMarks(data);
        }
        public void localDelete(string data)
        {
            mainWindow.DeleteFileSearchLocalFiles(data);
        }
        public void localPosition(string data)
        {
            mainWindow.LocalPosition(data);
        }
        public void getLocalFolderList(string data)
        {
            mainWindow.GetLocalFolderListSearch(data);
        }
        public void getLocalFolderFileList(string searchData, string folderData)
        {
            mainWindow.GetLocalFolderFileListSearch(searchData, folderData);
        }
        public void GetLocalFolderFileCount(int folderId)
        {
            string result = mainWindow.GetLocalFolderModelJson(folderId);
            // The result is sent to the search page, not the file-manage page, after
            // EncodeFaceHtml encoding; the call does not wait for the script to finish.
            mainWindow.fileSearchBrowser.ExecuteScriptAsync("window.setFolderFileCount", GSpanUtil.EncodeFaceHtml(result));
        }
        public void SetPrevBackupDatetime()
        {
            mainWindow.SetPrevOneKeyBackupDatetime();
        }
        public void showMessage(string str)
        {
            mainWindow.ShowMessageAsync(str, true);
        }
        public void getSelectSmilesAndPic(int tabIndex,int stat)
        {
            // stat 1 turns ISJS on and calls PauseUpdateSelectPicAndSmiles(tabIndex, false, true);
            // every other stat value turns ISJS off and does nothing else.
            if (stat == 1)//open
            {
                VarConfig.ISJS = true;
                mainWindow.PauseUpdateSelectPicAndSmiles(tabIndex, false, true);
            }
            else//close
                VarConfig.ISJS = false;
        }
        public void showDevTool()
        {
            mainWindow.fileSearchBrowser.ShowDevTools();
        }
        public void hideNativeContextMenu()
        {
            mainWindow.hideNativeContextMenu();
        }
        public void updateFileBackUping(bool backUping)
        {
            mainWindow.IsBackupInProgress = backUping;
        }
        public void setLanguage()
        {
            // This calls setLanguageSearch rather than setLanguage, which the file-manage object
            // uses.
            mainWindow.setLanguageSearch();
        }
    }
}
