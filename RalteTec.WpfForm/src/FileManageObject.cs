/*
 * Most methods forward a call to the MainWindow given at construction, passing their string
 * arguments on unchanged, so callers can reach login, cloud-file, local-file, backup and language
 * actions through one object. Two methods do more than forward. GetLocalFolderFileCount sends
 * folder JSON back to the page in fileManageBrowser through a script call. getSelectSmilesAndPic
 * sets the shared VarConfig.ISJS flag before deciding whether to call the window.
 */
using CefSharp;
using RalteTec.WpfForm.Config;
using RalteTec.WpfForm.Html;

namespace RalteTec.WpfForm
{
    public class FileManageObject
    {
        /// <summary>
        /// Set once by the constructor and used by every method. It must not be null, since no
        /// member checks it before use.
        /// </summary>
        MainWindow mainWindow;

        public FileManageObject(MainWindow mainWindow)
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
            mainWindow.ConfirmDownload(data);
        }

        public void cloudReName(string data)
        {
            mainWindow.RenameCloudFile(data);
        }

        public void cloudMark(string data)
        {
            mainWindow.EditCloudFileMarks(data);
        }

        public void cloudDelete(string data)
        {
            mainWindow.DeleteCloudFiles(data);
        }

        public void addLocalFolder()
        {
            mainWindow.AddLocalFolder();
        }

        public void localFileListBackup()
        {
            mainWindow.LocalFileListBackup();
        }

        public void localFileBackup(string fileInfodata, string folderdata)
        {
            mainWindow.LocalFileBackup(fileInfodata, folderdata);
        }

        public void localEditFile(string data)
        {
            mainWindow.LocalEditFile(data);
        }

        public void localReName(string data)
        {
            mainWindow.RenameLocalFile(data);
        }

        public void localMark(string data)
        {
            mainWindow.EditLocalFileMarks(data);
        }

        public void localDelete(string data)
        {
            mainWindow.DeleteLocalFiles(data);
        }

        public void localPosition(string data)
        {
            mainWindow.LocalPosition(data);
        }

        public void getLocalFolderList(string data)
        {
            mainWindow.GetLocalFolderList(data);
        }

        public void getLocalFolderFileList(string searchData, string folderData)
        {
            mainWindow.GetLocalFolderFileList(searchData, folderData);
        }

        public void GetLocalFolderFileCount(int folderId)
        {
            string data = mainWindow.GetLocalFolderModelJson(folderId);
            // The folder's JSON is encoded by GSpanUtil.EncodeFaceHtml and passed as the argument
            // to the page function window.setFolderFileCount. Nothing is returned to the caller,
            // and the script call is not awaited.
            mainWindow.fileManageBrowser.ExecuteScriptAsync("window.setFolderFileCount", GSpanUtil.EncodeFaceHtml(data));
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
            // With stat 1 the flag becomes true and the window is asked to update for tabIndex.
            // Any other stat, such as 0 or 2, only sets the flag to false and ignores tabIndex.
            if (stat == 1)
            {
                VarConfig.ISJS = true;
                mainWindow.PauseUpdateSelectPicAndSmiles(tabIndex, false, true);
            }
            else
            {
                VarConfig.ISJS = false;
            }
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
            mainWindow.IsBackupInProgress = backUping;
        }

        public void setLanguage()
        {
            mainWindow.setLanguage();
        }
    }
}
