/*
 * Keeps the user's local work folders in a grid and lets the user add one, point one at a new path
 * or remove one, all through a LocalWorkFolderDBImpl. On load the window sizes itself to the main
 * window's screen and binds the grid from the database via SetItemsToView. SetItemsToView rebuilds
 * workFolderViewList so that each item's Index matches its grid row. After rendering, the window
 * selects the first folder marked invalid and opens a path-error popup, together with a mask,
 * beside the first visible warning button. Adding and re-pointing share the same checks: the
 * folder must exist, must not be stored already, must avoid the blocked C: paths, Desktop names
 * and names over 40 characters, and gets a suffix if its name is taken. Both then start the
 * folder, write the row and hand slower indexing to a background STA thread.
 */
using RalteTec.Common;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.Folder;
using RalteTec.Model.FileMonitor;
using RalteTec.WpfForm.FileMonitor.Impl;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.ViewModels;
using RalteTec.WpfForm.Windows;
using RalteTec.WpfForm.ViewModel;
using Newtonsoft.Json.Converters;

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using WinForms = System.Windows.Forms;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using Button = System.Windows.Controls.Button;
using System.Windows.Interop;
using RalteTec.DAL;
using IO = System.IO;
using System.Threading;

namespace RalteTec.WpfForm.Windows
{
    /// <summary>
    /// WorkFolderManagerWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WorkFolderManagerWindow : Window
    {
        /// <summary>
        /// Shared by every handler in the window. BtnItemManageRemove_Click builds its own instance
        /// only to look up the row before it asks the user.
        /// </summary>
        private readonly LocalWorkFolderDBImpl workFolderDbImpl = new LocalWorkFolderDBImpl();

        /// <summary>
        /// 工作空间数据列表
        /// </summary>
        private readonly List<LocalFolderItemView> workFolderViewList = new List<LocalFolderItemView>();

        /// <summary>
        /// 固定偏移量：操作栏的宽度
        /// </summary>
        private const int fixedLeftWidth = 210 / 2;

        public WorkFolderManagerWindow()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(this.WorkFolderManagerWindow_Loaded);
        }

        /// <summary>
        /// Width is the screen working area divided by the horizontal DPI scale, minus a 20 margin
        /// on each side. For example, 1920 at scale 1.5 gives 1280 - 40 = 1240. Height also divides
        /// by dpiX.
        /// </summary>
        private void WorkFolderManagerWindow_Loaded(object sender, RoutedEventArgs e)
        {
            double margin = 20;

            var dpi = HelpTool.GetDpiScale(this);
            var dpiX = dpi.Item1;

            var mainWindow = Application.Current.MainWindow;
            var screen = HelpTool.GetScreenFrom(mainWindow);
            this.Width = screen.WorkingArea.Width / dpiX - (margin * 2);
            this.Height = screen.WorkingArea.Height / dpiX;
            // If the right edge would pass the screen's bounds, Left is set to centre the window
            // in the working area, offset by the screen's X origin.
            if (Left + this.ActualWidth > (screen.Bounds.Width / dpiX))
            {
                Left = (screen.WorkingArea.Width - this.ActualWidth) / dpiX / 2 + screen.Bounds.X;
            }

            popPathErrTips.Opened += PopPathErrTips_Opened;

            // The list is bound here, before OnContentRendered walks it in
            // CheckFolderAvailability.
            this.SetItemsToView(workFolderDbImpl.GetAllWorkSpace());

            this.LetWindowTop();
        }

        private void PopPathErrTips_Opened(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 窗口置顶
        /// </summary>
        private void LetWindowTop()
        {
            this.Activate();
        }

        /// <summary>
        /// 初始化是否有路径已经被移动
        /// </summary>
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            // Runs after content is rendered so the grid has row visuals to scroll to and to
            // search in the visual tree.
            this.CheckFolderAvailability();
        }

