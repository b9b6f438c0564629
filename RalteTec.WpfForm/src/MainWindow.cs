/*
 * Keeps the main window's toolbar buttons, menu items and canvas context-menu items enabled or
 * disabled to match the current palette, which is the allDrawPalettes entry keyed by
 * RalteTecPalette.Instance.Pid. The state follows that palette's type, whether it holds elements
 * and what the clipboard contains, and CheckButtonEnableWithPaletteType is the last filter most
 * palette-dependent controls pass through. The file also links kdx paths to OLE object paths in
 * pKdxoPathDict and notifies OLE container windows with WM_COPYDATA messages. Saves of OLE data
 * are queued by OnOleDataChanged on the UI thread, and a single background thread drains the
 * queue, blocking on ma whenever it is empty. Finally it opens the recognizing-animation, login
 * and register windows, sizing each over this window or over the screen's working area.
 */
using RalteTec.WpfForm.UserControls;
using CefSharp;
using RalteTec.Config;
using RalteTec.WpfForm.Config;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using TalleFen;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Window = System.Windows.Window;

namespace RalteTec.WpfForm
{
  /// <summary>
  /// MainWindow.xaml 的交互逻辑
  /// </summary>
  public partial class MainWindow : Window, ILifeSpanHandler
  {
    #region 按钮状态
    /// <summary>
    /// Stores the save flag and updates Save and Save As. Save As changes only when available is
    /// true or KDPaletteUtil.Empty reports the current Pid as empty; otherwise it keeps its
    /// previous state. An OLE palette then forces all four controls off whatever available is, so
    /// that check has to stay after the first block.
    /// </summary>
    private void SetSaveFunctionStatus(bool available)
    {
      this.IsSaveAvailable = available;
      // Passing through CheckButtonEnableWithPaletteType keeps Save off on a template palette even
      // when available is true.
      this.btnSave.IsEnabled = this.CheckButtonEnableWithPaletteType(this.btnSave, available);
      this.mSave.IsEnabled = this.CheckButtonEnableWithPaletteType(this.mSave, available);
      if (available || KDPaletteUtil.Empty(RalteTecPalette.Instance.Pid))
      {
        this.btnSaveAs.IsEnabled = this.CheckButtonEnableWithPaletteType(this.btnSaveAs, available);
        this.mSaveAs.IsEnabled = this.CheckButtonEnableWithPaletteType(this.mSaveAs, available);
      }

      if (this.allDrawPalettes[RalteTecPalette.Instance.Pid].IsOLE == true)
      {
        this.btnSaveAs.IsEnabled = this.CheckButtonEnableWithPaletteType(this.btnSaveAs, false);
        this.mSaveAs.IsEnabled = this.CheckButtonEnableWithPaletteType(this.mSaveAs, false);
        this.btnSave.IsEnabled = false;
        this.mSave.IsEnabled = false;
        
      }
    }

    /// <summary>
    /// btnAlignment is always enabled here; only the individual alignment commands follow
    /// available. The floating alignTWindow is updated only when it exists.
    /// </summary>
    private void SetAlignFunctionStatus(bool available)
    {
      this.btnAlignment.IsEnabled = true;
      this.IsAlignAvailable = available;
      this.mEditAlignment.IsEnabled = available;
      btnTopAlign.IsEnabled = available;
      this.btnTopBottomCenterAlign.IsEnabled = available;
      this.btnBottomAlign.IsEnabled = available;
      this.btnLeftAlign.IsEnabled = available;
      this.btnLeftRightMidAlign.IsEnabled = available;
      this.btnRightAlign.IsEnabled = available;
      this.CanvasContextMenuItemAlignment.IsEnabled = available;
      if (this.alignTWindow != null)
        this.alignTWindow.SetAlignFunctionStatus(available);
    }

    /// <summary>
    /// Applies the same value to the toolbar, the menu, the context menu and, when it is open, the
    /// floating alignment window.
    /// </summary>
    private void SetAutoDistributionFunctionStatus(bool available)
    {
      this.btnAutoDistribution.IsEnabled = available;
      this.mEditAutoDistribution.IsEnabled = available;
      this.CanvasContextMenuItemAutoDistribution.IsEnabled = available;
      if (this.alignTWindow != null)
        this.alignTWindow.SetAutoDistributionFunctionStatus(available);
    }

    /// <summary>
    /// 置顶置底命令according to the canvas 中是否有元素进行更新
    /// </summary>
    private void SetStickFunctionStatus(bool available)
    {
      this.IsStickAvailable = available;
      this.btnZTop.IsEnabled = available;
      this.btnZBottom.IsEnabled = available;
      this.mEditTier.IsEnabled = available;
      this.CanvasContextMenuItemTier.IsEnabled = available;
      // alignTWindow is null until it is opened, so it is synced only when present.
      if (this.alignTWindow != null)
        this.alignTWindow.SetStickFunctionStatus(available);
    }

    /// <summary>
    /// 格式命令according to the canvas 中是否有元素进行更新
    /// </summary>
    private void SetFormatFunctionStatus(bool available)
    {
      this.IsFormatAvailable = available;
      this.mEditFormat.IsEnabled = available;
      this.btnFormat.IsEnabled = available;
      this.CanvasContextMenuItemFormat.IsEnabled = available;
    }

