using CefSharp.Wpf;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.Model;
using RalteTec.WpfForm.CSharpControl;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// MainWindow members for the file manager pages (local files and backup), the account,
    /// the update check and the help menu.
    /// </summary>
    public partial class MainWindow
    {
        #region 文件管理-本地文件
        /// <summary>
        /// "Edit" on a local file of the file manager page: the file opens in the editor.
        /// </summary>
        public void LoadLocalChemFile(string data)
        {
            LocalFileInfoModel model = JsonHelper.Deserializer<LocalFileInfoModel>(data);
            this.Dispatcher.Invoke(() =>
            {
                ShowTable(btnStructureEdit.Name);
                OpenChemFileWithLoading(model.Path);
            });
        }

        /// <summary>
        /// Renames the file on disk and in the work-folder database, then refreshes the page.
        /// </summary>
        public void RenameLocalFile(string data, ChromiumWebBrowser browser)
        {
            HideFileManagerContextMenu();
            LocalFileInfoModel model = JsonHelper.Deserializer<LocalFileInfoModel>(data);
            this.Dispatcher.Invoke(() =>
            {
                if (IsOpenInTab(model.Path))
                {
                    return;
                }
                var dialog = new RenameWindow(model.Name, model.Path, false) { Owner = this };
                dialog.FileNameRepeatCheck += (name, path) => FileNameRepeat(path.ToString(), name.ToString());
                bool? result = dialog.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    try
                    {
                        string newPath = Path.Combine(Path.GetDirectoryName(model.Path), dialog.NewFileName);
                        File.Move(model.Path, newPath);
                        UpdateFileName(model.Id, dialog.NewFileName);
                        CefSharp.WebBrowserExtensions.ExecuteScriptAsync(browser, "window.nativeRefreshAllFile", true);
                    }
                    catch (Exception ex)
                    {
                        KDLogger.Error("MainWindow", "RenameLocalFile", ex);
                        ShowMessage(ex.Message);
                    }
                }
            });
        }

        /// <summary>
        /// An open file is locked by its tab and cannot be moved or deleted: says so and answers true.
        /// </summary>
        private bool IsOpenInTab(string path)
        {
            if (allDrawPalettes.Any(s => s.Value.FilePath == path))
            {
                ShowMessage((string)FindResource(StringKeyID.saveFileInUseNotReplace));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Edits the tags of a local file; they are stored in the work-folder database.
        /// </summary>
        public void EditLocalFileMarks(string data, ChromiumWebBrowser browser)
        {
            HideFileManagerContextMenu();
            LocalFileInfoModel model = JsonHelper.Deserializer<LocalFileInfoModel>(data);
            this.Dispatcher.Invoke(() =>
            {
                List<FileMarkItemModel> marks = new List<FileMarkItemModel>();
                if (model.Tags != null)
                {
                    foreach (var tag in model.Tags)
                    {
                        marks.Add(new FileMarkItemModel { MarkID = tag.MarkID, MarkContent = tag.MarkContent, MarkKeepStatus = "Original" });
                    }
                }
                var dialog = new MarkManageWindow((int)model.Id, marks) { Owner = this };
                dialog.FetchFilterMarksList += (text) => localMarkDbImpl.GetFuzzyMarks(text)
                    .Select(s => new FileMarkItemModel { MarkID = s.ID, MarkContent = s.Marks })
                    .ToList();
                bool? result = dialog.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    localMarkDbImpl.Add(dialog.FinalMarksList, (int)model.Id);
                    CefSharp.WebBrowserExtensions.ExecuteScriptAsync(browser, "window.nativeRefreshAllFile", true);
                }
            });
        }

        /// <summary>
        /// Deletes a local file from disk and from the work-folder list, after confirmation.
        /// </summary>
        public void DeleteLocalFiles(string data, ChromiumWebBrowser browser)
        {
            HideFileManagerContextMenu();
            LocalFileInfoModel model = JsonHelper.Deserializer<LocalFileInfoModel>(data);
            this.Dispatcher.Invoke(() =>
            {
                if (IsOpenInTab(model.Path))
                {
                    return;
                }
                var dialog = new ConfirmWindow(string.Format((string)FindResource("cldfmDeleteConfirmContet"), model.Name)) { Owner = this };
                bool? result = dialog.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    try
                    {
                        if (File.Exists(model.Path))
                        {
                            File.Delete(model.Path);
                        }
                        DeletFileFromDB(model.Id);
                        CefSharp.WebBrowserExtensions.ExecuteScriptAsync(browser, "window.nativeRefreshAllFile", true);
                    }
                    catch (Exception ex)
                    {
                        KDLogger.Error("MainWindow", "DeleteLocalFiles", ex);
                        ShowMessage(ex.Message);
                    }
                }
            });
        }

        /// <summary>
        /// Shows the file in Explorer.
        /// </summary>
        public void LocalPosition(string data)
        {
            LocalFileInfoModel model = JsonHelper.Deserializer<LocalFileInfoModel>(data);
            if (model != null && File.Exists(model.Path))
            {
                Process.Start("explorer.exe", "/select,\"" + model.Path + "\"");
            }
        }

        /// <summary>
        /// True while a backup to the cloud is running; the pages then start no other one.
        /// </summary>
        public bool CloseUploadToCloud()
        {
            return IsBackupInProgress;
        }

        /// <summary>
        /// A click in a page closes the window's own open menus.
        /// </summary>
        public void hideNativeContextMenu()
        {
            this.Dispatcher.Invoke(() =>
            {
                if (ContextMenuStripPalleteRight != null)
                {
                    ContextMenuStripPalleteRight.IsOpen = false;
                }
                mRootMenu.IsSubmenuOpen = false;
            });
        }

        /// <summary>
        /// The file manager page asks for the UI language.
        /// </summary>
        public void setLanguage()
        {
            this.Dispatcher.Invoke(() =>
            {
                FileManageExecuteScript("window.getLanguage", ApplicationStatus.CurrentLanguagePage.LanguageShortCode);
            });
        }

        public void setLanguageSearch()
        {
            this.Dispatcher.Invoke(() =>
            {
                fileSearchBrowser?.ExecuteJsScript("window.getLanguage", ApplicationStatus.CurrentLanguagePage.LanguageShortCode);
            });
        }

        /// <summary>
        /// Same refresh as after the download dialog changed the work folders.
        /// </summary>
        private void SaveAsDialog_WorkFolderChanged(object message)
        {
            FileManageExecuteScript("window.nativeRefreshAllFile", true);
            GetFileManagerLocalFolderList("{}");
        }
        #endregion

        #region 文件管理-备份
        /// <summary>
        /// Shows a backup state on the file's row of the page (file JSON, state name, message).
        /// </summary>
        private void UpdateBackUpState(string data, FileBackUpState state, ChromiumWebBrowser browser, string message)
        {
            this.Dispatcher.Invoke(() =>
            {
                CefSharp.WebBrowserExtensions.ExecuteScriptAsync(browser, "window.setBackUpState", data, state.ToString(), message);
            });
        }

        /// <summary>
        /// Clears the row's state (an empty state) after the given number of seconds.
        /// </summary>
        private void PauseHideBackUpState(string data, ChromiumWebBrowser browser, int s)
        {
            new KDThread(() =>
            {
                Thread.Sleep(s * 1000);
                this.Dispatcher.Invoke(() =>
                {
                    CefSharp.WebBrowserExtensions.ExecuteScriptAsync(browser, "window.setBackUpState", data, "", "");
                });
            }, "PauseHideBackUpState", true).Start();
        }

        /// <summary>
        /// The cloud already holds a file of that name: overwrite it, keep both (the server picks
        /// a new name) or cancel.
        /// </summary>
        private async void ChooseBackupMethod(LocalFileInfoModel fileInfoModel, string fileInfodata, string fileName, ChromiumWebBrowser browser)
        {
            FileBackupMode mode = this.Dispatcher.Invoke(() =>
            {
                ThreeButtonConfirmWindow dialog = new ThreeButtonConfirmWindow()
                {
                    ConfirmTipText = string.Format((string)FindResource("localOperateFileRepeat"), fileName),
                    SureButton1Text = (string)FindResource("cloudOperateFileRepeatDeal1"),
                    SureButton2Text = (string)FindResource("cloudOperateFileRepeatDeal2"),
                    Owner = this
                };
                dialog.ShowDialog();
                if (dialog.ClickedButton == ThreeButtonWindowClickButton.Button1)
                {
                    return FileBackupMode.Overwrite;
                }
                if (dialog.ClickedButton == ThreeButtonWindowClickButton.Button2)
                {
                    return FileBackupMode.AutoReName;
                }
                return FileBackupMode.Ignore;
            });
            if (mode == FileBackupMode.Ignore)
            {
                UpdateBackUpState(fileInfodata, FileBackUpState.cancel, browser, "");
                return;
            }
            var (backupResult, backupData) = await FetchData.LocalFileHelper.HttpSingleBackup(mode, fileInfoModel, fileName);
            if (backupResult.IsSuccess && backupData != null && backupData.Code == 200)
            {
                UpdateBackUpState(fileInfodata, FileBackUpState.success, browser, "");
            }
            else
            {
                UpdateBackUpState(fileInfodata, FileBackUpState.error, browser, backupData?.Message ?? "");
            }
            PauseHideBackUpState(fileInfodata, browser, 3);
            // Code 521: the cloud file count limit is exceeded, as in StartLocalFileBackup.
            if (backupData?.Code == 521)
            {
                PermissionManager.ShowPermissionWarnAlter(this, (string)FindResource("permissionvip_cloud_filecount_exceeds_limit"));
            }
        }
        #endregion

        #region 账户
        /// <summary>
        /// Login state changed: header, company bar, the pages' tokens and the message centre.
        /// </summary>
        private void LoingStatusChange(bool isLogin)
        {
            this.Dispatcher.Invoke(() =>
            {
                btnLogin.Visibility = isLogin ? Visibility.Collapsed : Visibility.Visible;
                btnLogined.Visibility = isLogin ? Visibility.Visible : Visibility.Collapsed;
                UserDataChange();
                CompanyBarRefresh(isLogin);
                if (isLogin)
                {
                    setBrowserCloudToken();
                }
                else
                {
                    cleanBrowserCloudToken();
                }
                reloadMessageWeb();
            });
        }

        /// <summary>
        /// Name and picture of the logged-in user in the header.
        /// </summary>
        private void UserDataChange()
        {
            this.Dispatcher.Invoke(() =>
            {
                UserAccountModel user = UserAccountMemoryHelper.IsLogin() ? UserAccountMemoryHelper.GetUserAccount() : null;
                mLoginUserName.Text = user?.nickName ?? "";
                imgUserHead.Source = null;
                if (user != null && !string.IsNullOrEmpty(user.headImgs))
                {
                    try
                    {
                        ImageLoader.loadOSSID(imgUserHead, user.headImgs);
                    }
                    catch (Exception ex)
                    {
                        KDLogger.Error("MainWindow", "UserDataChange", ex);
                    }
                }
            });
        }

        private void Login_Closed(object sender, EventArgs e)
        {
            btnLogin.IsEnabled = true;
            loginWindow = null;
            Activate();
        }

        /// <summary>
        /// Header after logout: login button, no user, pop-ups closed.
        /// </summary>
        private void SetMinWindowLogoutStatus()
        {
            popLoginUserInfo.IsOpen = false;
            popVipLoginUserInfo.IsOpen = false;
            btnLogined.Visibility = Visibility.Collapsed;
            btnLogin.Visibility = Visibility.Visible;
            btnLogin.IsEnabled = true;
            mLoginUserName.Text = "";
            imgUserHead.Source = null;
        }

        /// <summary>
        /// File manager after logout: the pages lose the token and show the local files.
        /// </summary>
        private void SetCloudFileManageLogoutStatus()
        {
            cleanBrowserCloudToken();
            btnFileManageCloud.IsChecked = false;
            btnFileManageNative.IsChecked = true;
            FileManageExecuteScript("window.refreshManageLocalData");
        }
        #endregion

        #region 更新
        /// <summary>
        /// Asks the server for the newest version; ReleaseDownloadDataCompleted decides whether it
        /// is downloaded.
        /// </summary>
        private async void CheckAndDownNewVersion()
        {
            try
            {
                var requestParams = HttpManager.GetRequestParams();
                requestParams.Method = System.Net.Http.HttpMethod.Get;
                var (response, netBean) = await HttpManager.HttpRequest<NetBean<WindowsVersionModel>>(UrlConfig.WindowUpdateUrl, requestParams);
                if (response.IsSuccess && netBean != null && netBean.IsOk() && netBean.Data != null)
                {
                    this.Dispatcher.Invoke(() => ReleaseDownloadDataCompleted(netBean.Data));
                }
            }
            catch (Exception ex)
            {
                KDLogger.Error("MainWindow", "CheckAndDownNewVersion", ex);
            }
        }

        /// <summary>
        /// Downloads the installer as UpdatePath\&lt;version&gt;.exe (the name UpdateWindow looks
        /// for), then records the version in downloadVersion.dat and offers the update.
        /// </summary>
        private void DownloadUpdateFile(WindowsVersionModel versionModel)
        {
            string updateDir = PathConfig.UpdatePath;
            string target = Path.Combine(updateDir, versionModel.versionCode + ".exe");
            string temp = target + ".download";
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(versionModel.fileUrl, temp);
                }
                if (!string.IsNullOrEmpty(versionModel.FileMD5)
                    && !string.Equals(HelpToolClass.MD5Hash.GetMD5HashFromFile(temp), versionModel.FileMD5, StringComparison.OrdinalIgnoreCase))
                {
                    File.Delete(temp);
                    return;
                }
                if (File.Exists(target))
                {
                    File.Delete(target);
                }
                File.Move(temp, target);
                File.WriteAllText(Path.Combine(updateDir, "downloadVersion.dat"), versionModel.versionCode);
                this.Dispatcher.Invoke(() => OpenUpdateWindow());
            }
            catch (Exception ex)
            {
                KDLogger.Error("MainWindow", "DownloadUpdateFile", ex);
                try
                {
                    File.Delete(temp);
                }
                catch
                {
                }
            }
        }
        #endregion

        #region 帮助
        private void OpenHelpVersionWindow()
        {
            new VersionWindow { Owner = this }.ShowDialog();
        }

        private void OpenFeedbackWindow()
        {
            new Windows.FeedbackWindow { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Alerts that came while the window was minimised are shown once it is back.
        /// </summary>
        private void ShowSaveAlertMsgs()
        {
            if (WindowState == WindowState.Minimized || alertMsgs.Count == 0)
            {
                return;
            }
            List<MqttAlertMsg> messages = alertMsgs.ToList();
            alertMsgs.Clear();
            foreach (MqttAlertMsg message in messages)
            {
                MessageWebWindow window = new MessageWebWindow(this);
                window.SetMessageModel(message);
                window.UrlCallback += Window_UrlCallback1;
                window.Show();
                window.WindowLocatonChange(true);
            }
        }
        #endregion

        #region 富文本(网页编辑器)
        public void RichTextToPalette(string html)
        {
            KDPaletteUtil.OnInputFinish(html, CurrentPalletePid);
        }

        public void CancelInput()
        {
            KDPaletteUtil.OnInputCancel(CurrentPalletePid);
        }

        public void ShowDevTool()
        {
            ShortCutKeyShowDevTool();
        }
        #endregion
    }
}