        /// <summary>
        /// Selects and scrolls to the first folder whose IsValid is 0, using getInvalidPath as a
        /// found flag. The flag is then reset so the visual-tree search can use it for the first
        /// visible warning button.
        /// </summary>
        private void CheckFolderAvailability()
        {
            foreach (LocalFolderItemView item in this.workFolderViewList)
            {
                if (!getInvalidPath && item.IsValid == 0)
                {
                    this.WorkspaceListDataGrid.SelectedIndex = item.Index;
                    // Columns[0] requires the grid to have at least one column.
                    this.WorkspaceListDataGrid.CurrentColumn = this.WorkspaceListDataGrid.Columns[0];
                    this.WorkspaceListDataGrid.ScrollIntoView(this.WorkspaceListDataGrid.SelectedItem, this.WorkspaceListDataGrid.CurrentColumn);
                    getInvalidPath = true;
                }
            }

            getInvalidPath = false;
            GetCheckedVisualChild(WorkspaceListDataGrid);
        }

        /// <summary>
        /// Found flag shared by CheckFolderAvailability and the recursive GetCheckedVisualChild.
        /// Once it is true, later matches are ignored until it is reset.
        /// </summary>
        bool getInvalidPath;

        /// <summary>
        /// 查找第一个按钮，若其可见则显示路径失效提示
        /// </summary>
        /// <param name="parent"></param>
        public void GetCheckedVisualChild(DependencyObject parent)
        {
            // Depth-first walk. A child that is not a GNormalButton is searched recursively. At
            // the first GNormalButton on a level, the loop breaks whether or not that button was
            // visible, so its later siblings are never checked.
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                GNormalButton box = child as GNormalButton;
                if (box == null)//继续搜索子控件
                {
                    this.GetCheckedVisualChild(child);
                    continue;
                }

                //找到被选中的对象
                if (!getInvalidPath && box.Visibility == Visibility.Visible)
                {
                    // The Tag holds the folder ID as text. Convert.ToInt32 throws for non-numeric
                    // text, whereas the click handlers use TryParse.
                    int tag = Convert.ToInt32(box.Tag.ToString());
                    foreach (LocalFolderItemView item in this.workFolderViewList)
                    {
                        if (item.ID == tag)
                        {
                            // item.Index is the item's row in the grid, so the matching ID selects
                            // that row.
                            this.WorkspaceListDataGrid.SelectedItem = this.WorkspaceListDataGrid.Items[item.Index];
                            this.WorkspaceListDataGrid.CurrentColumn = this.WorkspaceListDataGrid.Columns[0];
                            this.WorkspaceListDataGrid.ScrollIntoView(this.WorkspaceListDataGrid.SelectedItem, this.WorkspaceListDataGrid.CurrentColumn);
                        }
                    }
                    // Opens the popup and mask at this button. Setting the flag afterwards stops
                    // any deeper recursion from opening it again.
                    ShowResetPopupAtSpecPosition(box);
                    getInvalidPath = true;
                }

                break;
            }
        }

        /// <summary>
        /// 绑定数据源
        /// </summary>
        /// <param name="list">数据列表</param>
        private void SetItemsToView(List<LocalWorkFolderModel> list)
        {
            // A null list leaves the grid and the list as they were, while an empty list clears
            // both.
            if (list == null)
            {
                return;
            }

            int index = 0;
            // Clearing ItemsSource first makes the later assignment of the same list instance a
            // real change, so the grid re-reads the rebuilt rows. List<T> raises no change events
            // of its own.
            this.WorkspaceListDataGrid.ItemsSource = null;
            this.workFolderViewList.Clear();
            foreach (LocalWorkFolderModel model in list)
            {
                this.workFolderViewList.Add(new LocalFolderItemView
                {
                    Index = index,
                    Name = model.Name,
                    FileCount = Convert.ToInt32(model.FileCount),
                    FolderPath = model.FolderPath,
                    ID = Convert.ToInt32(model.ID),
                    IsValid = Convert.ToInt32(model.IsValid)
                });
                index++;
            }

            this.WorkspaceListDataGrid.ItemsSource = this.workFolderViewList;

            // The header widths depend on the new item count, so they are recalculated after each
            // rebind.
            ResetFolderDataGridHeadWidth();
        }

        /// <summary>
        /// 窗口标题栏MouseDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is down, hence the check.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        #region 事件

        /// <summary>
        /// 关闭按钮按下
        /// </summary>
        /// <param name="sender">按钮</param>
        /// <param name="e">事件参数</param>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 新增目录
        /// </summary>
        /// <param name="sender">按钮</param>
        /// <param name="e">事件参数</param>
        private void BtnAddNewFolder_Click(object sender, RoutedEventArgs e)
        {
            // The dialog text comes from a resource. The using block below disposes the dialog
            // when the add flow ends.
            var dialog = new WinForms::FolderBrowserDialog
            {
                Description = (string)FindResource("wkdirCodeChoseWorkFolder")
            };
            using (var folderBrowserDialog = dialog)
            {

                if (folderBrowserDialog.ShowDialog() == WinForms::DialogResult.OK)
                {
                    string selectedFolder = "";
                    try
                    {
                        selectedFolder = folderBrowserDialog.SelectedPath;
                        // Reading Length forces an exception on a null path, which is caught and
                        // reported as a path error.
                        int isSelected = selectedFolder.Length;//不进行选择直接关闭窗口会抛出异常所以加此判断
                    }
                    catch (Exception ex)
                    {
                        MessageDisplay.Show(this, (string)FindResource("errpath"));
                        return;
                    }
                    // Both the existence check and the duplicate check show their own message, and
                    // any failure stops the add.
                    bool checkSelectedFolderPathResult = this.CheckSelectedFolderPath(selectedFolder);
                    if (checkSelectedFolderPathResult)
                    {
                        string DirName = IO.Path.GetFileName(selectedFolder);
                        // These are case-sensitive substring tests, so a blocked path is caught
                        // anywhere in the string but only with this exact casing.
                        if (selectedFolder == "C:\\" || selectedFolder.Contains("C:\\Windows") || selectedFolder.Contains("\u202AC:\\Program Files (x86)") || selectedFolder.Contains("C:\\Program Files"))
                        {
                            MessageDisplay.Show(this, (string)FindResource("wkdirCodePathError"));
                            return;
                        }
                        else if (DirName.Contains("Desktop"))
                        {
                            MessageDisplay.Show(this, (string)FindResource("wkdirCodeCanNotAdd"));
                            return;
                        }

                        // Only the last path segment is limited to 40 characters, not the full
                        // path.
                        if (DirName.Length > 40)
                        {
                            AlertWindow alertWindow = new AlertWindow((string)FindResource("wkdirCodeFileNameToLong"))
                            {
                                Owner = this
                            };
                            alertWindow.ShowDialog();
                            return;
                        }
                        else
                        {
                            // Renaming happens before the permission check, and its result is used
                            // only if permission is granted.
                            var nameResult = this.CheckAndRenameWorkFolderName(DirName, selectedFolder);

                            // The permission check is given the total of existing files plus the
                            // files found in the new folder, so a large folder can be refused
                            // before anything is stored.
                            if (PermissionManager.CheckFileSavePermission(this, workFolderDbImpl.GetSumCount() + workFolderDbImpl.GetDrawFiles(selectedFolder).Count))
                            {
                                // Item1 is false only when the folder name was empty.
                                if (nameResult.Item1)
                                {
                                    var model = this.GetLoalWorkFolderModel(selectedFolder, nameResult.Item2);
                                    model.CreateTime = DateTime.Now;
                                    Folder.Folder folder = new Folder.Folder();
                                    // Adding stops here if the folder cannot be started. The else
                                    // branch ends it through its lock.db file and reports an add
                                    // error.
                                    var result = folder.StartFolder(model.FolderPath);
                                    if (result)
                                    {
                                        try
                                        {
                                            // If Add throws, its message is shown and the grid is
                                            // not refreshed.
                                            workFolderDbImpl.Add(model);
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageDisplay.Show(this, ex.Message);
                                            return;
                                        }
                                        this.SetItemsToView(workFolderDbImpl.GetAllWorkSpace());
    
                                        // Adding the folder's contents, updating basic information
                                        // and regenerating images run off the UI thread, so the
                                        // window stays responsive. IsBackground lets the process
                                        // exit without waiting, and the thread is set to STA
                                        // before it starts.
                                        Thread thread = new Thread(() =>
                                        {
                                            workFolderDbImpl.AddFolder(model);
                                            folder.UpdateFolderAndFileBasicInfomation(model.FolderPath);

                                             folder.ReCreatePicAndSmiles(model.FolderPath);
                                        })
                                        {
                                            IsBackground = true
                                        };
                                        thread.SetApartmentState(ApartmentState.STA);
                                        thread.Start();
                                    }
                                    else
                                    {
                                        folder.EndFolder(model.FolderPath + @"\lock.db");
                                        MessageDisplay.Show(this, (string)FindResource("wkdirCodeAddError"));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void TestCode()
        {
            MessageBox.Show($"Name: {dgColumnNameHead.ActualWidth};" + Environment.NewLine +
                            $" Count:{dgColumnCountHead.ActualWidth};" + Environment.NewLine +
                            $" Path:{dgColumnPathHead.ActualWidth};" + Environment.NewLine +
                            $" Operate:{dgColumnManagementHead.ActualWidth}" + Environment.NewLine +
                            $" Window:{this.ActualWidth}" + Environment.NewLine +
                            $" Border:{dgContentBorder.ActualWidth}" + Environment.NewLine +
                            $" DG:{WorkspaceListDataGrid.ActualWidth}" + Environment.NewLine);
        }

        /// <summary>
        /// 重新设置工作空间列表的表头
        /// </summary>
        private void ResetFolderDataGridHeadWidth()
        {
            // The management header gains 17.5 once there are more than 10 items. The path column
            // takes the remaining width. For example, a window 1240 wide with headers of 200, 100
            // and 157.5 gives 1240 - 200 - 100 - 157.5 - 42 = 740.5.
            double paddingLeftRight = 42;
            this.dgColumnManagementHead.Width = new DataGridLength(dgColumnManagement.ActualWidth + (WorkspaceListDataGrid.Items.Count > 10 ? 17.5 : 0));
            this.dgColumnPathHead.Width = this.dgColumnPath.Width = new DataGridLength(this.ActualWidth - this.dgColumnNameHead.ActualWidth - this.dgColumnCountHead.ActualWidth - this.dgColumnManagementHead.ActualWidth - paddingLeftRight);
            this.dgContentBorder.Width = this.ActualWidth - 42;
            this.WorkspaceListDataGridHeaderBorder.Width = this.ActualWidth - 42;
        }

        /// <summary>
        /// 检查并重命名重复的工作区名称
        /// </summary>
        /// <param name="folderName"></param>
        /// <param name="folerPath"></param>
        /// <returns></returns>
        private (bool, string) CheckAndRenameWorkFolderName(string folderName, string folerPath)
        {
            // Returns false, after showing a message, only for an empty name. Otherwise it returns
            // true with the name, which gets a suffix when a stored folder's last path segment
            // equals the new folder's last segment.
            bool result = true;
            if (string.IsNullOrEmpty(folderName))
            {
                result = false;
                ViewLogic.ShowMessage(this, (string)FindResource("wkdirCodePathError"));
            }
            var folders = workFolderDbImpl.GetNoAll();
            foreach (var f in folders)
            {
                var path = f.FolderPath;
                var currentFolderName = IO.Path.GetFileName(path);
                var currentFolerPath = IO.Path.GetFileName(folerPath);
                // Only the first stored folder with the same last segment is handled before
                // returning.
                if (currentFolderName == currentFolerPath)
                {
                    #region 另一种文件名DB查询验证方案
                    var newName = workFolderDbImpl.GetName(folderName);
                    if (!string.IsNullOrEmpty(newName))
                    {
                        // Worked cases: if GetName returns 'Docs (3)', the text between the last
                        // '(' and ')' is 3, so the name becomes 'Docs (4)'. If GetName returns
                        // 'Docs', there is no '(', so the name becomes 'Docs (2)'.
                        var strindex1 = newName.LastIndexOf("(");
                        var strIndex2 = 0;
                        if (strindex1 < 0)
                        {
                            strIndex2 = 2;
                        }
                        else
                        {
                            // The number between the last "(" and the following ")" is read and
                            // incremented; if there is no such number the suffix is " (2)".
                            var strIndex3 = newName.IndexOf(")", strindex1);
                            strIndex2 = strIndex3 > strindex1 && int.TryParse(newName.Substring(strindex1 + 1, strIndex3 - strindex1 - 1), out var number) ? number + 1 : 2;
                        }

                        // The suffix is added to the incoming folderName, not to the text returned
                        // by GetName.
                        folderName = $@"{folderName} ({strIndex2})";
                    }
                    #endregion
                    return (result, folderName);
                }
            }
            return (result, folderName);
        }

        /// <summary>
        /// 检查选中地址是否已经被使用
        /// </summary>
        /// <param name="selectedFolderPath">User Select WorkFolderPath</param>
        /// <returns>Result Selected Path is illere</returns>
        private bool CheckSelectedFolderPath(string selectedFolderPath)
        {           
            // Both checks always run, so a missing folder that is also stored already shows two
            // messages.
            bool result = true;

            if (!IO.Directory.Exists(selectedFolderPath))
            {
                result = false;
                MessageDisplay.Show(this, (string)FindResource("wkdirCodeFolderNotExists"));
            }
            var tempList = workFolderDbImpl.GetNoAll();

            // Exact string comparison, so paths that differ only in case or a trailing backslash
            // count as different.
            if (tempList.Any(s => s.FolderPath == selectedFolderPath))
            {
                result = false;
                MessageDisplay.Show(this, (string)FindResource("wkdirCodeAlreadyExists"));
            }

            return result;
        }

        /// <summary>
        /// 获取本地DB映射实体
        /// </summary>
        /// <param name="selectedFolderPath">选择的工作文件夹路径</param>
        /// <param name="folderName">选择的工作区文件夹名称</param>
        /// <returns>本地DB映射实体</returns>
        private LocalWorkFolderModel GetLoalWorkFolderModel(string selectedFolderPath, string folderName)
        {

            // A blank or whitespace name falls back to the root of the selected path, such as
            // 'D:\'. FileCount and IsDefault start at 0, and the callers set CreateTime.
            return new LocalWorkFolderModel
            {
                Name = string.IsNullOrWhiteSpace(folderName)
                         ? IO.Path.GetPathRoot(selectedFolderPath)
                         : folderName,
                FolderPath = selectedFolderPath,
                FileCount = 0,
                IsDefault = 0
            };
        }

        /// <summary>
        /// 移除工作空间
        /// </summary>
        /// <param name="sender">按钮</param>
        /// <param name="e">事件参数</param>
        private void BtnItemManageRemove_Click(object sender, RoutedEventArgs e)
        {
            // The button Tag carries the folder ID. A Tag that is not numeric makes the click do
            // nothing.
            if (int.TryParse(((Button)e.OriginalSource).Tag.ToString(), out var id))
            {
                var lwfImpl = new LocalWorkFolderDBImpl();
                LocalWorkFolderModel model = lwfImpl.GetLocalWorkInfo(id);
                var confirmWindow = new ConfirmWindow(string.Format((string)FindResource("wkdirWorkFolderRemoveTips"), model.Name))
                {
                    Owner = this,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                var dialogResult = confirmWindow.ShowDialog();
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    // The row is deleted first. Ending the folder's lock and stopping its watcher
                    // then run on a KDThread while the UI rebinds right away.
                    if (workFolderDbImpl.Delete(id))
                    {

                        var thread = new KDThread(new ThreadStart(
                        () =>
                        {
                            Folder.Folder folder = new Folder.Folder();
                            folder.EndFolder(model.FolderPath + @"\lock.db");
                            Folder.FileSystem filesystem = new Folder.FileSystem();
                            filesystem.NotWatcher(model.FolderPath);
                        }), "Remove_Folder", true);
                        thread.Start();
                        this.SetItemsToView(workFolderDbImpl.GetAllWorkSpace());

                        this.ResetFolderDataGridHeadWidth();

                        MessageDisplay.Show(this, (string)FindResource("wkdirCodeRemoveSuccess"));

                        return;
                    }
                    MessageDisplay.Show(this, (string)FindResource("wkdirCodeRemoveError"));
                }
            }
        }

        /// <summary>
        /// 设置工作空间
        /// </summary>
        /// <param name="sender">按钮</param>
        /// <param name="e">事件参数</param>
        private void BtnItemManageSetting_Click(object sender, RoutedEventArgs e)
        {
            if (int.TryParse(((Button)e.OriginalSource).Tag.ToString(), out var itemId))
            {
                this.SetNewWorkFolderPath(itemId);
            }
        }

        /// <summary>
        /// 设置新文件夹路径
        /// </summary>
        /// <param name="itemId">编辑控键TAG的目录ID</param>
        private void SetNewWorkFolderPath(int itemId)
        {
            // Re-points an existing workspace. It runs the same checks as adding, builds a new row
            // that keeps the old CreateTime, stores it and removes the old row. It then indexes in
            // the background and finally ends the old folder's lock.
            WinForms::FolderBrowserDialog dialog = new WinForms::FolderBrowserDialog
            {
                Description = (string)FindResource("wkdirCodeChoseWorkFolder")
            };
            if (dialog.ShowDialog() == WinForms::DialogResult.OK)
            {
                var selectedFolder = "";
                try
                {
                    selectedFolder = dialog.SelectedPath;
                }
                catch (Exception ex)
                {
                    MessageDisplay.Show(this, (string)FindResource("errpath"));
                    return;
                }
                var checkSelectedFolderPathResult = this.CheckSelectedFolderPath(selectedFolder);
                // The old row is read before the checks because its CreateTime and FolderPath are
                // needed later on.
                var model = workFolderDbImpl.GetLocalWorkInfo(itemId);

                if (checkSelectedFolderPathResult)
                {
                    string DirName = IO.Path.GetFileName(selectedFolder);
                    if (selectedFolder == "C:\\" || selectedFolder.Contains("C:\\Windows") || selectedFolder.Contains("\u202AC:\\Program Files (x86)") || selectedFolder.Contains("C:\\Program Files"))
                    {
                        MessageDisplay.Show(this, (string)FindResource("wkdirCodePathError"));
                        return;
                    }
                    else if (DirName.Contains("Desktop"))
                    {
                        // Unlike the add flow, a Desktop name here shows the add-error message.
                        MessageDisplay.Show(this, (string)FindResource("wkdirCodeAddError"));
                        return;
                    }
                    if (DirName.Length > 40)
                    {
                        AlertWindow alertWindow = new AlertWindow((string)FindResource("wkdirCodeFileNameToLong"))
                        {
                            Owner = this
                        };
                        alertWindow.ShowDialog();
                        return;
                    }
                    var nameResult = this.CheckAndRenameWorkFolderName(DirName, selectedFolder);
                    if (nameResult.Item1)
                    {
                        var newModel = this.GetLoalWorkFolderModel(selectedFolder, nameResult.Item2);
                        newModel.CreateTime = model.CreateTime;
                        Folder.Folder folder = new Folder.Folder();
                        // If the new folder cannot be started, nothing is written and the old row
                        // stays.
                        var result = folder.StartFolder(newModel.FolderPath);
                        if (result)
                        {
                            // The old row is deleted only after the add succeeds, so if Add throws
                            // the old record is kept.
                            try
                            {
                                workFolderDbImpl.Add(newModel);
                            }
                            catch (Exception ex)
                            {
                                MessageDisplay.Show(this, ex.Message);
                                return;
                            }
                            // Back at its old path, the workspace's own row was re-enabled by Add and
                            // stays.
                            if (workFolderDbImpl.GetWordFolderID(newModel.FolderPath) != itemId)
                            {
                                workFolderDbImpl.Delete(itemId);
                            }
                            workFolderDbImpl.AddFolder(newModel);
                            this.SetItemsToView(workFolderDbImpl.GetAllWorkSpace());

                            Thread thread = new Thread(() =>
                            {
                                workFolderDbImpl.AddFolder(newModel);
                                folder.UpdateFolderAndFileBasicInfomation(newModel.FolderPath);

                                folder.ReCreatePicAndSmiles(newModel.FolderPath);
                            })
                            {
                                IsBackground = true
                            };
                            thread.SetApartmentState(ApartmentState.STA);
                            thread.Start();

                            // The old path's lock is ended on the UI thread right after the
                            // background work is started.
                            folder.EndFolder(model.FolderPath + @"\lock.db");
                        }
                        else
                        {
                            MessageDisplay.Show(this, (string)FindResource("wkdirCodeAddError"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 重新设置工作空间文件夹路径MissPopup按钮的DataContext
        /// </summary>
        /// <param name="sender">按钮</param>
        /// <param name="e">事件参数</param>
        private void BtnWorkFolderMiss_Click(object sender, RoutedEventArgs e)
        {
            var srcButton = e.OriginalSource as Button;
            this.ShowResetPopupAtSpecPosition(srcButton);
        }

        /// <summary>
        /// 显示在指定的位置
        /// </summary>
        /// <param name="source">Popup所依附的控件</param>
        private void ShowResetPopupAtSpecPosition(Button source)
        {
            // The popup is centred on the button. Its width is the tip text's width at size 14,
            // rounded up, plus 105. For example, text 200 wide gives 305, and a button at X 900
            // that is 20 wide gives 900 - 152.5 + 10 = 757.5. When menus drop right-aligned,
            // popWidth - ActualWidth is added to that value.
            int fixedPopupLeftWidth = fixedLeftWidth;
            //计算控件在主窗口的位置(原点位置)
            Point startPosition = source.TransformToVisual(this).Transform(new Point(0, 0));

            //计算文字宽度
            double textWidth = Math.Ceiling(DrawingCommonTool.GetTextDisplayWidth((string)FindResource("wkdirMissTips"), this.FontFamily, FontStyle, this.FontWeight, this.FontStretch, 14, FlowDirection.LeftToRight));
            double popWidth = textWidth + fixedPopupLeftWidth;

            //根据系统参数设置弹出方向
            if (SystemParameters.MenuDropAlignment)
                popPathErrTips.HorizontalOffset = popWidth - ActualWidth + (startPosition.X - popWidth / 2 + source.ActualWidth / 2);
            else
                popPathErrTips.HorizontalOffset = startPosition.X - popWidth / 2 + source.ActualWidth / 2;

            popPathErrTips.VerticalOffset = startPosition.Y - ActualHeight + source.ActualHeight;
            popPathErrTips.IsOpen = true;

            // The folder ID is stored on the popup content, and WorkFolderPopupMsg_ButtonClick
            // later gets it back as a string. The mask shown alongside closes both when clicked,
            // via Mask_MouseDown.
            workFolderMissPopupMsg.WorkFolderId = source.Tag.ToString();
            this.mask.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 当设置新的工作区文件夹
        /// </summary>
        /// <param name="workFolderId">ResetPopup决定的工作区ID</param>
        private void WorkFolderPopupMsg_ButtonClick(string workFolderId)
        {
            popPathErrTips.IsOpen = false;
            // If the ID cannot be parsed, only the popup closes and the mask stays as it was.
            if (int.TryParse(workFolderId, out var itemId))
            {
                this.mask.Visibility = Visibility.Hidden;
                SetNewWorkFolderPath(itemId);
            }
        }


        /// <summary>
        /// 遮罩层的鼠标按下事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">鼠标事件参数</param>
        private void Mask_MouseDown(object sender, MouseButtonEventArgs e)
        {
            popPathErrTips.IsOpen = false;
            this.mask.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Preview events tunnel before the normal mouse and click handlers, so the popup and mask
        /// are cleared before the window closes or a drag begins.
        /// </summary>
        private void BtnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            popPathErrTips.IsOpen = false;
            if (this.mask.Visibility == Visibility.Visible)
                this.mask.Visibility = Visibility.Hidden;
        }

        private void WindowTitle_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.mask.Visibility == Visibility.Visible)
                this.mask.Visibility = Visibility.Hidden;
            popPathErrTips.IsOpen = false;
        }

        #endregion
    }
}
