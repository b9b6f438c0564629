/*
 * Keeps template squares saved, feeds the message centre web page, and opens web pages in
 * workstation tabs. TemplateAutoSave reads the palette content and turns an empty palette into a
 * delete. Otherwise it queues a TemplateContentModel in saveStack, and startOrNext works through
 * that list one entry at a time. The isSaveing flag is shared between the UI thread and one
 * background thread that renders a thumbnail and builds a kdx file. save then writes templateTable
 * on the UI thread and calls startOrNext again. The file search and file manager methods pass
 * their data to shared helpers along with the matching browser. The message centre methods
 * dispatch the page's JavaScript callbacks, and OpenWeb reuses a tab keyed by its URL.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using RalteTec.Config;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Diagnostics;
using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.CoreDataLibImpl;
using RalteTec.WpfForm.Export;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.Windows;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.WPFCanvasCore;
using RalteTec.WpfForm.Windows.Account;
using RalteTec.WpfForm.CSharpControl;
using RalteTec.WpfForm.CSharpControl.CallBackHander;
using CefSharp;
using System.Web.UI.WebControls;
using RalteTec.WpfForm.WinForms;
using RalteTec.WpfForm.HelpToolClass;
using System.Printing;
using RalteTec.WpfForm.HelpToolClass.CefSharpTool;
using RalteTec.WpfForm.HelpToolClass.CefSharpTool.Handlers;
using Newtonsoft.Json.Linq;
using RalteTec.WpfForm.http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.KDData;
using System.Net.Http;
using System.Threading;
using System.Linq;
using RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Xps.Packaging;
using RalteTec.WpfForm.PublicClass;

namespace RalteTec.WpfForm
{
    /// <summary>
    ///     MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, ILifeSpanHandler
    {
        #region 膜板

        /// <summary>
        /// Sets the model that TemplateAutoSave works on; while it is null, TemplateAutoSave
        /// returns at once and nothing is saved or deleted.
        /// </summary>
        public void SetTemplateModel(RalteTec.WpfForm.Model.KDTemplateModel templateModel)
        {
            CurrentTemplateModel = templateModel;
        }

        /// <summary>
        /// Loads base64 kdx content into the template palette, reusing the first TemplatePalette
        /// found or creating a new tab for one. Any exception is swallowed, and LoadingClose runs
        /// in finally on every path, including when no loading indicator was shown.
        /// </summary>
        private async void SetTemplatePaletteContent(string title, string base64)
        {
            try
            {
                PaletteWrapper paletteWrapper = null;
                // FirstOrDefault on the dictionary yields a default KeyValuePair whose Value is
                // null when no template palette exists, which is what the next check tests.
                var kvPair = allDrawPalettes.FirstOrDefault(s => s.Value.PaletteType == PaletteWrapperType.TemplatePalette);
                if (kvPair.Value == null)
                {
                    (KDLayoutDocument targetDocument, string guiId) = CreateTabWidthUI(PaletteWrapperType.TemplatePalette, true);
                    paletteWrapper = GetPaletteByDocument(targetDocument);
                }
                else
                {
                    paletteWrapper = kvPair.Value;
                }

                GetTabByGPalette(paletteWrapper).Title = title;

                // The fixed name means each call writes to the same temporary file, which
                // FileMode.Create in CreatKdxFileByBase64 truncates first.
                string fileFullPath = Path.Combine(PathConfig.KdxTempPath, "template_custom_open.kdx");
                // The loading indicator is shown only when there is content to decode; an empty
                // string goes straight to the clearing branch below.
                if (!string.IsNullOrEmpty(base64))
                {
                    ShowLoading();
                }

                // Decoding and the disk write run on a pool thread so the UI stays responsive. For
                // a null or empty string the helper returns false without touching the disk.
                bool success = await Task.Run(() => CreatKdxFileByBase64(base64, fileFullPath));

                //重新查找Palette 确保当前模板是owner 才去设置value
                var newPairValue = allDrawPalettes.FirstOrDefault(s => s.Value.PaletteId == paletteWrapper.PaletteId);
                // The palette may have been closed while the await was pending; if its id is no
                // longer in allDrawPalettes, neither opening nor clearing happens.
                if (newPairValue.Value != null)
                {
                    if (success)
                    {
                        await OpenFile(fileFullPath, newPairValue.Value.PaletteId, false, true);
                        // The temporary file is released through FileHandleOperateProxy before
                        // File.Delete, the same order Base64ToKDJson uses.
                        FileHandleOperateProxy.UnLockOpenedKdxFile(fileFullPath);
                        File.Delete(fileFullPath);
                    }
                    else
                    {
                        // On a failed or empty decode, the palette content is reset with two empty
                        // strings instead of opening a file.
                        KDPaletteUtil.UpdateFileContent("", "", newPairValue.Value.PaletteId);
                    }
                }
            }
            catch (Exception e)
            {

            }
            finally
            {
                LoadingClose();
            }
        }

        /// <summary>
        /// Returns false for a null or empty argument and for any exception, such as a
        /// FormatException from malformed base64 or an I/O error. Otherwise it writes the decoded
        /// bytes and reports whether the file now exists.
        /// </summary>
        private bool CreatKdxFileByBase64(string base64, string filePath)
        {
            if (string.IsNullOrEmpty(base64) || string.IsNullOrEmpty(filePath)) return false;

            try
            {
                // The parent folder is created on demand, so callers may pass a path under a temp
                // folder that has not been made yet.
                DirectoryInfo temD = Directory.GetParent(filePath);
                if(!Directory.Exists(temD.FullName))
                {
                    Directory.CreateDirectory(temD.FullName);
                }
                byte[] data = Convert.FromBase64String(base64);

                using (FileStream fs = new FileStream(filePath, FileMode.Create))
                {
                    fs.Write(data, 0, data.Length);
                }

                return File.Exists(filePath);
            }
            catch (Exception e)
            {

            }
            return false;
        }

        /// <summary>
        /// Extracts the JSON from base64 kdx content by writing it to its own temporary file,
        /// reading it with FileCommonTool and deleting the file. It returns the JSON only when the
        /// reader reports Code 0 and returns an empty string otherwise. Its file name differs from
        /// the one in SetTemplatePaletteContent, so the two never share a file.
        /// </summary>
        private string Base64ToKDJson(string base64)
        {
            string fileFullPath = Path.Combine(PathConfig.KdxTempPath, "template_custom_tool.kdx");
            if (CreatKdxFileByBase64(base64, fileFullPath))
            {
                KDDataJsonModel kdDataJsonModel = FileCommonTool.GetFileContentJsonModel(fileFullPath, false);
                FileHandleOperateProxy.UnLockOpenedKdxFile(fileFullPath);
                File.Delete(fileFullPath);

                if (kdDataJsonModel.Code == 0)
                {
                    return kdDataJsonModel.KDJson;
                }
            }

            return "";
        }

        /// <summary>
        /// Called to persist the square described by CurrentTemplateModel. A palette with no
        /// elements removes the square, and any other content is queued for the background save.
        /// </summary>
        private void TemplateAutoSave()
        {
            if (CurrentTemplateModel == null) return;

            Console.WriteLine("TemplateAutoSave");
            string paletteContentJsonString = KDPaletteUtil.GetAllElementsJson("");

            #region 删除数据

            // Empty content means the square was cleared. Every queued save for the same section
            // and row is dropped, the stored row is deleted if present, and UpdateCurrentModel is
            // told to mark the model as removed with true.
            if (paletteContentJsonString == null || paletteContentJsonString.Length <= 0)
            {
                // A queued save of this square would bring the deleted row back, so it is dropped.
                for (int i = saveStack.Count - 1; i >= 0; i--)
                {
                    if (saveStack[i].templateModel.section == CurrentTemplateModel.section && saveStack[i].templateModel.row == CurrentTemplateModel.row)
                    {
                        saveStack.RemoveAt(i);
                    }
                }

                if (templateTable.HaveTemplateModelByRow(CurrentTemplateModel.section, CurrentTemplateModel.row))
                {
                    templateTable.DeleteTemplateModel(CurrentTemplateModel.rowid);
                }

                UpdateCurrentModel(CurrentTemplateModel, true);

                return;
            }

            #endregion 删除数据

            // The format value is fetched once and cached in TemplateFormateValue, so later saves
            // reuse it until something clears it.
            if (string.IsNullOrEmpty(TemplateFormateValue))
            {
                TemplateFormateValue = KDPaletteUtil.GetFormatValue("");
            }

            if (!string.IsNullOrEmpty(paletteContentJsonString))
            {
                TemplateContentModel model = new TemplateContentModel();
                model.paletteContentJsonString = paletteContentJsonString;
                // The same JSON fills both fields. paletteContentJsonString feeds the thumbnail
                // renderer and fileContentJson feeds the kdx conversion in CreateKdxFile.
                model.fileContentJson = paletteContentJsonString;
                model.formateValue = TemplateFormateValue;
                model.templateModel = CurrentTemplateModel;

                //先移除相同rowId 的content
                for (int i = saveStack.Count - 1; i >= 0; i--)
                {
                    if (saveStack[i].templateModel.rowid == CurrentTemplateModel.rowid)
                    {
                        saveStack.RemoveAt(i);
                    }
                }

                // New content goes to the end of the queue. For example, with rows 5 and 7 queued,
                // saving row 5 again removes the old row 5 entry and appends the new one, giving
                // [7, 5].
                saveStack.Add(model);

                startOrNext();
            }
        }

        /// <summary>
        /// Takes the oldest entry from index 0, so the queue runs first in, first out. Only one
        /// save is in flight at a time, and save clears isSaveing and calls this method again to
        /// start the next entry.
        /// </summary>
        private void startOrNext()
        {
            // isSaveing is set here before the worker thread starts, so a second call cannot pass
            // this check while a save is pending.
            if (isSaveing) return;

            if (saveStack.Count > 0)
            {
                TemplateContentModel model = saveStack[0];
                saveStack.RemoveAt(0);

                if (!Directory.Exists(PathConfig.KdxTempPath))
                {
                    Directory.CreateDirectory(PathConfig.KdxTempPath);
                }

                isSaveing = true;
                new Thread(() =>
                {
                    // The 90x90 PNG thumbnail is rendered on the worker thread, and its path is
                    // handed to save, which deletes it at the end.
                    string pngFilePath = PaleeteImageGeneric.GetThumailImage(PathConfig.KdxTempPath, model.paletteContentJsonString, model.formateValue, new Size(90, 90), ExportFactory.ExportType.PNG);
                    save(model, pngFilePath);
                })
                {
                    // A background thread does not keep the process alive, so closing the app can
                    // end a save that is still in progress.
                    IsBackground = true
                }.Start();
            }
        }

        /// <summary>
        /// Runs on the worker thread. It packs the thumbnail into a kdx file and stores that file
        /// as base64 in kdxFileBytes, then stores a data URI of the thumbnail in base64String. An
        /// exception skips the remaining file steps, but the table write below still runs with
        /// whatever the model holds.
        /// </summary>
        private void save(TemplateContentModel model, string pngFilePath)
        {
            try
            {
                isSaveing = true;
                // The "N" format gives a 32-digit hex GUID with no dashes, so each copy gets a
                // unique name in the temp folder.
                string bigTempFile = Path.Combine(PathConfig.KdxTempPath, Guid.NewGuid().ToString("N") + "f.png");
                File.Copy(pngFilePath, bigTempFile);
                string tempFile = Path.Combine(PathConfig.KdxTempPath, "template_custom.kdx");
                // CreateKdxFile receives the copy, not the original, and the original is copied
                // again below for the icon.
                if (CreateKdxFile(tempFile, model.paletteContentJsonString, model.fileContentJson, model.formateValue, bigTempFile))
                {
                    using (FileStream fs = new FileStream(tempFile, FileMode.Open, FileAccess.Read))
                    {
                        byte[] bytes = new byte[fs.Length];

                        fs.Read(bytes, 0, (int)fs.Length);
                        model.templateModel.kdxFileBytes = Convert.ToBase64String(bytes);
                    }

                    File.Delete(tempFile);

                    string tempIcon = Path.Combine(PathConfig.KdxTempPath, Guid.NewGuid().ToString("N") + "i.png");
                    File.Copy(pngFilePath, tempIcon);

                    using (FileStream fs = new FileStream(tempIcon, FileMode.Open, FileAccess.Read))
                    {
                        byte[] bytes = new byte[fs.Length];

                        fs.Read(bytes, 0, (int)fs.Length);
                        string value = Convert.ToBase64String(bytes);
                        // Base64 output from Convert never contains ':', so the pattern never
                        // matches and the prefix is added to any non-empty value, e.g. "AAAA"
                        // becomes "data:image/png;base64,AAAA". An empty image stays an empty
                        // string.
                        string defaultString = "data:image/png;base64,";//Default prefix
                        if (value != null && value.Length > 0)
                        {
                            if (!Regex.IsMatch(value ?? "", defaultString))
                            {
                                value = defaultString + value;
                            }
                        }
                        model.templateModel.base64String = value;
                    }
                    File.Delete(tempIcon);
                }

                // The rendered thumbnail is removed only on this path; after an exception it stays
                // in the temp folder.
                File.Delete(pngFilePath);
            }
            catch (Exception e)
            {

            }

            // The flag is cleared before the UI work. Dispatcher.Invoke blocks this worker until
            // the table write and the next startOrNext call have run on the UI thread.
            isSaveing = false;
            this.Dispatcher.Invoke(() =>
            {
                RalteTec.WpfForm.Model.KDTemplateModel templateModel = model.templateModel;
                // Upsert keyed by section and row. A newly inserted row takes its id from
                // getNewId, and TemplateAutoSave later uses that rowid to drop queued duplicates.
                if (templateTable.HaveTemplateModelByRow(templateModel.section, templateModel.row))
                {
                    templateTable.UpdateTemplateModel(templateModel);
                }
                else
                {
                    templateTable.AddTemplateModel(templateModel);
                    int id = templateTable.getNewId();
                    templateModel.rowid = id;
                }

                // The false flag marks the model as stored, unlike the true passed when a square
                // is deleted.
                UpdateCurrentModel(templateModel, false);


                startOrNext();
            });
        }

        /// <summary>
        /// Builds a kdx file from palette JSON through the native data library, starting that
        /// library on first use. JPG and thumbnail images are derived from the PNG before
        /// conversion. The native call returns a pointer to a Unicode JSON result, and success
        /// means its Code is 0; a null result gives false because null never equals 0.
        /// </summary>
        private bool CreateKdxFile(string fileFullPath, string paletteContentJsonString, string fileContentJson, string formateValue, string pngFilePath)
        {
            if (!KDDataLibUtil.IsInitializeData())
            {
                KDDataLibUtil.InitializeData();
            }

            string templateTempPath = PathConfig.KdxTempPath;
            if (!Directory.Exists(templateTempPath))
            {
                Directory.CreateDirectory(templateTempPath);
            }
            string jpgFilePath = "";
            string thumbnailFilePath = "";

            jpgFilePath = ImageConvertorTool.ConvertPngToJpgImage(templateTempPath, pngFilePath);
            thumbnailFilePath = ImageConvertorTool.ConvertPngToThumbnail(templateTempPath, pngFilePath);

            // The target path is released before conversion so the native writer can replace an
            // existing file at that path.
            FileHandleOperateProxy.UnLockOpenedKdxFile(fileFullPath);

            KDDataJsonModel kdDataJsonModel = Newtonsoft.Json.JsonConvert.DeserializeObject<KDDataJsonModel>(StringConvertTool.IntPtrToStringUniString(
                      KDDataLibUtil.ConvertKDJson2KDXFile(fileContentJson,
                                                           fileFullPath,
                                                           thumbnailFilePath,
                                                           pngFilePath,
                                                           jpgFilePath,
                                                           false,
                                                           false,
                                                           false,
                                                           true,
                                                           true)));

            return kdDataJsonModel?.Code == 0;
        }
        #endregion 膜板

        /// <summary>
        /// Each FileSearch method below hands its JSON string unchanged to the shared helper
        /// together with fileSearchBrowser, so any reply goes back to the file search page.
        /// </summary>
        public void RenameFileSearchCloudFile(string data)
        {
            RenameCloudFile(data, fileSearchBrowser);
        }

        public void EditFileSearchCloudFileMarks(string data)
        {
            EditCloudFileMarks(data, fileSearchBrowser);
        }

        public void DeleteFileSearchCloudFiles(string data)
        {
            DeleteCloudFiles(data, fileSearchBrowser);
        }

        public void GetFileSearchLocalFolderList(string data)
        {
            GetLocalFolderList(data, fileSearchBrowser);
        }

        public void RenameFileSearchLocalFile(string data)
        {
            RenameLocalFile(data, fileSearchBrowser);
        }

        public void EditFileSearchLocalFileMarks(string data)
        {
            EditLocalFileMarks(data, fileSearchBrowser);
        }

        public void DeleteFileSearchLocalFiles(string data)
        {
            DeleteLocalFiles(data, fileSearchBrowser);
        }

        /// <summary>
        /// Takes two strings, the file info and the target folder, and passes both on in that
        /// order.
        /// </summary>
        public void BackupSearchLocalFile(string fileInfodata, string folderdata)
        {
            LocalFileBackup(fileInfodata, folderdata, fileSearchBrowser);
        }

        public void FileSearchCloudFileDownload(string data)
        {
            ConfirmDownload(data, fileSearchBrowser);
        }




        /// <summary>
        /// Same forwarding as the FileSearch group, but bound to fileManageBrowser so replies reach
        /// the file manager page.
        /// </summary>
        public void RenameFileManagerCloudFile(string data)
        {
            RenameCloudFile(data, fileManageBrowser);
        }

        public void EditFileManagerCloudFileMarks(string data)
        {
            EditCloudFileMarks(data, fileManageBrowser);
        }

        public void DeleteFileManagerCloudFiles(string data)
        {
            DeleteCloudFiles(data, fileManageBrowser);
        }

        public void GetFileManagerLocalFolderList(string data)
        {
            GetLocalFolderList(data, fileManageBrowser);
        }

        public void RenameFileManagerLocalFile(string data)
        {
            RenameLocalFile(data, fileManageBrowser);
        }

        public void EditFileManagerLocalFileMarks(string data)
        {
            EditLocalFileMarks(data, fileManageBrowser);
        }

        public void DeleteFileManagerLocalFiles(string data)
        {
            DeleteLocalFiles(data, fileManageBrowser);
        }

        public void BackupManageLocalFile(string fileInfodata, string folderdata)
        {
            LocalFileBackup(fileInfodata, folderdata, fileManageBrowser);
        }

        public void FileManageCloudFileDownload(string data)
        {
            ConfirmDownload(data, fileManageBrowser);
        }

        #region 消息提示

        /// <summary>
        /// Wires the message control's click and loaded callbacks, then registers a native callback
        /// object holding a ManageHander under that handler's own name. The handler is added before
        /// Register, so the object is complete when the control receives it.
        /// </summary>
        private void initMessageTab()
        {
            sharpMsgControl.JSCallbackUI += WsaJsObj_JSClicked1;
            sharpMsgControl.JSCallbackLoaded += WsaJsObj_JSCallbackLoaded;
            RalteTecNativeCallBackObject nativeCallBackObject = new RalteTecNativeCallBackObject();

            ManageHander managerHander = new ManageHander(sharpMsgControl.cefsharp);
            managerHander.JumpManageWeb += JumpManageWeb;
            nativeCallBackObject.AddHander(managerHander.HanderName(), managerHander);

            sharpMsgControl.Register(nativeCallBackObject);
        }

        /// <summary>
        /// Marshals to the UI thread because the call may arrive from a browser thread, and
        /// JumpManageUrl changes tab controls.
        /// </summary>
        private void MessageOpenManageWeb(string param)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                JumpManageUrl();
            }));
        }

        /// <summary>
        /// Target of ManageHander.JumpManageWeb. It does the same UI-thread hop as
        /// MessageOpenManageWeb and ignores its parameter.
        /// </summary>
        private void JumpManageWeb(string param)
        {
            this.Dispatcher.Invoke(() =>
            {
                JumpManageUrl();
            });
        }

        /// <summary>
        /// Loads the message workstation page when HelpTool.IsConnected is true, and the no-network
        /// page otherwise.
        /// </summary>
        private void reloadMessageWeb()
        {
            string url = UrlConfig.Message_WorkStationUrl;
            if (HelpTool.IsConnected)
            {
                sharpMsgControl.loadUrl(url);
            }
            else
            {
                sharpMsgControl.loadUrl(HelpTool.GetNoWifiUrl());
            }
        }

        /// <summary>
        /// Marks the message page as loaded. If a refresh was requested before loading finished, it
        /// pushes setNewMessage once and clears the request.
        /// </summary>
        private void WsaJsObj_JSCallbackLoaded(string paramJson)
        {
            MsgControlLoaded = true;
            if (refreshMessage)
            {
                kdH5SetNewMessage();
                refreshMessage = false;
            }
        }

        /// <summary>
        /// Dispatches callbacks from the message page by method name. The whole body runs on the UI
        /// thread; because the lambda is async, Invoke returns at its first await. Nested
        /// Dispatcher.Invoke calls inside already run on the UI thread, so they execute inline.
        /// </summary>
        private void WsaJsObj_JSClicked1(string methodName, string paramJson)
        {
            this.Dispatcher.Invoke(async () =>
            {
                if (methodName == JsHanderName.HANDER_GETUSERTOKEN)
                {
                    Dictionary<string, string> dic = HttpManager.GetWebUserData();
                    // User data is sent to the page only when the token entry is not null.
                    if (dic["token"] != null)
                    {
                        sharpMsgControl.SetUserData(dic);
                    }
                }
                else if (methodName == JsHanderName.HANDER_GETDEVICEDATA)
                {
                    Dictionary<string, string> dic = HttpManager.GetWebDeviceData();
                    sharpMsgControl.SetDeviceData(dic);
                }
                else if (methodName == JsHanderName.HANDER_ONGETORGID)
                {
                    sharpMsgControl.setOrgId();
                }
                else if (methodName == JsHanderName.HANDER_ONGETLANG)
                {
                    sharpMsgControl.switchLang();
                }
                else if (methodName == JsHanderName.HANDER_ONLOGIN)
                {
                    ShowLoginWindow();
                }
                else if (methodName == JsHanderName.HANDER_ONRELOGIN)
                {
                    // On re-login, a signed-in user is first logged out on the server and locally,
                    // and the status is rechecked before the login window opens.
                    this.Dispatcher.Invoke(() =>
                    {
                        if (UserAccountMemoryHelper.IsLogin())
                        {
                            UserAccountMemoryHelper.RequestLoginOut();
                            UserAccountMemoryHelper.LoginOut();
                            UserAccountMemoryHelper.CheckLoginStatus();
                        }
                    });
                    ShowLoginWindow();
                }
                else if (methodName == JsHanderName.HANDER_ONSETBADGE)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        // The badge shows for any non-empty value other than "0", e.g. "3" shows
                        // it while "0", "" or null hide it. Hidden keeps the badge's layout space.
                        if (paramJson != null && paramJson.Length > 0 && paramJson != "0")
                        {
                            MsgPaoPao.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            MsgPaoPao.Visibility = System.Windows.Visibility.Hidden;
                        }
                    });
                }
                else if (methodName == JsHanderName.HANDER_ONUPDATEORGLIST)
                {
                    //有些消息会触发业务邀请同步处理
                    this.Dispatcher.Invoke(() =>
                    {
                        // Refreshes the group list because some messages relate to business
                        // invitations; the returned task is not awaited.
                        GetGroupListData(false, true);
                    });
                }
                else if (methodName == JsHanderName.HANDER_ONOPENMANAGEURL)
                {
                    (bool getOk, _) = await GetGroupListData(false,false);
                    if (getOk)
                    {
                        if (paramJson != null && paramJson.Length > 0)
                        {
                            UserGroupModel group = JsonConvert.DeserializeObject<UserGroupModel>(paramJson);
                            if (group == null)
                            {
                                //返回数据出错
                                return;
                            }

                            UserGroupModel localGroup = UserCompanyHelper.ReadUserGroup();
                            if (group.groupOpenID == localGroup.groupOpenID)
                            {
                                CreateManageWebTab();
                                return;
                            }
                            UserGroupModel temp = new UserGroupModel();
                            foreach (UserGroupModel model in CompanyList)
                            {
                                if (model.groupOpenID == group.groupOpenID)
                                {
                                    temp = model;
                                    break;
                                }
                            }

                            //查看的不是当前用户  弹确认切换消息框
                            if (temp.groupOpenID == group.groupOpenID)
                            {
                                this.Dispatcher.Invoke(() =>
                                {
                                    // The confirmation text is a localized format string filled
                                    // with the target company's name.
                                    ConfirmWindow cWin = new ConfirmWindow(string.Format((string)FindResource("MessageConfirmContent"), group.companyName));
                                    cWin.Owner = this;
                                    cWin.btnSure.Content = (string)FindResource("MessageConfirmSure");
                                    bool? ok = cWin.ShowDialog();
                                    if (ok.HasValue && ok.Value)
                                    {
                                        // On confirmation, the chosen company is saved as the
                                        // current group and shown as selected before the manage
                                        // tab opens.
                                        UserCompanyHelper.SaveUserGroup(temp);
                                        showSelectGroup(temp, false);
                                        CreateManageWebTab();
                                    }
                                });
                            }
                            else
                            {
                                this.Dispatcher.Invoke(() =>
                                {
                                    //没有找到对应的公司 提示用户
                                    ConfirmOneWindow cWin = new ConfirmOneWindow((string)FindResource("MessageAlertContent"));
                                    cWin.Owner = this;
                                    cWin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                                    cWin.ShowDialog();
                                });
                            }
                        }
                    }
                }
                else if (methodName == JsHanderName.HANDER_ONOPENURL || methodName == JsHanderName.HANDER_ONOPENAPPURL)
                {
                    if (paramJson != null && paramJson.Length > 0)
                    {
                        if (WorkStationRequestHandler.checkUrlWhiteList(paramJson))
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                OpenWeb(paramJson, "", false);
                                ShowWorkStation();
                            });
                        }
                        else
                        {
                            try
                            {
                                if (TryGetWebUri(paramJson, out Uri webUri))
                                {
                                    Process.Start(webUri.AbsoluteUri);
                                }
                            }
                            catch (Exception e)
                            {

                            }
                        }
                    }

                }
            });
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so this must run only once per process. It
        /// also attaches the login popup's verify and select handlers.
        /// </summary>
        private void InitTagTitleConfigDictionary()
        {
            RalteTec.WpfForm.Config.VarConfig.TagTitleConfigDic.Add("KDPedia", (string)FindResource("WorkStationKDPedia"));
            RalteTec.WpfForm.Config.VarConfig.TagTitleConfigDic.Add("DailyChem", (string)FindResource("WorkStationDailyChem"));
            popLoginUserInfo111.VerifyClick += Verify_Click;
            popLoginUserInfo111.SelectBtnClick += SelectBtn_Click;
        }

        /// <summary>
        /// Reloads the page in the selected workstation tab, relying on BrowserTabs being in the
        /// same order as the tab control's items. Reloading the first tab also refreshes the group
        /// list without waiting for it.
        /// </summary>
        public void ShortCutKeyReloadWeb()
        {
            if (BrowserTabs != null && BrowserTabs.Count > 0 && WorkStationBrowserTabControl.SelectedIndex >= 0)
            {
                int selectedIndex = WorkStationBrowserTabControl.SelectedIndex;
                BrowserTabs[selectedIndex].Reload();
                if (selectedIndex == 0)
                {
                    GetGroupListData(false, false);
                }
            }
        }

        /// <summary>
        /// Shows the manage guide popup only when it is flagged as pending and the manage entry is
        /// visible. Setting IsOpen to false and then true makes the popup reopen with the current
        /// language; otherwise an open popup is closed.
        /// </summary>
        public void ShowManagerGuidePop()
        {
            if (ShowManagePop && workComManage.Visibility == System.Windows.Visibility.Visible)
            {
                this.Dispatcher.Invoke(() =>
                {
                    AccountManage.SetLanguage();
                    AccountManage.IsOpen = false;
                    AccountManage.IsOpen = true;
                });
            }
            else
            {
                this.Dispatcher.Invoke(() =>
                {
                    if (AccountManage != null && AccountManage.IsOpen)
                    {
                        AccountManage.IsOpen = false;
                    }
                });
            }
        }

        public void HideManagerGuidePop()
        {
            this.Dispatcher.Invoke(() =>
            {
                AccountManage.IsOpen = false;
            });
        }

        public void ShortCutKeyShowDevTool()
        {
            if (BrowserTabs != null && BrowserTabs.Count > 0 && WorkStationBrowserTabControl.SelectedIndex >= 0)
            {
                BrowserTabs[WorkStationBrowserTabControl.SelectedIndex].ShowDevTool();
            }
        }

        /// <summary>
        /// Asks the server whether the user has visited the manage page. Data false sets the
        /// pending flag and shows the guide unless the company list is shown. A null reply or a
        /// visited user clears the flag and hides the guide.
        /// </summary>
        public async void RefreshManangeClickEvent(bool showCompanyList)
        {
            NetBean<bool> visitedBean = (await WorkComponyLogic.GetUserIsVisited()).Item2;
            if (visitedBean != null && !visitedBean.Data)
            {
                ShowManagePop = true;
                if (!showCompanyList)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        ShowManagerGuidePop();
                    });
                }
            }
            else
            {
                this.Dispatcher.Invoke(() =>
                {
                    ShowManagePop = false;
                });
                HideManagerGuidePop();
            }
        }

        /// <summary>
        /// Reports the visit to the server and clears the pending flag only when the HTTP call
        /// succeeds and the body code is 200.
        /// </summary>
        public async void UploadManangeClickEvent()
        {
            (HttpResponse response, NetBean<Dictionary<string, object>> result) = await WorkComponyLogic.AddCheckUserVisited();
            if (response.IsSuccess && result.Code == 200)
            {
                ShowManagePop = false;
            }
        }

        public void Verify_Click(object sender, RoutedEventArgs e)
        {
            string url = UrlConfig.VerifyCompany_WorkStationUrl;
            string title = "Register";
            OpenWeb(url, title, false, true);
            popLoginUserInfo111.IsOpen = false;
        }

        /// <summary>
        /// Saves the popup state, opens the manage page, reports the visit without awaiting it, and
        /// hides the guide, in that order.
        /// </summary>
        public void Manage_Click(object sender, RoutedEventArgs e)
        {
            WorkComponyLogic.SaveManagerPop();
            JumpManageUrl();
            UploadManangeClickEvent();
            HideManagerGuidePop();
        }

        public void JumpManageUrl()
        {
            string url = UrlConfig.ManageCompany_WorkStationUrl;
            string title = "Manager";
            OpenWeb(url, title, false, true);
        }

        /// <summary>
        /// Tabs are keyed by their URL, compared as exact strings. An existing tab with the same
        /// URL is selected instead of a second one being created. A new tab is appended and
        /// selected as the last item, and the URL is passed as address and tag alike.
        /// </summary>
        public void OpenWeb(string url, string title, bool ResetStationClose = false, bool needLogin = false)
        {
            bool found = false;
            int tabIndex = 0;
            string tag = url;
            string defaultValue = "";
            for (int i = 0; i < BrowserTabs.Count; i++)
            {
                if (BrowserTabs[i].Tag == tag)
                {
                    found = true;
                    tabIndex = i;
                    break;
                }
            }

            if (!found)
            {
                CreateNewTab(ResetStationClose, defaultValue, url, url, title, tag, true, true, false, false, false);
                WorkStationBrowserTabControl.SelectedIndex = WorkStationBrowserTabControl.Items.Count - 1;
            }
            else
            {
                WorkStationBrowserTabControl.SelectedIndex = tabIndex;
            }

            WebSwitchLang(tabIndex);
        }

        /// <summary>
        /// Builds a sample popup message of show type 1 with HTML content (contentType 1) and one
        /// action link. The UrlCallback handler is attached after Show, and the window is then
        /// positioned.
        /// </summary>
        public void ShowMessage1(object sender, RoutedEventArgs e)
        {
            MessageWebWindow window = new MessageWebWindow(this);
            MqttAlertMsg model = new MqttAlertMsg();
            AlertMsgModel msg = new AlertMsgModel();
            msg.showType = 1;
            msg.message_title = "标题";
            msg.message_content = "<h1>测试标题</h1><h2>测试副标题</h2><h3>测试副副标题</h3><p><em><u>private void button2_Click(object sender, EventArgs e)</u></em></p><p><em><u>{undefined</u></em></p><p><em><u>EditForm editForm = new EditForm();</u></em></p><p><em>NameInfo nameInfo=DbAccess.GetByName(this.comboBox1. Text);</em></p><p><em>byte[] bWrite = (byte[])nameInfo.Info;</em></p><p><em>//将数组转换成stream</em></p><p><em>System.IO.MemoryStream mstream = new System.IO.MemoryStream(bWrite, false);</em></p><p><em>//将stream填充到RichTextBox</em></p><p><em>editForm.richTextBox1.LoadFile(mstream, RichTextBoxStreamType.RichText);</em></p><p><em>editForm.Show();</em></p>";
            msg.contentType = 1;
            AlertMsgAction action = new AlertMsgAction();
            action.actionName = "百度";
            action.actionLink = "https://www.baidu.com";
            action.orderID = 1;
            List<AlertMsgAction> actionList = new List<AlertMsgAction>();
            actionList.Add(action);
            model.actionList = actionList;
            model.message = msg;
            window.SetMessageModel(model);
            window.Show();
            window.UrlCallback += Window_UrlCallback1;
            window.WindowLocatonChange(true);
        }

        /// <summary>
        /// Applies the same policy as the page's open-URL callback: whitelisted links open in a
        /// workstation tab, other http or https links open in the default browser, and failures are
        /// swallowed.
        /// </summary>
        private void Window_UrlCallback1(string title, string url)
        {
            if (WorkStationRequestHandler.checkUrlWhiteList(url))
            {
                this.Dispatcher.Invoke(() =>
                {
                    OpenWeb(url, title, false);
                    ShowWorkStation();
                });
            }
            else
            {
                try
                {
                    if (TryGetWebUri(url, out Uri webUri))
                    {
                        Process.Start(webUri.AbsoluteUri);
                    }
                }
                catch (Exception e)
                {

                }
            }
        }

        private static bool TryGetWebUri(string url, out Uri uri)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Builds a sample message of show type 2 whose content is a URL (contentType 0), and shows
        /// the window without a URL callback.
        /// </summary>
        public void ShowMessage2(object sender, RoutedEventArgs e)
        {
            MessageWebWindow window = new MessageWebWindow(this);
            MqttAlertMsg model = new MqttAlertMsg();
            AlertMsgModel msg = new AlertMsgModel();
            msg.showType = 2;
            msg.message_title = "标题";
            msg.message_content = "https://www.baidu.com";
            msg.contentType = 0;
            AlertMsgAction action = new AlertMsgAction();
            action.actionName = "百度";
            action.actionLink = "https://www.baidu.com";
            action.orderID = 3;
            List<AlertMsgAction> actionList = new List<AlertMsgAction>();
            actionList.Add(action);

            model.message = msg;
            window.SetMessageModel(model);
            window.Show();
            window.WindowLocatonChange(true);
        }

        /// <summary>
        /// Calls kdH5.setNewMessage() in the message page without waiting for a result. Errors
        /// while queuing the script are only written to the console.
        /// </summary>
        public void kdH5SetNewMessage()
        {
            try
            {
                string param = "kdH5.setNewMessage()";
                sharpMsgControl.cefsharp.ExecuteScriptAsync(param);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error while executing Javascript: " + ex.Message,
                             "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion
    }
}
