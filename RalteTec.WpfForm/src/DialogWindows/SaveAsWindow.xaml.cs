/*
 * A save-as dialog that lets the user pick a target either by clicking a work-folder button or
 * through the system save dialog, then stores the chosen full path in FileName and the chosen type
 * name in FullFileExtent. The work-folder list is filled on Loaded from the local work-folder
 * store, with each folder's supported-file count. Opening the work-folder manager reloads that
 * list and sets a flag, so WorkFolderChanged is raised once, when this window closes. Callers read
 * FileName and FullFileExtent after the window closes with DialogResult true; both are null when
 * the user cancels.
 */
using RalteTec.Model.FileMonitor;
using RalteTec.WpfForm.Config;
using FixedConfigData = RalteTec.WpfForm.Config.FixedConfigData;
using RalteTec.WpfForm.FileMonitor.Impl;
using RalteTec.WpfForm.Folder;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.Windows;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.DialogWindows {
  public partial class SaveAsWindow : Window {
    /// <summary>
    /// Set after the work-folder manager closes; checked in the Closing handler to decide whether
    /// to notify subscribers.
    /// </summary>
    private bool workFolderChanged;

    public SaveAsWindow() {
      InitializeComponent();

      Loaded += (e, se) => SaveAsWindow_Loaded(e, se);
      Closing += (e, se) => SaveAsWindow_Closing(e, se);
    }

    /// <summary>
    /// Chains to the parameterless constructor so the components and the Loaded and Closing
    /// handlers are set up before the labels are overwritten.
    /// </summary>
    public SaveAsWindow(string filePath, string message = null, bool isFixFileExtension = false)
        : this() {

      if (message != null) {
        lblTitle.Content = message;
        txtHead.Text = message;
      }

      FullFilePath = filePath;
      // The bare name without its extension is offered as the default name in the save dialog; the
      // full path is kept for reading the extension and, for mol input, the file content.
      InFileName = Path.GetFileNameWithoutExtension(filePath);

      IsFixedFileExtension = isFixFileExtension;
    }

    public bool IsFixedFileExtension { get; set; }
    public string FileName { get; set; }
    private string InFileName { get; set; }
    private string FullFilePath { get; set; }
    public string FullFileExtent { get; set; }

    private readonly LocalWorkFolderDBImpl workFolderDbImpl = new LocalWorkFolderDBImpl();

    public event OperateMessageSenderHandler WorkFolderChanged;

    private void SaveAsWindow_Closing(object sender, CancelEventArgs e) {
      // Subscribers are notified only if the manager window was opened and closed; the event
      // argument is always null.
      if (workFolderChanged) {
        WorkFolderChanged?.Invoke(null);
      }
    }

    private void SaveAsWindow_Loaded(object sender, RoutedEventArgs e) {
      SetWorkFolderList();
    }

    /// <summary>
    /// For each stored folder the supported files are counted before binding, so the counts shown
    /// reflect the folders at load time or at the last manager close.
    /// </summary>
    private void SetWorkFolderList() {
      List<LocalWorkFolderModel> workFolders = workFolderDbImpl.GetNoAll();
      // A null or empty result shows the empty-state panel instead of the list.
      if (workFolders?.Count > 0) {
        foreach (LocalWorkFolderModel workFolder in workFolders) {
          var spliteFiles = Folder.Folder.GetAllSupportedFilesInFolder(workFolder.FolderPath);
          int count = spliteFiles.Count();
          workFolder.FileCount = count;
        }
        NoWorkFolderPanel.Visibility = Visibility.Collapsed;
        workFolderView.Visibility = Visibility.Visible;
      } else {
        NoWorkFolderPanel.Visibility = Visibility.Visible;
        workFolderView.Visibility = Visibility.Collapsed;
      }
      workFolderList.ItemsSource = workFolders;
    }

    /// <summary>
    /// Clearing the outputs lets the caller tell a close from a completed choice.
    /// </summary>
    private void BtnClose_Click(object sender, RoutedEventArgs e) {
      FileName = null;
      FullFileExtent = null;
      this.Close();
    }

    private void BtnLocalWorkFolderManage_Click(object sender, RoutedEventArgs e) {
      WorkFolderManagerWindow wfmw = new WorkFolderManagerWindow();
      wfmw.Closed += WorkFolderManagerWindow_FormClosed;
      wfmw.Owner = this;
      wfmw.ShowDialog();
      this.Activate();
    }
    private void WorkFolderManagerWindow_FormClosed(object sender, EventArgs e) {
      // 工作文件夹列表刷新
      SetWorkFolderList();

      // Set even if nothing was changed in the manager, so closing this window will raise
      // WorkFolderChanged.
      workFolderChanged = true;

      this.Activate();
    }

    // 文件夹的按钮点击
    private void BtnWorkFolder_Click(object sender, RoutedEventArgs e) {
      GWorkFolderItemButton sbtn = sender as GWorkFolderItemButton;

      // 权限检查
      if (PermissionManager.CheckFileSavePermission(this, workFolderDbImpl.GetSumCount())) {
        OpenSaveFileDialogWindow(sbtn.WorkFolderPath);
      }
    }
    private void BtnOpenSaveFileDialog_Click(object sender, RoutedEventArgs e) {
      // 权限检查
      if (PermissionManager.CheckFileSavePermission(this, workFolderDbImpl.GetSumCount())) {
        OpenSaveFileDialogWindow();
      }
    }

    private void OpenSaveFileDialogWindow(string initDir = null) {
      // Overwrite prompting is off here because the extension may be appended afterwards, so this
      // window asks about overwriting on the final path instead.
      var saveFileDialog = new SaveFileDialog {
        Title = (string)this.FindResource("saveFileDialogTitle"),
        FileName = this.InFileName,
        OverwritePrompt = false,
        InitialDirectory = initDir
      };
      // With a fixed extension the filter list is built from the input file's extension, which is
      // why mol files get different filter indexes below.
      if (!IsFixedFileExtension) {
        saveFileDialog.Filter = (string)this.FindResource("saveDialogFilter");
      } else {
        // The fixed extension is read from the incoming path.
        string fixedExt = Path.GetExtension(this.FullFilePath);
        if (!string.IsNullOrEmpty(fixedExt)) {
          saveFileDialog.Filter = FileTypeExtentionHelper.GetFileFilterStringByFileExtention(fixedExt, this);
        } else {
          saveFileDialog.Filter = (string)this.FindResource("saveDialogKingFilter");
        }
      }

      string inputFileFullFileExt = (Path.GetExtension(this.FullFilePath) ?? string.Empty).ToLower();
      switch (inputFileFullFileExt) {
        case ".kdx":
          saveFileDialog.FilterIndex = 1;
          break;
        case ".mol":
          // Reads the whole input file to test its content; for example, a V2000 mol selects index
          // 1 when the extension is fixed and index 2 otherwise.
          bool isMolV2000 = CoreDataLibImpl.KDDataLibUtil.IsMolV2000(File.ReadAllText(this.FullFilePath));
          if (IsFixedFileExtension) {
            saveFileDialog.FilterIndex = isMolV2000 ? 1 : 2;
          } else {
            saveFileDialog.FilterIndex = isMolV2000 ? 2 : 3;
          }
          break;
        case ".cdx":
          saveFileDialog.FilterIndex = 4;
          break;
      }

      bool? result = saveFileDialog.ShowDialog();

      if (result == true) {
        // The selected filter index is cast to the enum and its lowercased name becomes the type
        // key stored in FullFileExtent.
        string fileExent = ((ChemFileExtensionFilterIndex)saveFileDialog.FilterIndex).ToString().ToLower();

        // An empty name after a confirmed dialog is reported with a path-length message and the
        // window stays open.
        if (string.IsNullOrEmpty(saveFileDialog.FileName)) {
          MessageDisplay.Show(this, "指定的路径或文件名太长，或者两者都太长。" + Environment.NewLine +
            "完全限定文件名必须少于 260 个字符，并且目录名必须少于 248 个字符。" + Environment.NewLine +
              "请重新选择！");
          return;
        }

        string inputFileExt = System.IO.Path.GetExtension(saveFileDialog.FileName).Substring(1);
        string defaultFileExt = FixedConfigData.ChemTypeConfig.King;
        // The default extension falls back to the King setting when the type key is not in the
        // dictionary.
        if (FixedConfigData.ChemTypeConfig.FileExtensionDic.ContainsKey(fileExent)) {
          defaultFileExt = FixedConfigData.ChemTypeConfig.FileExtensionDic[fileExent];
        }

        this.FullFileExtent = fileExent;

        // Appends the mapped extension when the typed one differs, case-insensitively; for
        // example, if the key maps to "mol", "a.txt" becomes "a.txt.mol" while "a.MOL" is kept.
        if (inputFileExt.ToLower() == defaultFileExt.ToLower()) {
          this.FileName = saveFileDialog.FileName;
        } else {
          this.FileName = saveFileDialog.FileName + "." + defaultFileExt;
        }

        // An existing target needs confirmation; declining keeps this window open with FileName
        // and FullFileExtent already set.
        if (File.Exists(this.FileName)) {
          if (new ConfirmWindow(string.Format((string)this.FindResource("saveFileDialogRepeatFileOverwrite"), Path.GetFileName(this.FileName))) {
            Owner = this
          }.ShowDialog() == true) {
            this.DialogResult = true;
            this.Close();
          }
        } else {
          this.DialogResult = true;
          this.Close();
        }
      } else {
        // Cancelling the system dialog clears both outputs but leaves this window open.
        this.FileName = null;
        this.FullFileExtent = null;
      }
    }
  }
}
