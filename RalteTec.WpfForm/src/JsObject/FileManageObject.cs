/*
 * Passes each call, with its data unchanged, to a matching method of the held MainWindow, using
 * the file-manage variants of the cloud and local file operations. The two backup methods act only
 * when CloseUploadToCloud returns false. GetLocalFolderFileCount is the one method that sends a
 * result back: it gets a folder's JSON from the window and runs window.setFolderFileCount in
 * fileManageBrowser. getSelectSmilesAndPic and updateFileBackUping write state that other code
 * reads: the static VarConfig.ISJS flag and the window's IsBackupInProgress.
 */
using CefSharp;
using RalteTec.WpfForm.Config;
using RalteTec.WpfForm.Html;

namespace RalteTec.WpfForm.JsObject
{
    public class FileManageObject
    {
        /// <summary>
        /// Every method goes through this window, set only by the constructor; if a null window is
        /// passed in, each later call throws NullReferenceException.
        /// </summary>
        private MainWindow mainWindow;
        public FileManageObject(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;
        }
        public void pcLogin()
        {
            this.mainWindow.PCLogin();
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
            mainWindow.FileManageCloudFileDownload(data);
        }
        public void cloudReName(string data)
        {
            mainWindow.RenameFileManagerCloudFile(data);
        }
        public void cloudMark(string data)
        {
            mainWindow.EditFileManagerCloudFileMarks(data);
        }
        public void cloudDelete(string data)
        {
            mainWindow.DeleteFileManagerCloudFiles(data);
        }
        public void addLocalFolder()
        {
            mainWindow.AddLocalFolder();
        }
        public void localFileListBackup()
        {
            // The list backup runs only when CloseUploadToCloud returns false; when it returns
            // true, nothing is backed up and the caller gets no signal.
            if (!mainWindow.CloseUploadToCloud())
                mainWindow.LocalFileListBackup();
        }
        public void localFileBackup(string fileInfodata,string folderdata)
        {
            if (!mainWindow.CloseUploadToCloud())
                mainWindow.BackupManageLocalFile(fileInfodata,folderdata);
        }
        public void localEditFile(string data)
        {
            mainWindow.LoadLocalChemFile(data);
        }
        public void localReName(string data)
        {
           mainWindow.RenameFileManagerLocalFile(data);
        }
        public void localMark(string data)
        {
            mainWindow.EditFileManagerLocalFileMarks(data);
        }
        public void localDelete(string data)
        {
            mainWindow.DeleteFileManagerLocalFiles(data);
        }
        public void localPosition(string data)
        {
            mainWindow.LocalPosition(data);
        }
        public void getLocalFolderList(string data)
        {
            mainWindow.GetFileManagerLocalFolderList(data);
        }
        public void getLocalFolderFileList(string searchData, string folderData)
        {
            mainWindow.GetLocalFolderFileList(searchData, folderData);
        }
        public void GetLocalFolderFileCount(int folderId)
        {
            string result = mainWindow.GetLocalFolderModelJson(folderId);
            // The JSON goes through GSpanUtil.EncodeFaceHtml before it becomes the argument of the
            // page's setFolderFileCount; the script runs asynchronously, so this method can return
            // before the page is updated.
            mainWindow.fileManageBrowser.ExecuteScriptAsync("window.setFolderFileCount", GSpanUtil.EncodeFaceHtml(result));
        }
        public void SetPrevBackupDatetime()
        {
            mainWindow.SetPrevOneKeyBackupDatetime();
        }
        public void showMessage(string str)
        {
            mainWindow.ShowMessageAsync(str, true);
        }
        public void getSelectSmilesAndPic(int tabIndex, int stat)
        {
            // Only stat 1 sets ISJS and calls PauseUpdateSelectPicAndSmiles for tabIndex with
            // false and true; any other value, not just 0, clears ISJS without touching the
            // window.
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
            mainWindow.fileManageBrowser.ShowDevTools();
        }
        public void hideNativeContextMenu()
        {
            mainWindow.hideNativeContextMenu();
        }
        public void updateFileBackUping(bool backUping)
        {
            // The page's flag is stored on the window as given, and nothing here checks it against
            // the backup methods above.
            mainWindow.IsBackupInProgress = backUping;
        }
        public void setLanguage() {
            mainWindow.setLanguage();
        }
    }
}
