/*
 * This partial window class connects two embedded Chromium pages, the file manager page and the
 * file search page, to native WPF dialogs, background threads and the local file and cloud
 * services. A page calls a public method, for example through the FileSearchObject registered as
 * "FileManageJs". The method usually starts a KDThread, moves onto the UI thread with
 * Dispatcher.Invoke to show a modal dialog, and reports the outcome by calling a window.*
 * JavaScript function through ExecuteScriptAsync. The fileManageBrowser and fileSearchBrowser
 * fields and the fileManagerLoaded flag are shared by every method. Scripts go to the file manager
 * page only after FrameLoadEnd has set that flag, and to the search page only once its browser is
 * initialized.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using RalteTec.WpfForm.Html;
using RalteTec.WpfForm.CSharpControl;
using RalteTec.Config;
using CefSharp;
using CefSharp.Wpf;
using System.Windows.Interop;
using System.Windows.Shell;
using System.Diagnostics;
using System.Drawing;
using WindowState = System.Windows.WindowState;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;
using MenuItem = System.Windows.Controls.MenuItem;
using Brushes = System.Windows.Media.Brushes;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.WinForms;
using RalteTec.WpfForm.JsObject;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.FileMonitor.Impl;
using RalteTec.WpfForm.FileMonitor;

using Application = System.Windows.Forms.Application;
using RalteTec.WpfForm.Enums;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.http;
using Newtonsoft.Json;
using RalteTec.Common;
using System.Windows.Forms;
using RalteTec.Model;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Creates the file search browser once and shows it in cloudFileSearcheHost. The
        /// JavaScript object is registered with legacy binding before the browser is added to the
        /// visual tree, so the page can see "FileManageJs" when it first loads.
        /// </summary>
        public void InitFileSearch()
        {
            // Later calls keep the first browser and its registered object, so calling this
            // repeatedly is harmless.
            if (fileSearchBrowser != null) return;
            string fileSearchPath = PathConfig.FileSearchPath;
            fileSearchBrowser = new FileSearchBrowser($"{fileSearchPath}");
            fileSearchBrowser.Focus();
            // These file URL and local storage settings are applied to the browser before it is
            // initialized.
            var settings = new BrowserSettings(false)
            {
                FileAccessFromFileUrls = CefState.Enabled,
                UniversalAccessFromFileUrls = CefState.Enabled,
                WebSecurity = CefState.Enabled,
                LocalStorage = CefState.Enabled,
            };

            fileSearchBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            fileSearchBrowser.BrowserSettings = settings;
            fileSearchBrowser.HorizontalAlignment = HorizontalAlignment.Stretch;
            fileSearchBrowser.VerticalAlignment = VerticalAlignment.Stretch;

            // The page reaches the window's public methods through this object, which is built
            // with a reference to this window.
            FileSearchObject cloudObj = new FileSearchObject(this);
            fileSearchBrowser.JavascriptObjectRepository.Register("FileManageJs", cloudObj, false, null);
            fileSearchBrowser.HorizontalAlignment = HorizontalAlignment.Stretch;
            fileSearchBrowser.VerticalAlignment = VerticalAlignment.Stretch;
            cloudFileSearcheHost.Children.Add(fileSearchBrowser);

            // The host is made visible only after the browser is in place.
            cloudFileSearcheHost.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Builds an Exception from the Chromium error text and the failed URL, joined by a comma,
        /// so the logger records both in one message.
        /// </summary>
        private void FileManageBrowser_LoadError(object sender, LoadErrorEventArgs e)
        {
            Exception ex = new Exception(e.ErrorText + "," + e.FailedUrl);
            KDLogger.Error("MainWindow.FileManage", "LoadError", ex);
        }

        /// <summary>
        /// Synchronously asks the file manager page to close its context menu before a native
        /// dialog opens over it. Nothing is sent before the first FrameLoadEnd, and script errors
        /// are swallowed so the calling action still goes ahead.
        /// </summary>
        private void HideFileManagerContextMenu()
        {
            this.Dispatcher.Invoke(() =>
            {
                try
                {
                    if (this.fileManageBrowser == null || !fileManagerLoaded)
                    {
                        return;
                    }
                    // Passes 1 as the single argument to window.hideContextMenu.
                    CefSharp.WebBrowserExtensions.ExecuteScriptAsync(this.fileManageBrowser, "window.hideContextMenu", 1);
                }
                catch (Exception ex)
                {
                }

            });
        }

        /// <summary>
        /// Does the same for the search page, but checks IsBrowserInitialized because no load flag
        /// exists for this browser.
        /// </summary>
        private void HideFileSearchContextMenu()
        {
            this.Dispatcher.Invoke(() =>
            {
                try
                {
                    if (this.fileSearchBrowser == null || !fileSearchBrowser.IsBrowserInitialized)
                    {
                        return;
                    }
                    CefSharp.WebBrowserExtensions.ExecuteScriptAsync(this.fileSearchBrowser, "window.hideContextMenu", 1);
                }
                catch (Exception ex)
                {
                }

            });
        }

        /// <summary>
        /// Download threads call this from the background, so the script call is moved to the UI
        /// thread. The original item JSON is sent back with the state so the page can match it to
        /// the right item. The states sent are -1 on every cancel path, 1 once a save path is
        /// chosen, 2 after a download returns, and 3 on failure.
        /// </summary>
        private void SetCloudDownloadState(int state, string data, ChromiumWebBrowser browser)
        {
            this.Dispatcher.Invoke(() =>
            {
                CefSharp.WebBrowserExtensions.ExecuteScriptAsync(browser, "window.setCloudDownloadState", state, data);
            });
        }

        /// <summary>
        /// The flag must be set before setBrowserCloudToken runs, because that method skips the
        /// file manager page while the flag is false.
        /// </summary>
        private void FileManageBrowser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            fileManagerLoaded = true;
            setBrowserCloudToken();
            FocusWindow();
            // FrameLoadEnd fires for each frame, so this whole sequence can run more than once per
            // page load.
            fileManageBrowser.ShakeWeb();
        }

        /// <summary>
        /// Serializes the device data dictionary from HttpManager to JSON and passes it, with the
        /// API base URL, to window.setToken on every page that is ready. The JSON is built on the
        /// calling thread and only the script calls run on the UI thread.
        /// </summary>
        public void setBrowserCloudToken()
        {
            string token = UserAccountMemoryHelper.GetToken();
            var dict = HttpManager.GetWebDeviceData();
            string msgHeader = JsonConvert.SerializeObject(dict);
            this.Dispatcher.Invoke(() =>
            {
                // Same readiness rule as HideFileManagerContextMenu: there is no push until the
                // first frame has loaded. FrameLoadEnd calls this again, so a skipped push is
                // repeated once the page loads.
                if (this.fileManageBrowser != null && fileManagerLoaded)
                {
                    try
                    {
                        CefSharp.WebBrowserExtensions.ExecuteScriptAsync(this.fileManageBrowser, "window.setToken", msgHeader, UrlConfig.RalteTecAPPWebApiUrl);
                    }
                    catch (Exception ex)
                    {
                    }
                }
                if (fileSearchBrowser != null && fileSearchBrowser.IsBrowserInitialized)
                {
                    try
                    {
                        CefSharp.WebBrowserExtensions.ExecuteScriptAsync(this.fileSearchBrowser, "window.setToken", msgHeader, UrlConfig.RalteTecAPPWebApiUrl);
                    }
                    catch (Exception ex)
                    {

                    }
                }
            });
        }

        /// <summary>
        /// Sends an empty header string with the same URL to both pages. One try block wraps both
        /// calls, so an exception on the first page also skips the second.
        /// </summary>
        public void cleanBrowserCloudToken()
        {
            try
            {
                if (this.fileManageBrowser != null)
                {
                    CefSharp.WebBrowserExtensions.ExecuteScriptAsync(this.fileManageBrowser, "window.setToken", "", UrlConfig.RalteTecAPPWebApiUrl);
                }
                if (this.fileSearchBrowser != null)
                {
                    CefSharp.WebBrowserExtensions.ExecuteScriptAsync(this.fileSearchBrowser, "window.setToken", "", UrlConfig.RalteTecAPPWebApiUrl);
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs the cloud download flow. The user confirms, picks a save path, and resolves a name
        /// clash if one exists. The actual transfer then runs on its own KDThread, and each outcome
        /// is reported through SetCloudDownloadState.
        /// </summary>
        public void ConfirmDownload(string data, ChromiumWebBrowser browser)
        {
            try
            {
                // The context menu is closed first so it does not stay over the modal dialogs.
                HideFileManagerContextMenu();
                // The outer thread only hops back onto the UI thread, so all dialogs below run on
                // the dispatcher and the calling page is not blocked.
                new KDThread(new ThreadStart(delegate
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        // data is the page's JSON for one cloud file. Its FileName fills the
                        // dialogs and its ID fills the download URL.
                        CloudFileItemModel model = JsonHelper.Deserializer<CloudFileItemModel>(data);

                        ConfirmWindow confirmDialog = new ConfirmWindow(string.Format((string)FindResource("cldfmDownloadConfirmContet"), model.FileName))
                        {
                            Owner = this
                        };
                        bool? confirmResult = confirmDialog.ShowDialog();
                        // A null result (closed window) and false are both treated as a cancel.
                        if (!confirmResult.HasValue || !confirmResult.Value)
                        {
                            SetCloudDownloadState(-1, data, browser);
                            return;
                        }

                        FileDownloadWindow fileDownloadDialog =
                            new FileDownloadWindow(
                                model.FileName,
                                (string)FindResource("saveAsWindowDownloadHead")
                                )
                        { Owner = this };

                        // If the user edits work folders from this dialog, the file manager page
                        // and folder list are refreshed through
                        // FileDownloadDialog_WorkFolderChanged.
                        fileDownloadDialog.WorkFolderChanged += FileDownloadDialog_WorkFolderChanged;

                        bool? dialogResult = fileDownloadDialog.ShowDialog();
                        if (!dialogResult.HasValue || !dialogResult.Value)
                        {
                            SetCloudDownloadState(-1, data, browser);
                            return;
                        }
                        // State 1 is sent before the path is checked, so the page shows the start
                        // even when the overwrite dialog is cancelled afterwards (which then sends
                        // -1).
                        SetCloudDownloadState(1, data, browser);
                        string filename = fileDownloadDialog.FileName;
                        // No file exists at the chosen path, so the file downloads straight there
                        // without asking.
                        if (!File.Exists(filename))
                        {
                            new KDThread(() =>
                            {
                                try
                                {
                                    // The device data entries are sent as request headers so the
                                    // server receives the same values the pages get through
                                    // setToken.
                                    using (WebClient client = new WebClient())
                                    {
                                        string downUrl = string.Format(UrlConfig.CloudFileDownloadUrl, model.ID);
                                        var dict = HttpManager.GetWebDeviceData();
                                        foreach (var ditem in dict)
                                        {
                                            client.Headers.Add(ditem.Key, ditem.Value);
                                        }
                                        // The download marks are recorded against the chosen
                                        // folder path and file name before the transfer starts, so
                                        // they are written even if the download fails.
                                        localFileDbImpl.UpdateDownloadMarks(fileDownloadDialog.path, System.IO.Path.GetFileName(filename));
                                        client.DownloadFile(downUrl, filename);
                                        SetCloudDownloadState(2, data, browser);
                                        // After a success or failure, PauseHideBackUpState is
                                        // called with 3 for this item.
                                        PauseHideBackUpState(data, browser, 3);
                                    }
                                }
                                catch (WebException e)
                                {
                                    SetCloudDownloadState(3, data, browser);
                                    PauseHideBackUpState(data, browser, 3);
                                }
                            }, "DeleteCloudFiles", true).Start();
                        }
                        else
                        {

                            // A file already exists at the chosen path. The three-button dialog
                            // offers overwrite (Button1) or save under a numbered copy name
                            // (Button2). Closing it counts as a cancel.
                            ThreeButtonConfirmWindow overDialog = new ThreeButtonConfirmWindow()
                            {
                                ConfirmTipText = string.Format((string)FindResource("localOperateFileRepeat"), filename),
                                SureButton1Text = (string)FindResource("cloudOperateFileRepeatDeal1"),
                                SureButton2Text = (string)FindResource("cloudOperateFileRepeatDeal2"),
                                Owner = this
                            };

                            bool? overResult = overDialog.ShowDialog();
                            if (!overResult.HasValue || !overResult.Value)
                            {
                                SetCloudDownloadState(-1, data, browser);
                                return;
                            }

                            if (overDialog.ClickedButton == ThreeButtonWindowClickButton.Button1)
                            {
                                // This client is built on the UI thread with the headers, then
                                // used on the worker thread. It is not wrapped in a using block.
                                WebClient tempClient = new WebClient();
                                string downUrl = string.Format(UrlConfig.CloudFileDownloadUrl, model.ID);
                                var dict = HttpManager.GetWebDeviceData();
                                foreach (var ditem in dict)
                                {
                                    tempClient.Headers.Add(ditem.Key, ditem.Value);
                                }
                                new KDThread(() =>
                                {
                                    localFileDbImpl.UpdateDownloadMarks(fileDownloadDialog.path, System.IO.Path.GetFileName(filename));
                                    try
                                    {
                                        // Any delete error is ignored. The download in finally
                                        // still runs and overwrites the file or fails into state
                                        // 3.
                                        File.Delete(filename);
                                    }
                                    catch (Exception ee)
                                    {
                                    }
                                    finally
                                    {
                                        try
                                        {
                                            tempClient.DownloadFile(downUrl, filename);
                                            SetCloudDownloadState(2, data, browser);
                                            PauseHideBackUpState(data, browser, 3);
                                        }
                                        catch (Exception eee)
                                        {
                                            SetCloudDownloadState(3, data, browser);
                                            PauseHideBackUpState(data, browser, 3);
                                        }
                                    }

                                }, "DeleteCloudFiles", true).Start();
                            }
                            else if (overDialog.ClickedButton == ThreeButtonWindowClickButton.Button2)
                            {
                                // Finds a free copy name in the same folder by reading the largest
                                // existing "name(n)ext" index.
                                string dir = System.IO.Path.GetDirectoryName(filename);
                                var files = Directory.GetFiles(dir);
                                var name = System.IO.Path.GetFileNameWithoutExtension(filename);
                                var exte = System.IO.Path.GetExtension(filename);
                                int maxindex = 1;
                                foreach (var file in files)
                                {
                                    // Removing the "name(" prefix and the ")ext" suffix leaves
                                    // just the index. For example, with name "report" and ext
                                    // ".pdf", "report(5).pdf" becomes "5" and then 5. Files that
                                    // do not follow the pattern give whatever ToInt returns for
                                    // the leftover text, and only values above the current maximum
                                    // change it.
                                    int index = System.IO.Path.GetFileName(file).Replace(name + "(", "").Replace(")" + exte, "").ToInt();
                                    if (maxindex < index)
                                    {
                                        maxindex = index;
                                    }
                                }
                                // The maximum starts at 1, so with no numbered copies the new file
                                // is "report(2).pdf". With "report(2).pdf" and "report(5).pdf"
                                // present it is "report(6).pdf".
                                maxindex++;
                                string newFilePath = System.IO.Path.Combine(dir, name + "(" + maxindex + ")" + exte);

                                WebClient tempClient = new WebClient();
                                string downUrl = string.Format(UrlConfig.CloudFileDownloadUrl, model.ID);
                                var dict = HttpManager.GetWebDeviceData();
                                foreach (var ditem in dict)
                                {
                                    tempClient.Headers.Add(ditem.Key, ditem.Value);
                                }

                                new KDThread(() =>
                                {
                                    try
                                    {
                                        tempClient.DownloadFile(downUrl, newFilePath);
                                        SetCloudDownloadState(2, data, browser);
                                        PauseHideBackUpState(data, browser, 3);
                                    }
                                    catch (WebException e)
                                    {
                                        SetCloudDownloadState(3, data, browser);
                                        PauseHideBackUpState(data, browser, 3);
                                    }
                                }, "DeleteCloudFiles", true).Start();
                            }
                            else
                            {
                                // The dialog returned true without Button1 or Button2 recorded, so
                                // this is reported as a cancel.
                                SetCloudDownloadState(-1, data, browser);
                            }
                        }
                    });
                })
                    , "ConfirmDownload", true)
                .Start();
            }
            catch(Exception ex)
            {
                // This catch covers only the code that runs before the outer thread starts.
                // Exceptions inside the worker or the dispatcher callback do not reach it.
                SetCloudDownloadState(3, data, browser);
                PauseHideBackUpState(data, browser, 3);
            }
        }


        /// <summary>
        /// Tells the file manager page to refresh all files, brings the main window back to the
        /// front over the closed dialog, and reloads the local folder list with an empty search
        /// object "{}".
        /// </summary>
        private void FileDownloadDialog_WorkFolderChanged(object message)
        {
            CefSharp.WebBrowserExtensions.ExecuteScriptAsync(fileManageBrowser, "window.nativeRefreshAllFile", true);
            this.Activate();
            GetFileManagerLocalFolderList("{}");
        }

        /// <summary>
        /// Collects a new name in a native dialog. The page performs the rename itself through
        /// window.ReNameCloudFile, using the file ID, the new name and the original extension. An
        /// empty data string does nothing.
        /// </summary>
        public void RenameCloudFile(string data, ChromiumWebBrowser browser)
        {
            HideFileManagerContextMenu();
            new KDThread(delegate
            {
                this.Dispatcher.Invoke(() =>
                {
                    if (string.IsNullOrEmpty(data))
                    {
                        return;
                    }
                    CloudFileItemModel model = JsonHelper.Deserializer<CloudFileItemModel>(data);
                    var dialog = new RenameWindow(model.FileName, true)
                    { Owner = this };
                    bool? result = dialog.ShowDialog();
                    if (result.HasValue && result.Value)
                    {
                        var renameModel = new FileRenameModel(model.ID, dialog.NewFileName, model.FileExtension);
                        var strVal = JsonConvert.SerializeObject(renameModel);
                        CefSharp.WebBrowserExtensions.ExecuteScriptAsync(browser, "window.ReNameCloudFile", strVal);
                    }
                });
            }, "RenameCloudFile", true).Start();
        }

        /// <summary>
        /// Opens the mark editor for one cloud file. Its current marks are wrapped as "Original"
        /// entries, so the editor can tell kept marks from ones added or removed. When the dialog
        /// is accepted, the resulting list is handed to window.saveCloudMark.
        /// </summary>
        public void EditCloudFileMarks(string data, ChromiumWebBrowser browser)
        {
            HideFileManagerContextMenu();
            new KDThread(delegate
            {
                this.Dispatcher.Invoke(() =>
                {
                    CloudFileItemModel model = JsonHelper.Deserializer<CloudFileItemModel>(data);
                    List<FileMarkItemModel> marks = new List<FileMarkItemModel>();
                    // A file with no marks opens the editor with an empty list instead of failing.
                    if (model.MarksArray != null)
                    {
                        foreach (var markText in model.MarksArray)
                        {
                            var mark = new FileMarkItemModel();
                            mark.MarkContent = markText;
                            mark.MarkKeepStatus = "Original";
                            marks.Add(mark);
                        }
                    }
                    // The ID string from the page is converted with ToInt because the mark window
                    // takes a numeric ID.
                    var dialog = new MarkManageWindow(model.ID.ToInt(), marks)
                    { Owner = this };
                    dialog.FetchFilterMarksList += CloudFileMarkManageWindow_FetchFilterMarksList;
                    bool? result = dialog.ShowDialog();
                    if (result.HasValue && result.Value)
                    {
                        string strVal = JsonHelper.Serializer(dialog.FinalMarksList);
                        // Both the original item JSON and the new marks JSON pass through
                        // EncodeFaceHtml before being sent as script arguments.
                        CefSharp.WebBrowserExtensions.ExecuteScriptAsync(browser, "window.saveCloudMark", data.EncodeFaceHtml(), strVal.EncodeFaceHtml());
                    }
                });
            }, "EditCloudFileMarks", true).Start();
        }

        /// <summary>
        /// Asks for confirmation and then lets the page delete the file through
        /// window.deleteCloudFile with the file ID. The JSON is parsed on the worker thread and
        /// only the dialog runs on the UI thread.
        /// </summary>
        public void DeleteCloudFiles(string data, ChromiumWebBrowser browser)
        {
            HideFileManagerContextMenu();
            new KDThread(() =>
            {
                CloudFileItemModel model = JsonHelper.Deserializer<CloudFileItemModel>(data);
                this.Dispatcher.Invoke(() =>
                {
                    var dialog = new ConfirmWindow(string.Format((string)FindResource("cldfmDeleteConfirmContet"), model.FileName))
                    { Owner = this };
                    bool? result = dialog.ShowDialog();
                    if (result.HasValue && result.Value)
                    {
                        CefSharp.WebBrowserExtensions.ExecuteScriptAsync(browser, "window.deleteCloudFile", model.ID);
                    }
                });
            }, "DeleteCloudFiles", true).Start();
        }

        /// <summary>
        /// These small entry points are called from page bindings on non-UI threads, so each one
        /// moves its window-opening call onto the dispatcher.
        /// </summary>
        public void PCLogin()
        {
            this.Dispatcher.Invoke(() =>
            {
                ShowLoginWindow();
            });
        }


        public void DocMore()
        {
            this.Dispatcher.Invoke(() =>
            {
                // Opens the help URL in the default handler. The lang query value is mapped from
                // the current page language's short code.
                Process.Start(UrlConfig.LearnMoreUrl + "?lang=" + WebApiLanguageConfig.GetWebApiLanguageArgsByLanguageCode(ApplicationStatus.CurrentLanguagePage.LanguageShortCode));
            });
        }

        public void Register()
        {
            this.Dispatcher.Invoke(() =>
            {
                ShowRegisterWindow();
            });
        }

        public void AddLocalFolder()
        {
            this.Dispatcher.Invoke(() =>
            {
                ShowWorkFolderManageWindow();
            });
        }

        /// <summary>
        /// Calls window.showBackUpTip on the file manager page with the given state.
        /// GetLocalFolderList passes 1.
        /// </summary>
        public void BackUptip(int state)
        {
            this.Dispatcher.Invoke(() =>
            {
                CefSharp.WebBrowserExtensions.ExecuteScriptAsync(fileManageBrowser, "window.showBackUpTip", state);
            });
        }

        /// <summary>
        /// Returns true when the last one-key backup is at or before now minus
        /// OneKeyBackupIntervalTime days. For example, with an interval of 7, a backup 8 days ago
        /// gives true and one 2 days ago gives false. A failure while reading the time also gives
        /// true, so the tip is shown instead of hidden.
        /// </summary>
        public bool IsBackUpAlert()
        {
            try
            {
                if (DateTime.Compare(GetPrevOneKeyBackupDatetime(), DateTime.Now.AddDays(-FileManageLimitDataConfig.OneKeyBackupIntervalTime)) <= 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                return true;
            }
        }

        /// <summary>
        /// Checks for the backup tip first on the calling thread, then on a worker thread filters
        /// the local folders by the search model's Smiles, FileName and FileTag. The serialized
        /// list goes back to the page that asked, through window.setFolderList.
        /// </summary>
        public void GetLocalFolderList(string data, ChromiumWebBrowser browser)
        {
            try
            {
                if (IsBackUpAlert())
                {
                    BackUptip(1);
                }
                new KDThread(() =>
                {
                    SearchFileModel m = JsonHelper.Deserializer<SearchFileModel>(data);
                    string result = JsonHelper.Serializer(this.impl.GetLocalFolderInfo(m.Smiles, m.FileName, m.FileTag));
                    this.Dispatcher.Invoke(() =>
                    {
                        CefSharp.WebBrowserExtensions.ExecuteScriptAsync(browser, "window.setFolderList", result.EncodeFaceHtml());
                    });
                }, "GetLocalFolderList", true).Start();
            }
            catch (Exception ex)
            {

                // The rethrow covers only the tip check and the thread start. Errors inside the
                // worker are not caught here.
                throw;
            }
        }

        /// <summary>
        /// Loads the files of one folder using the search filters, CreateTime and 50 as the last
        /// argument. The result always goes to the file manager page, with the folder JSON sent
        /// back so the page knows which folder it belongs to.
        /// </summary>
        public void GetLocalFolderFileList(string searchData, string folderData)
        {
            new KDThread(() =>
            {
                SearchFileModel m = JsonHelper.Deserializer<SearchFileModel>(searchData);
                LocalFolder folder = JsonHelper.Deserializer<LocalFolder>(folderData);
                string result = GetLocalFile(m.Smiles, m.FileName, m.FileTag, folder.Id, m.CreateTime, 50);
                this.Dispatcher.Invoke(() =>
                {
                    CefSharp.WebBrowserExtensions.ExecuteScriptAsync(fileManageBrowser, "window.setFolderFile", result.EncodeFaceHtml(), folderData.EncodeFaceHtml());
                });
            }, "GetLocalFolderFileList", true).Start();

        }

        /// <summary>
        /// Same folder query as GetLocalFolderList, without the backup tip check, and the result
        /// always goes to the search page.
        /// </summary>
        public void GetLocalFolderListSearch(string data)
        {
            try
            {
                new KDThread(() =>
                {
                    SearchFileModel m = JsonHelper.Deserializer<SearchFileModel>(data);
                    string result = JsonHelper.Serializer(this.impl.GetLocalFolderInfo(m.Smiles, m.FileName, m.FileTag));
                    this.Dispatcher.Invoke(() =>
                    {
                        CefSharp.WebBrowserExtensions.ExecuteScriptAsync(fileSearchBrowser, "window.setFolderList", result.EncodeFaceHtml());
                    });
                }, "GetLocalFolderList", true).Start();
            }
            catch (Exception ex)
            {

                throw;
            }
        }

        /// <summary>
        /// Same as GetLocalFolderFileList, but the result goes to the search page.
        /// </summary>
        public void GetLocalFolderFileListSearch(string searchData, string folderData)
        {
            new KDThread(() =>
            {
                SearchFileModel m = JsonHelper.Deserializer<SearchFileModel>(searchData);
                LocalFolder folder = JsonHelper.Deserializer<LocalFolder>(folderData);
                string result = GetLocalFile(m.Smiles, m.FileName, m.FileTag, folder.Id, m.CreateTime, 50);
                this.Dispatcher.Invoke(() =>
                {
                    CefSharp.WebBrowserExtensions.ExecuteScriptAsync(fileSearchBrowser, "window.setFolderFile", result.EncodeFaceHtml(), folderData.EncodeFaceHtml());
                });
            }, "GetLocalFolderFileList", true).Start();

        }

        /// <summary>
        /// Backs up every file in the work folders. Login is required and the user must confirm.
        /// The files are collected into one list for FileBackupWindow. If fewer files are collected
        /// than folderFileModel reports as needing backup, the run stops with a "not ready"
        /// message.
        /// </summary>
        public void LocalFileListBackup()
        {
            HideFileManagerContextMenu();
            new KDThread(() =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    // An empty token opens the login window instead of the confirmation dialog,
                    // and no backup starts.
                    if (string.IsNullOrEmpty(UserAccountMemoryHelper.GetToken()))
                    {
                        ShowLoginWindow();
                        return;
                    }
                    ConfirmWindow confrimdialog = new ConfirmWindow((string)FindResource("lfsWorkFolderBackup"))
                    {
                        Owner = this
                    };
                    bool? result = confrimdialog.ShowDialog();
                    if (result.HasValue && result.Value)
                    {
                        List<BackupFileItemModel> selectedFiles = new List<BackupFileItemModel>();
                        var fileList = folderFileModel.GetAllBackupFiles();

                        long allNeedBackupFilesCount = folderFileModel.GetAllNeedBackupFilesCount();
                        long allBackupFiles = 0;

                        foreach (var item in fileList)
                        {
                            allBackupFiles += item.FileCount;
                        }

                        // For example, if 120 files need backup but the folders' FileCount values
                        // add up to 100, the run stops here before any dialog opens.
                        if (allNeedBackupFilesCount > allBackupFiles)
                        {
                            ShowMessageAsync((string)FindResource("BackupIsNotReady"), true);
                            return;
                        }

                        foreach (var folder in fileList)
                        {
                            // Null or empty FileList values are skipped. Only folders with files
                            // add entries.
                            if (folder.FileList?.Count > 0)
                            {
                                foreach (var file in folder.FileList)
                                {
                                    selectedFiles.Add(new BackupFileItemModel()
                                    {
                                        FileId = file.ID
                                        ,
                                        WorkFolderName = folder.WorkFolderName
                                        ,
                                        FileName = file.FileName
                                        ,
                                        FileSize = file.FileSize
                                        ,
                                        FileNamePinYin = file.FileName
                                        ,
                                        FileFolderPath = file.LocalWorkFolderPath
                                        ,
                                        FileSmiles = file.Smiles
                                        ,
                                        FileExtension = file.FileType
                                        ,
                                        ModifyTime = file.FileModifyDatetime
                                        ,
                                        FileImageBase64String = file.ThumbNail
                                    });
                                }
                            }
                        }

                        FileBackupWindow dialog = new FileBackupWindow(selectedFiles)
                        {
                            Owner = this,
                        };
                        try
                        {
                            // The success handler is attached before ShowDialog, because
                            // ShowDialog blocks until the backup window closes.
                            dialog.FileBackupSuccessHandler += FileBackupSuccessHandler;
                            dialog.ShowDialog();
                        }
                        catch (Exception e)
                        {
                            ShowMessageAsync(e.Message, true);
                            dialog.Close();
                        }
                    }
                });
            }, "LocalFileListBackup", true).Start();
        }

        /// <summary>
        /// On a successful backup, hides the page's backup tip and records the backup time, which
        /// is the value IsBackUpAlert compares against.
        /// </summary>
        private void FileBackupSuccessHandler()
        {
            this.Dispatcher.Invoke(() =>
            {
                CefSharp.WebBrowserExtensions.ExecuteScriptAsync(fileManageBrowser, "window.hideBackUpTip", false);
                SetPrevOneKeyBackupDatetime();
            });
        }

        /// <summary>
        /// Backs up one local file. The upload name is "folder-file", for example "Lab-sample" from
        /// folder "Lab" and file "sample". Parsing, the login check and the file check run on the
        /// calling thread. Only the confirmation dialog and the upload are moved to the UI thread.
        /// </summary>
        public void LocalFileBackup(string fileInfodata, string folderData, ChromiumWebBrowser browser)
        {
            HideFileManagerContextMenu();
            LocalFileInfoModel fileInfoModel = JsonHelper.Deserializer<LocalFileInfoModel>(fileInfodata);
            LocalFolder folder = JsonHelper.Deserializer<LocalFolder>(folderData);
            string fileName = folder.Name + "-" + fileInfoModel.Name;
            if (!UserAccountMemoryHelper.IsLogin())
            {
                this.Dispatcher.Invoke(() =>
                {
                    ShowLoginWindow();
                });
                return;
            }

            // A file that fails the format check is reported as an error with a resource message
            // and never reaches the confirmation dialog. The state is then hidden by
            // PauseHideBackUpState with 3.
            if (!ChemCommonHelpTool.CheckChemFileIsCorrect(fileInfoModel.Path, false))
            {
                UpdateBackUpState(fileInfodata, FileBackUpState.error, browser, (string)FindResource("backupFileError"));
                PauseHideBackUpState(fileInfodata, browser, 3);
                return;
            }
            new KDThread(delegate
            {
                this.Dispatcher.Invoke(() =>
                {
                    ConfirmWindow confirmDialog = new ConfirmWindow(string.Format((string)this.FindResource("cloudOperateWillBackup"), fileInfoModel.Name))
                    { Owner = this
                        ,
                        lblTitle = { Content = (string)FindResource("lfsBackupTitle") }
                    };
                    bool? confirmResult = confirmDialog.ShowDialog();
                    if (!confirmResult.HasValue || !confirmResult.Value)
                    {
                        // Cancelling sends the cancel state with no message and no hide call.
                        UpdateBackUpState(fileInfodata, FileBackUpState.cancel, browser, "");
                        return;
                    }
                    // Runs on the dispatcher, so the async method's awaits resume on the UI
                    // thread, where the script and dialog calls below need to run.
                    StartLocalFileBackup(fileInfoModel, fileInfodata, fileName, browser);
                });
            }, "LocalFileBackup", true).Start();

        }

        /// <summary>
        /// Shows the handle state, then asks the server whether the upload name already exists.
        /// When it does not, the file is uploaded straight away in overwrite mode. In every other
        /// successful case, the choice is left to ChooseBackupMethod.
        /// </summary>
        public async void StartLocalFileBackup(LocalFileInfoModel fileInfoModel, string fileInfodata, string fileName, ChromiumWebBrowser browser)
        {
            UpdateBackUpState(fileInfodata, FileBackUpState.handle, browser, "");
            var (httpResult, result1, data) = await FetchData.LocalFileHelper.CheckRepeatByFileNameUrl(fileName);

            // Both the transport result and the response body must be OK. Otherwise the warn state
            // is shown and then hidden.
            if (httpResult.IsSuccess && result1.IsOk())
            {
                if (data != null)
                {
                    // IsRepeat 0 means there is no clash. Any other value, or a null data object,
                    // falls through to ChooseBackupMethod.
                    if (data.IsRepeat == 0)
                    {
                        var (FetchBackUpResult, FetchBackUpData) = await FetchData.LocalFileHelper.HttpSingleBackup(Model.FileBackupMode.Overwrite, fileInfoModel, fileName);
                        // Success needs a completed request, a body, and Code 200. Anything else
                        // shows the server's message, or an empty one, as an error.
                        if (FetchBackUpResult.IsSuccess && FetchBackUpData != null && FetchBackUpData.Code == 200)
                        {
                            UpdateBackUpState(fileInfodata, FileBackUpState.success, browser, "");
                            PauseHideBackUpState(fileInfodata, browser, 3);
                        }
                        else
                        {
                            UpdateBackUpState(fileInfodata, FileBackUpState.error, browser, FetchBackUpData?.Message ?? "");
                            PauseHideBackUpState(fileInfodata, browser, 3);
                            // For code 521 a permission warning is also shown, using the text from
                            // the "permissionvip_cloud_filecount_exceeds_limit" resource.
                            if (FetchBackUpData?.Code == 521)
                            {
                                string message = (string)FindResource("permissionvip_cloud_filecount_exceeds_limit");
                                PermissionManager.ShowPermissionWarnAlter(this, message);
                            }
                        }
                        return;
                    }
                }
                ChooseBackupMethod(fileInfoModel, fileInfodata, fileName, browser);
            }
            else
            {
                UpdateBackUpState(fileInfodata, FileBackUpState.warn, browser, "");
                PauseHideBackUpState(fileInfodata, browser, 3);
            }
        }
    }
}