    /// <summary>
    /// 后退命令according to the canvas 中是否有步骤进行更新
    /// </summary>
    private void SetBackStepFunctionStatus(bool available)
    {
      // The undo flag is kept on the current palette's entry rather than on the window. When
      // allDrawPalettes has no entry for the current Pid, neither the flag nor the buttons change.
      if (this.allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid))
      {
        this.allDrawPalettes[RalteTecPalette.Instance.Pid].IsBackStepAvailable = available;
        SetBackStepFuncStatus(available);
      }
    }

    /// <summary>
    /// 前进命令according to the canvas 中是否有步骤进行更新
    /// </summary>
    private void SetForwardStepFunctionStatus(bool available)
    {
      // Redo works the same way as undo: the flag is kept per palette, and nothing changes when
      // there is no entry for the current Pid.
      if (this.allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid))
      {
        this.allDrawPalettes[RalteTecPalette.Instance.Pid].IsForwardStepAvailable = available;
        SetForwardStepFuncStatus(available);
      }
    }

    /// <summary>
    /// Changes only the controls and their icons, never the per-palette flag, which is why
    /// SetButtonDefaultStatus can call it when no palette exists. The red icon means available and
    /// the gray icon means unavailable, on both the toolbar and the menu.
    /// </summary>
    private void SetBackStepFuncStatus(bool available)
    {
      this.btnUndo.IsEnabled = available;
      this.mEditUndo.IsEnabled = available;
      this.imgUndo.Source = available ? ImageConfig.UndoImgRed : ImageConfig.UndoImgGray;
      this.mImgEditUndo.Source = available ? ImageConfig.UndoImgRed : ImageConfig.UndoImgGray;
    }

    /// <summary>
    /// Redo counterpart of SetBackStepFuncStatus, with the same red and gray icon rule.
    /// </summary>
    private void SetForwardStepFuncStatus(bool available)
    {
      this.btnRedo.IsEnabled = available;
      this.mEditRedo.IsEnabled = available;
      this.imgRedo.Source = available ? ImageConfig.RedoImgRed : ImageConfig.RedoImgGray;
      this.mImgEditRedo.Source = available ? ImageConfig.RedoImgRed : ImageConfig.RedoImgGray;
    }

    /// <summary>
    /// 检查剪切板判断按钮状态
    /// </summary>
    public void SetButtonStatusByCheckWindowsClipboardTextContent()
    {

      // Classifies the clipboard once, and every paste-related state below is derived from that
      // single result.
      Raltetec.ClipObject.ClipObjectType clipobj = Raltetec.ClipObject.ClipObjectTool.CheckData();
      this.IsPasteAvailable = Raltetec.ClipObject.ClipObjectRule.CheckHasAvailableData(clipobj);
      if (this.IsPasteAvailable)
      {
        this.btnPaste.IsEnabled = true;
        this.mEditPaste.IsEnabled = true;
        // Paste As needs text on the clipboard, while plain Paste accepts any data that
        // CheckHasAvailableData accepts.
        this.mEditPasteAs.IsEnabled = Raltetec.ClipObject.ClipObjectRule.HasText(clipobj);
        // The context-menu items are touched only once ContextMenuStripPalleteRight exists.
        if (this.ContextMenuStripPalleteRight != null)
        {
          this.CanvasContextMenuItemCopyAs.IsEnabled = true;
          this.CanvasContextMenuItemPasteSpecial.IsEnabled = true;
          this.CanvasContextMenuItemPaste.IsEnabled = true;
        }
      }
      else
      {
        if (this.ContextMenuStripPalleteRight != null)
        {
          this.CanvasContextMenuItemCopyAs.IsEnabled = false;
          this.CanvasContextMenuItemPasteSpecial.IsEnabled = false;
          this.CanvasContextMenuItemPaste.IsEnabled = false;
        }

        // mEditCopyAs is only turned off in this branch; the available branch leaves it as it was.
        this.mEditCopyAs.IsEnabled = false;
        this.btnPaste.IsEnabled = false;
        this.mEditPaste.IsEnabled = false;
        this.mEditPasteAs.IsEnabled = false;
      }
    }

    /// <summary>
    /// 软件初始化时设置默认状态
    /// </summary>
    private void SetButtonDefaultStatus()
    {
      // Startup state. New, Open, recent files and Exit are enabled outright and most other
      // controls are turned off. Controls that depend on palette type go through
      // CheckButtonEnableWithPaletteType with false.
      this.btnNew.IsEnabled = true;
      this.btnOpen.IsEnabled = true;
      this.btnSave.IsEnabled = false;
      // When enable is false the helper returns false for btnSave for every palette type, so this
      // gives the same value as the line before.
      this.btnSave.IsEnabled = CheckButtonEnableWithPaletteType(this.btnSave, false);
      this.btnSaveAs.IsEnabled = CheckButtonEnableWithPaletteType(this.btnSaveAs, false);
      SetBackStepFuncStatus(false);
      SetForwardStepFuncStatus(false);
      SetEraserFunctionStatus(false);
      SetClearFunctionStatus(false);
      this.btnAlignment.IsEnabled = false; 
      this.btnFormat.IsEnabled = false;
      this.btnCut.IsEnabled = false;
      this.btnCopy.IsEnabled = false;
      this.btnPaste.IsEnabled = false;
      this.cmbScale.IsEnabled = false;
      this.btnZoomOut.IsEnabled = false;
      this.btnZoomIn.IsEnabled = false;
      this.btnColor.IsEnabled = false;
      this.btn3d.IsEnabled = false;
      this.btnImageIdentify.IsEnabled = false;


      this.mNewFile.IsEnabled = true; 
      this.mMenuOpenFile.IsEnabled = true; 
      this.mRecentOpenFileList.IsEnabled = true; 
      // //第一级菜单-文件
      this.mSave.IsEnabled = CheckButtonEnableWithPaletteType(this.mSave, false);
      this.mSaveAs.IsEnabled = CheckButtonEnableWithPaletteType(this.mSaveAs, false);
      this.mExport.IsEnabled = false;
      this.mDrawSetting.IsEnabled = CheckButtonEnableWithPaletteType(this.mDrawSetting, false);
      this.mDrawSettingPreset.IsEnabled = CheckButtonEnableWithPaletteType(this.mDrawSettingPreset, false);
      // mPageSetting is the only file entry here passed true. The helper returns true when the
      // current Pid has no palette entry or a non-Sup, non-template one, and false for Sup and
      // template palettes.
      this.mPageSetting.IsEnabled = CheckButtonEnableWithPaletteType(this.mPageSetting, true);
      this.mOptionColorMode.IsEnabled = CheckButtonEnableWithPaletteType(this.mOptionColorMode, false);
      this.mOptionCStyleMode.IsEnabled = CheckButtonEnableWithPaletteType(this.mOptionCStyleMode, false);

      this.mExit.IsEnabled = true;

      //第一级菜单-操作
      this.mEditUndo.IsEnabled = false;
      this.mEditRedo.IsEnabled = false;
      this.mEditCut.IsEnabled = false;
      this.mEditCopy.IsEnabled = false;
      this.mEditPaste.IsEnabled = false;
      this.mEditSelectAll.IsEnabled = false;
      this.mEditClearBoard.IsEnabled = false;
      this.mEditCopyAs.IsEnabled = false;
      this.mEditPasteAs.IsEnabled = false;
      this.mEditAlignment.IsEnabled = false;
      this.mEditTier.IsEnabled = false;
      this.mEditAutoDistribution.IsEnabled = false;
      this.mEditZoomIn.IsEnabled = false;
      this.mEditZoomOut.IsEnabled = false;
      this.mEditFormat.IsEnabled = false;
      this.mEditView3D.IsEnabled = false;



      this.mViewFileManage.IsEnabled = false;
      this.mViewPeriodicTable.IsEnabled = false;

      //在网页上右键的按钮状态
      this.CanvasContextMenuItemCopy.IsEnabled = false;
      this.CanvasContextMenuItemPaste.IsEnabled = false;
      this.CanvasContextMenuItemCut.IsEnabled = false;
      this.CanvasContextMenuItemSelect.IsEnabled = false;
      this.CanvasContextMenuItemStructuralSearch.IsEnabled = false;
      this.CanvasContextMenuItemFormat.IsEnabled = false;
      this.CanvasContextMenuItemAlignment.IsEnabled = false;
      this.CanvasContextMenuItemAutoDistribution.IsEnabled = false;
      this.CanvasContextMenuItemTier.IsEnabled = false;
      this.CanvasContextMenuItemMerge.IsEnabled = false;
      this.CanvasContextMenuItemDrawingSettings.IsEnabled = CheckButtonEnableWithPaletteType(this.CanvasContextMenuItemDrawingSettings, false);
      this.CanvasContextMenuItemPasteSpecial.IsEnabled = false;

      //左侧化学结构绘制工具栏
      foreach (var item in LeftChemStructure.Children)
      {
        // The left toolbar holds GElementButton items and a Menu named "templateMenu". For that
        // Menu, the templateTool control is disabled rather than the Menu itself, and other kinds
        // of child are left unchanged.
        if (item is GElementButton)
        {
          (item as GElementButton).IsEnabled = false;
        }
        else if (item is System.Windows.Controls.Menu && (item as System.Windows.Controls.Menu).Name == "templateMenu")
        {
          this.templateTool.IsEnabled = false;
        }
      }

      this.btnPeriodicTable.IsEnabled = false;

      //化学结构采集舱
      foreach (var item in this.collectAtomList.Children)
      {
        ((UIElement)item).IsEnabled = false;
      }
    }

    /// <summary>
    /// 根据画布中是否存在图形设置按钮状态
    /// </summary>
    /// <param name="isEmpty"></param>
    private void SetButtonStatusByElementExists(bool isEmpty)
    {
      // Does nothing when no palette is open, so an empty tab set keeps the defaults. Otherwise
      // isEmpty true selects the empty-board set and false selects the populated-board set.
      if (this.allDrawPalettes.Count > 0)
      {
        if (isEmpty)
        {
          SetButtonStatusWhenNoElementExistsOnBoard();
        }
        else
        {
          SetButtonStatusWhenElementExistsOnBoard();
        }
      }

    }

    /// <summary>
    /// 画布上没有元素时，设置按钮状态
    /// </summary>
    private void SetButtonStatusWhenNoElementExistsOnBoard()
    {
      // On an empty board, scaling, zoom and image recognition stay on, while selection,
      // clipboard, export, alignment, tier and format commands go off. Drawing and page settings
      // still pass the palette-type filter with true.
      SetEraserFunctionStatus(false);
      SetClearFunctionStatus(false);
      this.btnAlignment.IsEnabled = false;
      this.btnFormat.IsEnabled = false;
      this.btnCut.IsEnabled = false;
      this.btnCopy.IsEnabled = false;
      this.cmbScale.IsEnabled = true;
      this.btnZoomOut.IsEnabled = true;
      this.btnZoomIn.IsEnabled = true;
      this.btnImageIdentify.IsEnabled = true;


      this.mExport.IsEnabled = false;
      this.mEditCut.IsEnabled = false;
      this.mEditCopy.IsEnabled = false;
      this.mEditSelectAll.IsEnabled = false;
      this.mEditClearBoard.IsEnabled = false;
      this.mEditCopyAs.IsEnabled = false;
      this.mEditAlignment.IsEnabled = false;
      this.mEditTier.IsEnabled = false;
      this.mEditAutoDistribution.IsEnabled = false;
      this.mEditZoomOut.IsEnabled = true;
      this.mEditZoomIn.IsEnabled = true;
      this.mEditFormat.IsEnabled = false;
      //第一级菜单-文件
      this.mDrawSetting.IsEnabled = CheckButtonEnableWithPaletteType(this.mDrawSetting, true);
      this.mDrawSettingPreset.IsEnabled = CheckButtonEnableWithPaletteType(this.mDrawSettingPreset, true);
      this.mPageSetting.IsEnabled = CheckButtonEnableWithPaletteType(this.mPageSetting, true);
      this.mOptionColorMode.IsEnabled = CheckButtonEnableWithPaletteType(this.mOptionColorMode, true);
      this.mOptionCStyleMode.IsEnabled = CheckButtonEnableWithPaletteType(this.mOptionCStyleMode, true);

      //在网页上右键
      this.CanvasContextMenuItemCopy.IsEnabled = false;


      this.CanvasContextMenuItemCut.IsEnabled = false;
      this.CanvasContextMenuItemSelect.IsEnabled = false;
      // Structural search is enabled even on an empty board; its visibility and submenu are set
      // separately by UpdatePaletteContextMenuItemStatus.
      this.CanvasContextMenuItemStructuralSearch.IsEnabled = true;
      this.CanvasContextMenuItemFormat.IsEnabled = false;
      this.CanvasContextMenuItemAlignment.IsEnabled = false;
      this.CanvasContextMenuItemAutoDistribution.IsEnabled = false;
      this.CanvasContextMenuItemTier.IsEnabled = false;
      this.CanvasContextMenuItemMerge.IsEnabled = false;
      this.CanvasContextMenuItemDrawingSettings.IsEnabled = CheckButtonEnableWithPaletteType(this.CanvasContextMenuItemDrawingSettings, true);
    }

    /// <summary>
    /// 画布上存在元素时，设置按钮状态
    /// </summary>
    private void SetButtonStatusWhenElementExistsOnBoard()
    {
      // Save As is enabled here only for non-OLE palettes; for an OLE palette it is left as it
      // was, not forced off.
      if (!this.allDrawPalettes[RalteTecPalette.Instance.Pid].IsOLE)
      {
        this.btnSaveAs.IsEnabled = CheckButtonEnableWithPaletteType(this.btnSaveAs, true);
      }
      // Cut, copy, format and the individual alignment commands are not touched here and keep the
      // state other setters gave them.
      this.btnAlignment.IsEnabled = true;
      SetEraserFunctionStatus(true);
      SetClearFunctionStatus(true);
      this.cmbScale.IsEnabled = true;
      this.btnZoomOut.IsEnabled = true;
      this.btnZoomIn.IsEnabled = true;
      this.btnImageIdentify.IsEnabled = true;

      if (!this.allDrawPalettes[RalteTecPalette.Instance.Pid].IsOLE)
      {
        this.mSaveAs.IsEnabled = CheckButtonEnableWithPaletteType(this.mSaveAs, true);
      }
      this.mExport.IsEnabled = true;
      this.mEditSelectAll.IsEnabled = true;
      this.mEditClearBoard.IsEnabled = true;
      this.mEditZoomIn.IsEnabled = true;
      this.mEditZoomOut.IsEnabled = true;
      //第一级菜单-文件
      this.mDrawSetting.IsEnabled = CheckButtonEnableWithPaletteType(this.mDrawSetting, true);
      this.mDrawSettingPreset.IsEnabled = CheckButtonEnableWithPaletteType(this.mDrawSettingPreset, true);
      this.mPageSetting.IsEnabled = CheckButtonEnableWithPaletteType(this.mPageSetting, true);
      this.mOptionColorMode.IsEnabled = CheckButtonEnableWithPaletteType(this.mOptionColorMode, true);
      this.mOptionCStyleMode.IsEnabled = CheckButtonEnableWithPaletteType(this.mOptionCStyleMode, true);

      //在网页上右键
      this.CanvasContextMenuItemSelect.IsEnabled = true;
      this.SetSelectAllFunctionStatus(true);
      this.CanvasContextMenuItemStructuralSearch.IsEnabled = true;
      this.CanvasContextMenuItemDrawingSettings.IsEnabled = CheckButtonEnableWithPaletteType(this.CanvasContextMenuItemDrawingSettings, true);
    }

    /// <summary>
    /// 根据tabControl是控制tab的按钮是否可用
    /// </summary>
    private void SetButtonStatusByCheckPaletteExists()
    {


      // With no open palettes, every control goes back to its default, HideFileManagePanel is
      // called with false and Import is disabled. The early return skips all the enabling below.
      if (this.allDrawPalettes.Count <= 0)
      {
        this.SetButtonDefaultStatus();
        HideFileManagePanel(false);
        this.mImport.IsEnabled = false;
        return;
      }
      // From here on, at least one palette is open, so the tools that do not depend on board
      // content are turned on.
      this.mImport.IsEnabled = true;
      this.cmbScale.IsEnabled = true;
      this.btnZoomOut.IsEnabled = true;
      this.btnZoomIn.IsEnabled = true;
      this.btnImageIdentify.IsEnabled = true;
      this.mDrawSetting.IsEnabled = CheckButtonEnableWithPaletteType(this.mDrawSetting, true);
      this.mDrawSettingPreset.IsEnabled = CheckButtonEnableWithPaletteType(this.mDrawSettingPreset, true);
      this.mPageSetting.IsEnabled = CheckButtonEnableWithPaletteType(this.mPageSetting, true);
      this.mOptionColorMode.IsEnabled = CheckButtonEnableWithPaletteType(this.mOptionColorMode, true);
      this.mOptionCStyleMode.IsEnabled = CheckButtonEnableWithPaletteType(this.mOptionCStyleMode, true);
      this.mEditZoomIn.IsEnabled = true;
      this.mEditZoomOut.IsEnabled = true;
      this.CanvasContextMenuItemDrawingSettings.IsEnabled = CheckButtonEnableWithPaletteType(this.CanvasContextMenuItemDrawingSettings, true);
      this.mDrawSettingDoc96.IsEnabled = true;
      this.mViewPeriodicTable.IsEnabled = true;
      this.mViewFileManage.IsEnabled = true;

      //左侧化学结构绘制工具栏
      foreach (var item in this.LeftChemStructure.Children)
      {
        if (item is GElementButton)
        {
          (item as GElementButton).IsEnabled = true;
        }
        else if (item is System.Windows.Controls.Menu && (item as System.Windows.Controls.Menu).Name == "templateMenu")
        {
          this.templateTool.IsEnabled = true;
        }
      }
      this.btnPeriodicTable.IsEnabled = true;

      //化学结构采集舱
      foreach (var item in this.collectAtomList.Children)
      {
        ((UIElement)item).IsEnabled = true;
      }


      // Paste controls are only turned on here, when the clipboard holds usable data; otherwise
      // they keep their current state. Paste As and Paste Special both additionally need text.
      Raltetec.ClipObject.ClipObjectType clipobj = Raltetec.ClipObject.ClipObjectTool.CheckData();
      if (Raltetec.ClipObject.ClipObjectRule.CheckHasAvailableData(clipobj))
      {
        this.btnPaste.IsEnabled = true;
        this.IsPasteAvailable = true;
        this.CanvasContextMenuItemPaste.IsEnabled = true;
        this.mEditPasteAs.IsEnabled = Raltetec.ClipObject.ClipObjectRule.HasText(clipobj);
        this.CanvasContextMenuItemPasteSpecial.IsEnabled = Raltetec.ClipObject.ClipObjectRule.HasText(clipobj);
      }
    }

    /// <summary>
    /// 更改右键菜单根据当前画板中是否有选中图元
    /// </summary>
    private void UpdatePaletteContextMenuItemStatus()
    {
      // Returns early when there is no palette instance, when the context menu has not been built
      // yet (CanvasContextMenuItemPaste is null), or while WindowEventExpireTime is still in the
      // future. The last check suppresses updates until that moment passes.
      if (RalteTecPalette.Instance == null) return;
      if (CanvasContextMenuItemPaste == null) return;
      if (WindowEventExpireTime > DateTime.Now) return;
      // When the current palette has a selected element, the structural-search submenu is rebuilt
      // from scratch. Clearing it first stops repeated calls from adding the three entries twice.
      // The header is then reloaded from the "wfRCM_StructSearch" resource, and the local-file,
      // cloud-file and SearchSmilesToChem items are added.
      if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid) && allDrawPalettes[RalteTecPalette.Instance.Pid].HasSelectedElement)
      {
        this.CanvasContextMenuItemStructuralSearch.Items.Clear();
        this.CanvasContextMenuItemStructuralSearch.Header = this.FindResource("wfRCM_StructSearch") as string;
        CanvasContextMenuItemStructuralSearch.Items.Add(this.ToolStripMenuItemSearchFile);
        CanvasContextMenuItemStructuralSearch.Items.Add(this.ToolStripMenuItemSearchCloudsFile);
        CanvasContextMenuItemStructuralSearch.Items.Add(this.SearchSmilesToChem);

        this.canvasContextSeparatorMain2.Visibility = Visibility.Visible;
        this.CanvasContextMenuItemStructuralSearch.Visibility = Visibility.Visible;
      }
      else
      {
        // Without a selection, the submenu is emptied and both it and its separator collapse.
        this.CanvasContextMenuItemStructuralSearch.Items.Clear();
        this.CanvasContextMenuItemStructuralSearch.Visibility = Visibility.Collapsed;
        this.canvasContextSeparatorMain2.Visibility = Visibility.Collapsed;
      }
    }

    /// <summary>
    /// Final filter over a requested enable state, applied only when the current Pid has a palette
    /// entry; with no entry, enable is returned unchanged. Sup palettes force their listed controls
    /// off and btnRTool on, and template palettes force save, template, drawing-setting, style,
    /// search and page controls off. For example, mSave with enable true returns false on a
    /// template palette and true on any other type.
    /// </summary>
    private bool CheckButtonEnableWithPaletteType(object control, bool enable)
    {
      if (allDrawPalettes.ContainsKey(RalteTecPalette.Instance.Pid))
      {
        if (allDrawPalettes[RalteTecPalette.Instance.Pid].PaletteType == PaletteWrapperType.SupPalette)
        {
          if (control == btnSup) return false;
          if (control == btnRTool) return true;
          if (control == mSaveAs) return false;
          if (control == btnSaveAs) return false;
          if (control == mDrawSetting) return false;
          if (control == mDrawSettingPreset) return false;
          if (control == CanvasContextMenuItemDrawingSettings) return false;
          if (control == ToolStripMenuItemSearchFile) return false;
          if (control == ToolStripMenuItemSearchCloudsFile) return false;
          if (control == mPageSetting) return false;
        }
        if (allDrawPalettes[RalteTecPalette.Instance.Pid].PaletteType == PaletteWrapperType.TemplatePalette)
        {
          if (control == btnSave) return false;
          if (control == mSave) return false;
          if (control == templateTool) return false;
          if (control == mDrawSetting) return false;
          if (control == mDrawSettingPreset) return false;
          if (control == mOptionColorMode) return false;
          if (control == mOptionCStyleMode) return false;
          if (control == CanvasContextMenuItemDrawingSettings) return false;
          if (control == mSaveAs) return false;
          if (control == btnSaveAs) return false;
          if (control == ToolStripMenuItemSearchFile) return false;
          if (control == ToolStripMenuItemSearchCloudsFile) return false;
          if (control == mPageSetting) return false;
        }
        // Reached by every palette type except the Sup early returns, so btnRTool is enabled only
        // on Sup palettes.
        if (control == this.btnRTool) return false;
      }
      return enable;
    }
    #endregion



    #region OLE 通知处理
    /// <summary>
    /// 添加kdx和kdxo（ole对象）路径进行关联
    /// </summary>
    /// <param name="kdx"></param>
    /// <param name="kdxo"></param>
    private void AddKdxoPath(string kdx, string kdxo)
    {
      // Overwrites an existing link, so each kdx maps to at most one kdxo path.
      if (pKdxoPathDict.ContainsKey(kdx))
        pKdxoPathDict[kdx] = kdxo;
      else
        pKdxoPathDict.Add(kdx, kdxo);
    }
    /// <summary>
    /// 获取kdx的ole对象路径
    /// </summary>
    /// <param name="kdx"></param>
    /// <returns></returns>

    private string GetKdxoPath(string kdx)
    {
      // Returns an empty string for a kdx with no link.
      if (pKdxoPathDict.ContainsKey(kdx))
        return pKdxoPathDict[kdx];
      return "";
    }
    /// <summary>
    /// 移除kdx和kdxo路径的关联
    /// </summary>
    /// <param name="kdx"></param>
    private void RemoveKdxoPath(string kdx)
    {
      // Dictionary.Remove does nothing for a kdx that has no link.
      pKdxoPathDict.Remove(kdx);
    }
    /// <summary>
    /// 通知ole，本地路径对应的ole对象发生变化
    /// </summary>
    /// <param name="oleWT">目标OLE容器窗口标题</param>
    /// <param name="msg">消息内容</param>
    private void SendOLEMsg(string oleWT, string msg)
    {
      // Looks up a top-level window whose title equals oleWT and sends nothing if none is found.
      // cbData is msg's byte count under Encoding.Default plus one for the terminating null; for
      // example, "1" gives 2. SendMessage blocks until the target handles the message, and its
      // result is discarded.
      IntPtr targetHwnd = new IntPtr(0);
      targetHwnd = FindWindow(null, oleWT);
      if (targetHwnd != IntPtr.Zero)
      {
        StartDataStruct stc;
        stc.dwData = IntPtr.Zero;
        stc.lpData = msg;
        stc.cbData = Encoding.Default.GetBytes(msg).Length + 1;

        int wParam = 0;
        int iMsg = WM_COPYDATA;//通过WM_COPYDATA实现进程间的通讯
        _ = SendMessage(targetHwnd, iMsg, wParam, ref stc);
      }
    }

    /// <summary>
    /// 关闭kdx，通知ole更改状态
    /// </summary>
    /// <param name="kdx"></param>
    private void OnOleDataClose(string kdx)
    {
      if (Path.GetExtension(kdx) == ".king")//let ole do nothing
        return;
      // The target window title is the linked kdxo file name without its extension; for example, a
      // link to C:\x\abc.kdxo targets the window titled "abc". After "0" is sent the link is
      // removed, so later lookups for this kdx return "".
      var oleN = Path.GetFileNameWithoutExtension(GetKdxoPath(kdx));
      SendOLEMsg(oleN, "0");
      RemoveKdxoPath(kdx);
    }
    /// <summary>
    /// 保存kdx，通知ole重新加载预览图
    /// </summary>
    private void OnOleDataChanged()
    {
      // Runs on the UI thread. The palette's JSON and format are captured now, so the queued save
      // reflects the palette at this moment even if it changes before the worker reaches it.
      var filePath = allDrawPalettes[RalteTecPalette.Instance.Pid].FilePath;
      if (Path.GetExtension(filePath) == ".king")//let ole do nothing
        return;
      try
      {
        // For file types other than KDX, a file that is in use aborts the save, shows a message
        // and sets the tab's changed state back to true through SetTabChangedState.
        if (allDrawPalettes[RalteTecPalette.Instance.Pid].FileType != KDFileType.KDX && IsFileInUse(filePath))//如果文件被使用则提示
        {
          ViewLogic.ShowMessage(this, this.FindResource("saveError") as string);
          SetTabChangedState(true);
          return;
        }

        //new thread 保存kdx，屏幕snapshot to kdxo folder and then ，发消息通知ole更新
        string kdjson = KDPaletteUtil.GetAllElementsJsonWhetherNull("");
        string formatValue = KDPaletteUtil.GetFormatValue("");

        OleQueueModel oleQueueModel = new OleQueueModel();
        oleQueueModel.filePath = filePath;
        oleQueueModel.kdJson = kdjson;
        oleQueueModel.formatValue = formatValue;
        oleQueues.Enqueue(oleQueueModel);

        // The worker thread is created on the first queued save and reused afterwards. As a
        // background thread it does not keep the process alive. ma.Set wakes it if it is waiting
        // on an empty queue.
        if (oleThread == null)
        {
          //开始队列处理线程，保存ole数据
          oleThread = new System.Threading.Thread(OLeThread);
          oleThread.IsBackground = true;
          oleThread.Start();
          ma.Set();
        }
        else
          ma.Set();
      }
      catch (Exception e) { Console.WriteLine("OnOleDataChanged.SaveOleData got exception:" + e.Message); }
    }
    /// <summary>
    /// Runs on the OLE worker thread, so user messages go through Dispatcher.Invoke. It converts
    /// the JSON into a kdx file at filePath, then refreshes the linked kdxo's preview and raw data.
    /// Finally it sends "1" to the window named after the active folder.
    /// </summary>
    private void SaveOleData(string filePath, string kdjson, string formatValue)
    {
      try
      {
        //根目录打开记录kdx文件
        var kdxTempPath = PathConfig.KdxTempPath;
        if (!Directory.Exists(kdxTempPath))
        {
          Directory.CreateDirectory(kdxTempPath);
        }

        // The data library is initialized once, on the first save that finds it uninitialized.
        if (!CoreDataLibImpl.KDDataLibUtil.IsInitializeData())
        {
          CoreDataLibImpl.KDDataLibUtil.InitializeData();
        }

        IntPtr resultIntPtr = CoreDataLibImpl.KDDataLibUtil.ConvertKDJson2KDXFile(kdjson, filePath, "", "", "", false, false, false, true, true);
        string strResult = PublicClass.StringConvertTool.IntPtrToStringUniString(resultIntPtr);
        CoreDataLibImpl.KDDataJsonModel ddResult = Newtonsoft.Json.JsonConvert.DeserializeObject<CoreDataLibImpl.KDDataJsonModel>(strResult);

        // A null deserialized result makes ddResult?.Code null, which also counts as nonzero, so
        // the save stops with a message before any OLE update.
        if (ddResult?.Code != 0)
        {
          Dispatcher.Invoke(new Action(() =>
          {
            //信息提示
            ViewLogic.ShowMessage(this, this.FindResource("saveFailed") as string);
          }));
          return;
        }

        var oleoPath = GetKdxoPath(filePath);//kdx路径对应的ole目录
        // The OLE update runs only when IsFileCanRead accepts the linked kdxo path.
        if (OLE.OLEFileTool.IsFileCanRead(oleoPath))
        {
          OLE.KdxObjStream kos = new OLE.KdxObjStream(oleoPath);
          var activeFolderPath = kos.GetActiveFolderPath();
          //更新预览图
          var previewImage = RalteTec.WpfForm.Export.PaleeteImageGeneric.GetOLEImage(activeFolderPath, kdjson, formatValue, OLE.KDXODefine.PREVIEW_TYPE_CURRENT);
          // The preview is written first, then the kdx file itself as raw data. Flush comes before
          // Close so both writes are persisted.
          kos.WritePreview(OLE.KDXODefine.PREVIEW_TYPE_CURRENT, previewImage);
          kos.WriteRawData(OLE.KDXODefine.KDXO_DATA_TYPE.KDX, filePath);
          kos.Flush();
          kos.Close();

          // The notified window title comes from the active folder's name, not from the kdxo path
          // as in OnOleDataClose.
          var olerFolder = System.IO.Path.GetFileNameWithoutExtension(activeFolderPath);
          SendOLEMsg(olerFolder, "1");
        }
      }
      catch (Exception)
      {
        Dispatcher.Invoke(new Action(() =>
        {
          //信息提示
          ViewLogic.ShowMessage(this, this.FindResource("saveFailed") as string);
        }));
      }
    }
    /// <summary>
    /// 负责ole保存工作的线程，循环处理队列中请求保存的数据
    /// </summary>
    private void OLeThread()
    {
      try
      {
        // Each pass handles one queued item, and the thread blocks on ma only when the queue is
        // empty. SaveOleData catches its own exceptions, so a failed save does not end the loop,
        // and a ThreadAbortException ends it quietly.
        while (true)
        {
          if (oleQueues.Count > 0)//kdx内容变更，kdx快照写到ole对象文件夹
          {
            OleQueueModel oleQueueModel = oleQueues.Dequeue();
            SaveOleData(oleQueueModel.filePath, oleQueueModel.kdJson, oleQueueModel.formatValue);
          }
          else
          {
            ma.WaitOne();
          }
        }
      }
      catch (ThreadAbortException)
      {

      }
    }
    #endregion

    #region 弹窗处理
    /// <summary>
    /// 显示识别中动画效果
    /// </summary>
    private void ShowAnimotionWindow()
    {
      // The animation window first copies this window's position and size.
      recognizingProgressWindow = new AnimotionWindow
      {
        Top = this.Top,
        Left = this.Left,
        Width = this.ActualWidth,
        Height = this.ActualHeight,
        Owner = this
      };
      // When the window is maximized, Top and Left hold the restore position, so the working area
      // of the screen containing this window is used instead.
      if (this.WindowState == WindowState.Maximized)
      {
        var scr = PublicClass.HelpTool.GetScreenFrom(this);
        recognizingProgressWindow.Top = scr.WorkingArea.Top;
        recognizingProgressWindow.Left = scr.WorkingArea.Left;
        recognizingProgressWindow.Width = scr.WorkingArea.Width;
        recognizingProgressWindow.Height = scr.WorkingArea.Height;
        recognizingProgressWindow.Owner = this;
      }

      // ShowDialog blocks the caller until the animation window is closed.
      recognizingProgressWindow.ShowDialog();
    }

    /// <summary>
    /// 显示或隐藏登录界面
    /// </summary>
    public bool? ShowLoginWindow()
    {
      // When online, only one login window is created at a time: if the existing one is the active
      // window, the method returns true without creating another. btnLogin is disabled, and
      // Login_Closed is attached to the new window's Closed event.
      if (PublicClass.HelpTool.IsConnected)
      {
        if (loginWindow != null && loginWindow.IsActive)
        {
          return true;
        }
        loginWindow = new Windows.Account.UserAccountWindow();
        this.btnLogin.IsEnabled = false;


        var loginPage = new Windows.Account.LoginMainPage();//在线登录

        loginWindow.Navigate(loginPage);

        // Each working-area value is divided by the DPI scale from GetDpiScale before being used
        // as a WPF size or position; for example, a width of 2560 at a scale of 1.25 becomes 2048.
        var scr = PublicClass.HelpTool.GetScreenFrom(this);
        var (dpiX, dpiY) = PublicClass.HelpTool.GetDpiScale(this);
        loginWindow.Top = scr.WorkingArea.Top / dpiY;
        loginWindow.Left = scr.WorkingArea.Left / dpiX;
        loginWindow.Width = scr.WorkingArea.Width / dpiX;
        loginWindow.Height = scr.WorkingArea.Height / dpiY;
        loginWindow.Owner = this;

        loginWindow.Closed += Login_Closed;
        // Show is modeless and the method returns true immediately, so the return value does not
        // reflect the login outcome.
        loginWindow.Show();
        return true;
      }
      else
      {
        // When offline, an error dialog with Cancel and Close hidden shows the network-error
        // resources, and this method still returns true.
        DialogWindows.ConfirmWindow confirmWindow = new DialogWindows.ConfirmWindow(false);
        confirmWindow.Owner = this;
        confirmWindow.lblTitle.Content = this.FindResource("net_error_title") as string;
        confirmWindow.tbConfirmContent.Text = this.FindResource("net_error_msg") as string;
        confirmWindow.SetCancelVisbility(Visibility.Collapsed);
        confirmWindow.SetCloseVisbility(Visibility.Collapsed);
        confirmWindow.ShowDialog();
        return true;
      }
    }


    /// <summary>
    /// Unlike ShowLoginWindow, the initial bounds copied from this window are later replaced by the
    /// screen's working area. ShowDialog is used, so the dialog's result is returned, and the
    /// offline branch returns false.
    /// </summary>
    private bool? ShowRegisterWindow()
    {
      if (PublicClass.HelpTool.IsConnected)
      {
        if (loginWindow != null && loginWindow.IsActive)
        {
          return true;
        }
        this.btnLogin.IsEnabled = false;
        loginWindow = new Windows.Account.UserAccountWindow()
        {
          Top = this.Top,
          Left = this.Left,
          Width = this.ActualWidth,
          Height = this.ActualHeight,
          Owner = this
        };
        Windows.Account.RegisterMainPager loginPage;

        // AreType equal to 1 passes true as the second constructor argument; any other value
        // passes false.
        if (UserAccountMemoryHelper.AreType != 1)
        {
          loginPage = new Windows.Account.RegisterMainPager(true, false);
        }
        else
        {
          loginPage = new Windows.Account.RegisterMainPager(true, true);
        }

        loginWindow.Navigate(loginPage);

        var scr = PublicClass.HelpTool.GetScreenFrom(this);
        var (dpiX, dpiY) = PublicClass.HelpTool.GetDpiScale(this);
        loginWindow.Top = scr.WorkingArea.Top / dpiY;
        loginWindow.Left = scr.WorkingArea.Left / dpiX;
        loginWindow.Width = scr.WorkingArea.Width / dpiX;
        loginWindow.Height = scr.WorkingArea.Height / dpiY;
        loginWindow.Owner = this;

        loginWindow.Closed += Login_Closed;
        return loginWindow.ShowDialog();
      }
      else
      {
        DialogWindows.ConfirmWindow confirmWindow = new DialogWindows.ConfirmWindow(false);
        confirmWindow.Owner = this;
        confirmWindow.lblTitle.Content = this.FindResource("net_error_title") as string;
        confirmWindow.tbConfirmContent.Text = this.FindResource("net_error_msg") as string;
        confirmWindow.SetCancelVisbility(Visibility.Collapsed);
        confirmWindow.SetCloseVisbility(Visibility.Collapsed);
        confirmWindow.ShowDialog();
        return false;
      }
    }

    #endregion
  }
}
