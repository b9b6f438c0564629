/*
 * Handles the main window's drawing toolbar, its popup tool lists, the encyclopedia and periodic
 * table buttons, and the custom template pane. A click in a popup list is resolved to its button
 * by GetButtonFromEventArgs; SelectElementInSubList then checks that entry and copies its style,
 * content and tool type onto the related left toolbar button. ChangePaletteTool then turns the
 * entry's tool type into a cursor, an erase-button state and a style string for SetBaseTool. The
 * template part rebuilds CustomSections, CustomTemplateDatas and one TemplateEditList per section
 * from KDTemplateTable. Later callbacks find the shown group through currentListView and
 * currentSectionModel, and a template row is found at list index row minus one.
 */
using CefSharp;
using RalteTec.Config;
using RalteTec.WpfForm.Config;
using FixedConfigData = RalteTec.WpfForm.Config.FixedConfigData;
using RalteTec.WpfForm.CoreDataLibImpl;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.HelpToolClass;
using RalteTec.WpfForm.KDData;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.WPFCanvasCore;
using TalleFen;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, ILifeSpanHandler
    {
        #region UI过渡页面用函数定义

        /// <summary>
        /// Opens an encyclopedia tab. With no palette instance nothing happens. With nothing
        /// selected the tab opens with an empty query. Otherwise the selection is sent as a
        /// URL-encoded SMILES string.
        /// </summary>
        private void BtnCompoundEncyclopedia_Click(object sender, RoutedEventArgs e)
        {
            if (RalteTecPalette.Instance != null)
            {
                // Without the encyclopedia permission the handler returns here, before any
                // conversion is done.
                if (!PermissionManager.CheckBaikePermission(this)) return;
                // An empty selection opens the tab with an empty query and "1" as the second
                // argument, the same value the later path passes.
                if (!KDPaletteUtil.IsSelectedElements(""))
                {
                    CreatePediaTab("", "1");
                    return;
                }

                // The native conversion returns a pointer. The pointer is read as a string, and
                // that string is parsed as JSON to get its Smiles field.
                IntPtr selected = KDDataLibUtil.ConvertKDJson2Smiles(KDPaletteUtil.GetSelectedElementsJson(""));
                string result = StringConvertTool.IntPtrToStringUniString(selected);
                string smiles = JsonConvert.DeserializeObject<KDDataJsonModel>(result).Smiles;

                if (!string.IsNullOrEmpty(smiles))
                {
                    // The length limit is checked on the raw SMILES, before encoding. A
                    // 1001-character string is rejected with a message and no tab opens, even
                    // though encoding would only make it longer.
                    if (smiles.Length > 1000)
                    {
                        MessageDisplay.Show(this, (string)FindResource("smilesTooLong"));
                        return;
                    }
                    else
                    {
                        smiles = UrlEncode(smiles, Encoding.UTF8, true);
                    }
                }

                    // Reached with either an encoded SMILES or an empty or null one. The empty
                    // case opens the same query-less tab as an empty selection.
                    CreatePediaTab(smiles, "1");
            }
        }

        private void BtnPeriodicTable_Click(object sender, RoutedEventArgs e)
        {
            // The window and its state are handled by OpenPeriodicTableWindow.
            OpenPeriodicTableWindow();
        }
        private void Atom_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The menu status is refreshed on every visibility change. When the atom window is
            // hidden, the main window is activated again so it gets focus back.
            SetPeriodicTableMenuStatus();
            if (atomWindow.Visibility != Visibility.Visible)
            {
                Activate();
            }
        }

        #endregion

        #region 工具栏操作事件

        private void LeftChemStructure_Click(object sender, RoutedEventArgs e)
        {
            // The original source is cast directly, so this handler expects the click to come from
            // the GElementButton itself and not from its content.
            GElementButton button = (GElementButton)e.OriginalSource;
            // With no palettes open the click is ignored. Otherwise the current palette's
            // ElementCanBeSelectedWhenCheckRectTool flag is passed to ChoseElement as "1" or "0".
            if (allDrawPalettes.Count > 0)
            {
                var selectChecked = allDrawPalettes[RalteTecPalette.Instance.Pid].ElementCanBeSelectedWhenCheckRectTool;
                ChoseElement(button, selectChecked ? "1" : "0");
            }
        }

        private void btnImageTool_Click(object sender, RoutedEventArgs e)
        {
            // The dialog allows several files, but only FileName, the first chosen path, reaches
            // ChoseElement below.
            var openFileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Multiselect = true,
                Title = (string)FindResource("openFileDialogTitle"),
                Filter = "Image|*.bmp;*.jpg;*.png"
            };
            // A cancelled dialog leaves the tool choice unchanged.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var b = (GElementButton)e.OriginalSource;

                ChoseElement(b, openFileDialog.FileName);
            }
        }
        /// <summary>
        /// Turns a clicked tool button into a palette tool. The cursor is first reset to an arrow,
        /// and each tool type may then change the cursor, clear the erase button or replace
        /// toolStyle. The result goes to SetBaseTool with the button's GBaseToolType. Tool types
        /// not listed below pass the caller's toolStyle through and keep the erase button's state.
        /// </summary>
        private void ChangePaletteTool(object clickButton = null, string toolStyle = null)
        {
            if (RalteTecPalette.Instance != null && clickButton != null)
            {
                if (clickButton is GElementButton)
                {

                    GElementButton b = clickButton as GElementButton;
                    // A button with no tool type only unchecks itself, so it never stays shown as
                    // the active tool.
                    if (b.ChemcalToolType == ChemToolType.None)
                    {
                        b.IsChecked = false;
                        return;
                    }
                    string chemCalType = b.GBaseToolType;
                    // The cursor is reset before the type checks, so only the drag tool ends up
                    // with the hand cursor.
                    allDrawPalettes[RalteTecPalette.Instance.Pid].Cursor = Cursors.Arrow;
                    if (b.ChemcalToolType == ChemToolType.DragTool)
                    {
                        //P绘图工具变为 移动
                        allDrawPalettes[RalteTecPalette.Instance.Pid].Cursor = FixedConfigData.KDCursors.HandCursor;
                        btnErase.IsChecked = false;

                    }
                    else if (b.ChemcalToolType == ChemToolType.BondTool)
                    {
                        //P绘图工具变单键
                        btnErase.IsChecked = false;
                    }
                    else if (b.ChemcalToolType == ChemToolType.SelectorTool)
                    {
                        //P绘图工具变为 选择
                        btnErase.IsChecked = false;
                    }
                    else if (b.ChemcalToolType == ChemToolType.LassoSelectTool)
                    {
                        //P绘图工具变为 选择
                        btnErase.IsChecked = false;
                    }
                    else if (b.ChemcalToolType == ChemToolType.ArrowTool)
                    {
                        btnErase.IsChecked = false;
                        // The arrow style is sent as the enum's integer text.
                        // CheckDoubleContainerListElement then makes sure one arrow in the popup
                        // grid is checked, falling back to btnSoliArrowSmall.
                        toolStyle = ((int)b.ArrowStyle).ToString();
                        CheckDoubleContainerListElement(arrowToolList, btnSoliArrowSmall);

                    }
                    else if (b.ChemcalToolType == ChemToolType.GNodePropertyTool)
                    {
                        btnErase.IsChecked = false;
                        // The charge list is a single row, so the single-row check is used, with
                        // btnChargeAdd as the fallback.
                        CheckSingleContainerListElement(chargeList, btnChargeAdd);
                    }
                    else if (b.ChemcalToolType == ChemToolType.FlowTool)
                    {
                        btnErase.IsChecked = false;
                        // Flow and orbital styles are sent through ToString, not as integer text
                        // like the arrow and bracket styles.
                        toolStyle = b.FlowStyle.ToString();
                        CheckDoubleContainerListElement(flowToolList, btnFlowRect);
                    }
                    else if (b.ChemcalToolType == ChemToolType.GCSGroupTool)
                    {
                        btnErase.IsChecked = false;
                        // The bracket style is sent as integer text, and btnBracketRect is checked
                        // when no bracket entry is.
                        toolStyle = ((int)b.GCSGroupStyle).ToString();
                        CheckSingleContainerListElement(braceList, btnBracketRect);
                    }
                    else if (b.ChemcalToolType == ChemToolType.SupTool)
                    {
                        // This is the only listed type that leaves the erase button as it is. The
                        // style is the Name of the KDSUPGroupModel held in Tag, or null when Tag
                        // is not one.
                        toolStyle = (b.Tag as KDSUPGroupModel)?.Name;
                    }
                    else if (b.ChemcalToolType == ChemToolType.OrbitalTool)
                    {
                        btnErase.IsChecked = false;
                        toolStyle = b.OrbitalStyle.ToString();
                        CheckDoubleContainerListElement(orbitalToolList, btnOrbitalCircle);

                    }
                    // Every GElementButton path that gets past the None check ends here with an
                    // empty third argument.
                    SetBaseTool(chemCalType, toolStyle, "");
                    return;
                }
                else if (clickButton is KDTempToolMenuSub)
                {
                    KDTempToolMenuSub bm = clickButton as KDTempToolMenuSub;
                    // Template menu entries carry their tool type as a string. An empty string is
                    // treated like ChemToolType.None: the entry is unchecked and nothing is
                    // applied.
                    if (bm.ChemcalToolType.Length <= 0)
                    {
                        bm.IsChecked = false;
                        return;
                    }

                    string chemCalType = bm.ChemcalToolType;
                    allDrawPalettes[RalteTecPalette.Instance.Pid].Cursor = Cursors.Arrow;

                    // The caller's toolStyle is passed unchanged, since menu entries have no style
                    // properties.
                    SetBaseTool(chemCalType, toolStyle, "");
                }
            }
        }

        /// <summary>
        /// toolList 中单行元素
        /// </summary>
        /// <param name="elementContainer"></param>
        /// <param name="defaultElement"></param>
        private void CheckSingleContainerListElement(Panel elementContainer, GElementButton defaultElement)
        {

            // Every child is cast to GElementButton, so the panel must hold only buttons. An empty
            // panel or one with nothing checked ends with the default checked, so one entry always
            // looks selected.
            bool checkedFlag = false;
            foreach (GElementButton child in elementContainer.Children)
            {
                if (child.IsChecked)
                {
                    checkedFlag = child.IsChecked;
                    break;
                }
            }
            if (!checkedFlag)
            {
                defaultElement.IsChecked = true;
            }

        }
        /// <summary>
        /// Same rule for two-level lists: the panel holds StackPanels, and each StackPanel holds
        /// buttons. The outer loop stops at the first checked button found in any row, and the
        /// default is checked only when no row has one.
        /// </summary>
        private void CheckDoubleContainerListElement(Panel elementParentContainer, GElementButton defaultElement)
        {

            bool checkedFlag = false;
            foreach (StackPanel parentChild in elementParentContainer.Children)
            {
                foreach (GElementButton child in parentChild.Children)
                {
                    if (child.IsChecked)
                    {
                        checkedFlag = child.IsChecked;
                        break;
                    }
                }
                if (checkedFlag)
                {
                    break;
                }
            }
            if (!checkedFlag)
            {
                defaultElement.IsChecked = true;
            }

        }


        /// <summary>
        /// 单选设置并修改chekedButton引用
        /// </summary>
        /// <param name="clickButton"></param>
        private void SetCurrentSelectedButton(object clickButton)
        {
            if (clickButton is GElementButton)
            {
                GElementButton calElement = clickButton as GElementButton;
                if (calElement.IsChecked)
                {
                    // The previous button is unchecked first. If it is the same button that was
                    // clicked, the later assignment checks it again, so the re-check is needed to
                    // keep it checked.
                    if (currentSelectedButton != null)
                    {
                        if (currentSelectedButton is GElementButton)
                        {
                            (currentSelectedButton as GElementButton).IsChecked = false;
                        }
                        else if (currentSelectedButton is KDTempToolMenuSub)
                        {
                            (currentSelectedButton as KDTempToolMenuSub).IsChecked = false;
                        }
                    }
                    currentSelectedButton = clickButton;
                    calElement.IsChecked = true;
                }
            }
            else if (clickButton is KDTempToolMenuSub)
            {
                KDTempToolMenuSub bm = clickButton as KDTempToolMenuSub;
                if (bm.IsChecked)
                {
                    if (currentSelectedButton != null)
                    {
                        if (currentSelectedButton is GElementButton)
                        {
                            (currentSelectedButton as GElementButton).IsChecked = false;
                        }
                        else if (currentSelectedButton is KDTempToolMenuSub)
                        {
                            (currentSelectedButton as KDTempToolMenuSub).IsChecked = false;
                        }
                    }
                    currentSelectedButton = clickButton;
                    bm.IsChecked = true;
                }

            }
        }

        /// <summary>
        /// The palette tool is applied only for entries linked to a left toolbar button. Other
        /// entries are checked in the list but change no tool.
        /// </summary>
        private void SetSubHaveElementContent(GElementButton elementButton, Panel panelElementContainer, bool singalRow = true)
        {

            SelectElementInSubList(elementButton, panelElementContainer, singalRow);
            if (elementButton.RelateParent != null)
            {
                ChangePaletteTool(elementButton);
            }
        }

        /// <summary>
        /// Every checkable button is unchecked first. For a linked entry, the atom window's choice
        /// is cleared and all siblings are unchecked. With singalRow true, the panel's children are
        /// buttons. With false, they are panels of buttons.
        /// </summary>
        private void SelectElementInSubList(GElementButton elementButton, Panel panelElementContainer, bool singalRow = true)
        {
            UnCheckAllCanCheckedButton();
            if (elementButton.RelateParent != null)
            {
                Windows.AtomWindow.GetInstance().ClearChooseAtom();
                if (singalRow)
                {
                    foreach (GElementButton elementContainer in panelElementContainer.Children)
                    {
                        elementContainer.IsChecked = false;
                    }
                }
                else
                {
                    foreach (Panel parentElementContainer in panelElementContainer.Children)
                    {
                        foreach (GElementButton elementContainer in parentElementContainer.Children)
                        {
                            elementContainer.IsChecked = false;
                        }
                    }
                }
                elementButton.IsChecked = true;
                var parentElement = elementButton.RelateParent;
                #region 同步两端按钮的状态
                // The four styles are copied so the left button holds the style last chosen from
                // its popup.
                parentElement.GCSGroupStyle = elementButton.GCSGroupStyle;
                parentElement.ArrowStyle = elementButton.ArrowStyle;
                parentElement.FlowStyle = elementButton.FlowStyle;
                parentElement.OrbitalStyle = elementButton.OrbitalStyle;

                parentElement.IsChecked = true;
                // The left button becomes the current selection, so the next click on another tool
                // unchecks it.
                SetCurrentSelectedButton(parentElement);
                #endregion

                #region 根据子按钮状态设置左侧按钮

                parentElement.GBaseToolType = elementButton.GBaseToolType;
                // String content can be shared, but other content is a WPF element. An element can
                // have only one logical parent, so it is cloned before it is placed in the left
                // button.
                if (elementButton.Content is string)
                {
                    parentElement.Content = elementButton.Content;
                }
                else
                {
                    parentElement.Content = XamlHelpUtil.CloneXamlContent(elementButton.Content);
                }

                // The tooltip is copied for every type except arrow, bracket, flow and orbital
                // tools. The double-bond tool gets its shortcut text added. A null tooltip gives
                // just that suffix or an empty string.
                if (elementButton.ChemcalToolType != ChemToolType.ArrowTool && elementButton.ChemcalToolType != ChemToolType.GCSGroupTool && elementButton.ChemcalToolType != ChemToolType.FlowTool
                        && elementButton.ChemcalToolType != ChemToolType.OrbitalTool)
                {
                    parentElement.ToolTip = elementButton.ToolTip?.ToString() +
                                   (elementButton.GBaseToolType == "GDoubleBondTool" ? (string)FindResource("doubleBondShortCutKey") : "");
                }
                #endregion
            }
        }

        /// <summary>
        /// Walks from the clicked visual up a fixed set of content shapes to the GElementButton
        /// that holds it. For example, clicking the Image inside a StackPanel inside a button
        /// returns the button two levels up. If no shape matches, e.Source is tried, and then null
        /// is returned, which callers ignore.
        /// </summary>
        private GElementButton GetButtonFromEventArgs(RoutedEventArgs e)
        {
            GElementButton result = null;
            if (e.OriginalSource is GElementButton button)
            {
                result = button;
            }
            else if (e.OriginalSource is TextBlock block && block.Parent is GElementButton)
            {
                result = block.Parent as GElementButton;
            }
            else if (e.OriginalSource is Image image && image.Parent is StackPanel panel1 && panel1.Parent is GElementButton)
            {
                result = panel1.Parent as GElementButton;
            }
            else if (e.OriginalSource is TextBlock block1 && block1.Parent is StackPanel panel2 && panel2.Parent is GElementButton)
            {
                result = panel2.Parent as GElementButton;
            }
            else if (e.OriginalSource is Ellipse ellipse && ellipse.Parent is GElementButton)
            {
                result = ellipse.Parent as GElementButton;
            }
            else if (e.OriginalSource is Border border && border.Parent is GElementButton)
            {
                result = border.Parent as GElementButton;
            }
            else if (e.OriginalSource is Path path && path.Parent is Canvas canvas2 && canvas2.Parent is GElementButton)
            {
                result = canvas2.Parent as GElementButton;
            }
            else if (e.OriginalSource is Path path1 && path1.Parent is GElementButton)
            {
                result = path1.Parent as GElementButton;
            }
            else if (e.Source is GElementButton)
            {
                result = e.Source as GElementButton;
            }
            return result;
        }


        /// <summary>
        /// Each list below has a Click and an Up handler that do the same work. Both select the
        /// resolved entry and close the popup, so a press-drag-release onto an entry selects it
        /// like a click. Selector, bond, charge and bracket lists are single rows.
        /// </summary>
        private void SelectorToolList_Click(object sender, RoutedEventArgs e)
        {
            GElementButton clickedButton = GetButtonFromEventArgs(e);
            if (clickedButton != null)
            {
                SetSubHaveElementContent(clickedButton, selectorToolList);
                popSelectorTool.IsOpen = false;
            }

        }
        /// <summary>
        /// 选择器选择完成之后,设置主工具栏选择器按钮的状态,并且修改标志符
        /// </summary>
        private void SelectorToolList_LeftUp(object sender, RoutedEventArgs e)
        {
            // Same steps as the Click handler, for a mouse release on the selector list.
            GElementButton clickedButton = GetButtonFromEventArgs(e);
            if (clickedButton != null)
            {
                SetSubHaveElementContent(clickedButton, selectorToolList);
                popSelectorTool.IsOpen = false;
            }
        }
        private void BondToolList_Click(object sender, RoutedEventArgs e)
        {
            GElementButton clickedButton = GetButtonFromEventArgs(e);
            if (clickedButton != null)
            {
                // The bond list is a single row of buttons, so the default single-row layout is
                // used.
                SetSubHaveElementContent(clickedButton, bondToolList);
                popBond.IsOpen = false;
            }
        }

        private void BondToolList_Up(object sender, RoutedEventArgs e)
        {
            GElementButton clickedButton = GetButtonFromEventArgs(e);
            if (clickedButton != null)
            {
                SetSubHaveElementContent(clickedButton, bondToolList);
                popBond.IsOpen = false;
            }
        }

        private void ArrowToolList_Click(object sender, RoutedEventArgs e)
        {
            GElementButton clickedButton = GetButtonFromEventArgs(e);
            if (clickedButton != null)
            {
                // Arrow, flow and orbital lists are grids of StackPanels, so false selects the
                // two-level uncheck loop.
                SetSubHaveElementContent(clickedButton, arrowToolList, false);
                popArrow.IsOpen = false;
            }
        }

        private void ArrowToolList_Up(object sender, RoutedEventArgs e)
        {
            GElementButton clickedButton = GetButtonFromEventArgs(e);
            if (clickedButton != null)
            {
                SetSubHaveElementContent(clickedButton, arrowToolList, false);
                popArrow.IsOpen = false;
            }
        }
        private void ChargeList_Click(object sender, RoutedEventArgs e)
        {
            GElementButton clickedButton = GetButtonFromEventArgs(e);
            if (clickedButton != null)
            {
                // The charge list is a single row, and the popup closes once an entry is applied.
                SetSubHaveElementContent(clickedButton, chargeList);
                popCharge.IsOpen = false;
            }
        }

        private void ChargeList_Up(object sender, RoutedEventArgs e)
        {
            GElementButton clickedButton = GetButtonFromEventArgs(e);
            if (clickedButton != null)
            {
                SetSubHaveElementContent(clickedButton, chargeList);
                popCharge.IsOpen = false;
            }
        }
        private void BraceList_Click(object sender, RoutedEventArgs e)
        {
            GElementButton clickedButton = GetButtonFromEventArgs(e);
            if (clickedButton != null)
            {
                // Bracket entries use the single-row layout as well.
                SetSubHaveElementContent(clickedButton, braceList);
                popBrace.IsOpen = false;
            }
        }

        private void BraceList_Up(object sender, RoutedEventArgs e)
        {
            GElementButton clickedButton = GetButtonFromEventArgs(e);
            if (clickedButton != null)
            {
                SetSubHaveElementContent(clickedButton, braceList);
                popBrace.IsOpen = false;
            }
        }
        private void FlowToolList_Click(object sender, RoutedEventArgs e)
        {
            GElementButton clickedButton = GetButtonFromEventArgs(e);
            if (clickedButton != null)
            {
                // Flow tools use the two-level layout, like the arrow list.
                SetSubHaveElementContent(clickedButton, flowToolList, false);
                popFlowTool.IsOpen = false;
            }
        }

        private void FlowToolList_Up(object sender, RoutedEventArgs e)
        {
            GElementButton clickedButton = GetButtonFromEventArgs(e);
            if (clickedButton != null)
            {
                SetSubHaveElementContent(clickedButton, flowToolList, false);
                popFlowTool.IsOpen = false;
            }
        }
        private void OrbitalToolList_Click(object sender, RoutedEventArgs e)
        {
            GElementButton clickedButton = GetButtonFromEventArgs(e);
            if (clickedButton != null)
            {
                // Orbital tools use the two-level layout. Closing the popup ends the choice.
                SetSubHaveElementContent(clickedButton, orbitalToolList, false);
                popOrbitalTool.IsOpen = false;
            }
        }

        private void OrbitalToolList_Up(object sender, RoutedEventArgs e)
        {
            GElementButton clickedButton = GetButtonFromEventArgs(e);
            if (clickedButton != null)
            {
                SetSubHaveElementContent(clickedButton, orbitalToolList, false);
                popOrbitalTool.IsOpen = false;
            }
        }

        #region Template业务逻辑实现

        /// <summary>
        /// Template表单添加一个小界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddTemplate_Click(object sender, RoutedEventArgs e)
        {

            //手动加载模板
            if (CustomSections.Count >= 10)
            {
                // At most 10 groups are allowed, the same limit HandleTempBottomBtn uses to
                // disable the add button.
                return;
            }

            KDTemplateTable table = new KDTemplateTable();
            KDTempSectionModel sectionModel = new KDTempSectionModel();
            // The value from GetMaxSection becomes both the section number and the rowid of the
            // new group.
            int maxSection = table.GetMaxSection();
            sectionModel.section = maxSection;
            sectionModel.name = NewSectionName();
            sectionModel.rowid = maxSection;

            // The group is stored in the table before it is added to the in-memory list, so
            // NewSectionName counts it on its next call.
            table.AddSectionModel(sectionModel);
            CustomSections.Add(sectionModel);//[界面布局用]

            List<KDTemplateModel> currentSectionItemData = new List<KDTemplateModel>();
            // A new group starts with 25 empty rows, so row 1 at index 0 exists for the drawing
            // below.
            currentSectionItemData = FillTemplateSectionData(currentSectionItemData, maxSection);

            CustomTemplateDatas.Add(maxSection, currentSectionItemData);//首行默认绘制结构

            //当前清空界面上TemplateEditList 显示

            for (int index = 0; index < TempEditList.Children.Count; index++)
            {
                ((TemplateEditList)TempEditList.Children[index]).ChangeVisibility(Visibility.Collapsed);
            }

            // Other lists were collapsed above, so only the new group's list is visible.
            TemplateEditList newTemplateList = new TemplateEditList();

            newTemplateList.ChangeData(currentSectionItemData, false);//改变Template样式字符结构
            newTemplateList.ChangeText(sectionModel.name);//改变TemplateList 的title

            newTemplateList.SetSectionModel(sectionModel);
            newTemplateList.ChangeFocus();//修改title 让TxtName有焦点

            // The same five callbacks as in ShowTemplateEditPanel are wired, so new groups respond
            // like loaded ones.
            newTemplateList.ClickButton += TemplateButton_Click;
            newTemplateList.ShowCallback += ListView_ShowCallback;
            newTemplateList.TextKeyDown += ListView_TextKeyDown;
            newTemplateList.DeleteButton += ListView_DeleteButton;
            newTemplateList.DeleteMenuButton += ListView_DeleteMenuButton;
            TempEditList.Children.Add(newTemplateList);

            // The new group becomes current before drawing. Rename and update callbacks act on
            // currentListView and currentSectionModel.
            currentListView = newTemplateList;
            currentSectionModel = sectionModel;
            KDTemplateModel model = currentSectionItemData[0];
            // Row 1 of the new group is shown in the palette, and it is still an empty model.
            DrawTemplatePalette(sectionModel.name, model);

            HandleTempBottomBtn();//处理底部按钮状态
        }

        /// <summary>
        /// 填充模板数据允许一行未定义，那么就补齐
        /// </summary>
        /// <param name="currentDatas"></param>
        public List<KDTemplateModel> FillTemplateSectionData(List<KDTemplateModel> currentDatas, int section)
        {
            // Always returns exactly 25 models, for rows 1 to 25 in order, so index i holds row i
            // + 1. For each row the first stored model with that row wins, later duplicates and
            // rows outside 1–25 are dropped, and a missing row gets a new model with only section
            // and row set. Example: stored rows {3, 7} give 25 items with the stored ones at
            // indexes 2 and 6.
            List<KDTemplateModel> result = new List<KDTemplateModel>();
            for (int i = 0; i < 25; i++)
            {
                KDTemplateModel currentModel = null;
                for (int j = 0; j < currentDatas.Count; j++)
                {
                    KDTemplateModel model = currentDatas[j];

                    if (model.row == i + 1)
                    {
                        currentModel = model;
                        break;
                    }
                }

                if (currentModel != null)
                {
                    result.Add(currentModel);
                }
                else
                {
                    KDTemplateModel model = new KDTemplateModel();
                    model.section = section;
                    model.row = i + 1;
                    result.Add(model);
                }
            }

            return result;
        }

        /// <summary>
        /// 显示模板右侧编辑界面
        /// </summary>
        /// <param name="newFile"></param>
        private void ShowTemplateEditPanel(bool newFile = true)
        {
            // The tab is opened while the pane is still hidden: selecting it with the pane shown
            // would call this method again from the tab selection handler.
            if (newFile)
            {
                OpenTemplateTab();
            }
            // The SUP pane is hidden and the grid is split 60:40 by star sizing, with
            // RightMinWidth as a floor for the template side.
            SupRightEditPane.Visibility = Visibility.Collapsed;
            mainContentGridCol1.Width = new GridLength(60.0, GridUnitType.Star);
            mainContentGridCol2.Width = new GridLength(40.0, GridUnitType.Star);
            mainContentGridCol2.MinWidth = RightMinWidth;

            TemplateScroller.Visibility = Visibility.Visible;
            TemplateRightEditPane.Visibility = Visibility.Visible;

            KDTemplateTable tableHandler = new KDTemplateTable();

            // Both the section list and the row dictionary are rebuilt from the table on every
            // call. The list panel is cleared so no stale TemplateEditList stays behind.
            CustomSections = tableHandler.getCustomSections();
            CustomTemplateDatas = new Dictionary<int, List<KDTemplateModel>>();

            TempEditList.Children.Clear();

            // With no stored groups, one default group is created and stored, so there is always a
            // group to show.
            if (CustomSections.Count <= 0)//没有模板,如果说 如果说现在界面上Template为空
            {
                KDTempSectionModel sectionModel = new KDTempSectionModel();

                int maxSection = tableHandler.GetMaxSection();
                sectionModel.section = maxSection;
                sectionModel.name = NewSectionName();
                sectionModel.rowid = maxSection;

                tableHandler.AddSectionModel(sectionModel);
                CustomSections.Add(sectionModel);
            }

            for (int i = 0; i < CustomSections.Count; i++)//手动加载模板
            {

                KDTempSectionModel sectionModel = CustomSections[i];
                // Stored rows are read and filled to 25 before they enter CustomTemplateDatas, so
                // later index lookups by row minus one are in range.
                List<KDTemplateModel> currentSectionItemData = GetTemplateSectionData(sectionModel.section, false);
                currentSectionItemData = FillTemplateSectionData(currentSectionItemData, sectionModel.section);
                CustomTemplateDatas.Add(sectionModel.section, currentSectionItemData);//首行默认绘制结构

                TemplateEditList listView = new TemplateEditList();
                TempEditList.Children.Add(listView);
                #region 预加载模板列表图像

                foreach (var curSectionItemData in currentSectionItemData)
                {
                    var CurSectionItemDataBase64string = curSectionItemData.base64String;
                    // Rows without a stored image keep a null Logo.
                    if (CurSectionItemDataBase64string != null && CurSectionItemDataBase64string.Length > 0)
                    {
                        //适配 10开头的 base64字符数据 开头异常 硬加一段字符 data:image/png;base64,
                        string prefix = "data:image/png;base64,";
                        if (CurSectionItemDataBase64string != null && CurSectionItemDataBase64string.Length > 0)
                        {
                            // The prefix is used as a regex pattern and may match anywhere in the
                            // string. A string that already contains it is left as is, and any
                            // other string gets the prefix added before it is made into a
                            // thumbnail.
                            if (!Regex.IsMatch(CurSectionItemDataBase64string ?? "", prefix))
                            {
                                CurSectionItemDataBase64string = prefix + CurSectionItemDataBase64string;
                            }
                        }
                        curSectionItemData.Logo = Base64ConvertorTool.Base64StringToThumbnailImage(CurSectionItemDataBase64string);
                    }
                }

                #endregion
                // The indexer assignment replaces any earlier entry for this section instead of
                // throwing on a duplicate key.
                TemplateDatas[sectionModel.section] = currentSectionItemData;
                listView.ChangeData(currentSectionItemData, false); //改变Template样式字符结构
                listView.ChangeText(sectionModel.name);//改变TemplateList 的title
                listView.SetSectionModel(sectionModel);

                listView.ClickButton += TemplateButton_Click;
                listView.ShowCallback += ListView_ShowCallback;
                listView.TextKeyDown += ListView_TextKeyDown;
                listView.DeleteButton += ListView_DeleteButton;
                listView.DeleteMenuButton += ListView_DeleteMenuButton;

                // Only the first group is shown and drawn. Every other list starts collapsed.
                if (i == 0)//显示第一个
                {
                    listView.ChangeVisibility(Visibility.Visible);
                    currentListView = listView;
                    currentSectionModel = sectionModel;

                    KDTemplateModel model;
                    if (currentSectionItemData.Count <= 0)
                    {
                        model = new KDTemplateModel
                        {
                            row = 1,
                            name = sectionModel.name,
                            section = sectionModel.section
                        };
                    }
                    else
                    {
                        model = currentSectionItemData[0];
                    }
                    DrawTemplatePalette(sectionModel.name, model);
                }
                else
                {
                    listView.ChangeVisibility(Visibility.Collapsed);
                }

            }

            HandleTempBottomBtn();//处理底部按钮状态
        }

        /// <summary>
        /// slotIndex is the square's Tag, a 0-based index: square 0 holds row 1. It clears the stored
        /// image and file of that row and its picture, but only when the row exists in the table.
        /// The in-memory model is changed too, because it is the same object. The palette is
        /// emptied only when it shows that row: emptying it auto-saves the shown template as
        /// deleted.
        /// </summary>
        private void ListView_DeleteMenuButton(KDTempSectionModel section, int slotIndex)
        {
            // The index is always in range 0–24 here, because every entry of CustomTemplateDatas
            // was filled to 25 rows.
            KDTemplateModel model = CustomTemplateDatas[section.section][slotIndex];
            KDTemplateTable tableHandler = new KDTemplateTable();
            if (tableHandler.HaveTemplateModelByRow(model.section, model.row))
            {
                model.base64String = "";
                model.kdxFileBytes = "";
                model.Logo = null;
                tableHandler.UpdateTemplateModel(model);
                // This is a reference comparison, true only when the palette shows this exact
                // model object.
                if (model == CurrentTemplateModel)
                {
                    // 清空画板
                    KDPaletteUtil.Clear("");
                }
            }
        }

        /// <summary>
        /// 当前是否显示添加按钮
        /// </summary>
        private void HandleTempBottomBtn()
        {
            // The button stays enabled below 10 groups. At 10 or more it is disabled, matching the
            // limit in AddTemplate_Click.
            if (CustomSections.Count >= 10)
            {
                TempAddBtn.IsEnabled = false;
                return;
            }
            else
            {
                TempAddBtn.IsEnabled = true;
            }
        }

        /// <summary>
        /// 修改标题
        /// </summary>
        /// <param name="section"></param>
        /// <param name="newName"></param>
        private void ListView_TextKeyDown(KDTempSectionModel section, string newName)
        {
            // 考虑空内容的情况
            if (newName.Length <= 0)
            {
                // An empty name is rejected by showing the stored name of the current group again.
                // Nothing is written to the table.
                currentListView.ChangeText(currentSectionModel.name);
                return;
            }
            // The rename applies to currentSectionModel; the section argument is not read. The new
            // name is then stored through UpdateSectionModel.
            currentSectionModel.name = newName;
            KDTemplateTable tableHandler = new KDTemplateTable();
            tableHandler.UpdateSectionModel(currentSectionModel);
        }

        /// <summary>
        /// 当表单框被点击时候的回调
        /// </summary>
        /// <param name="section"></param>
        /// <param name="currentShow"></param>
        private void ListView_ShowCallback(KDTempSectionModel section, bool currentShow)
        {
            // Clicking the shown group's header collapses its list and leaves the selection as it
            // is.
            if (currentShow)
            {
                this.currentListView.ChangeVisibility(Visibility.Collapsed);
            }
            else
            {
                // CustomSections and the children of TempEditList are walked by the same index, so
                // both must hold the groups in the same order and number.
                for (int i = 0; i < CustomSections.Count; i++)
                {
                    KDTempSectionModel sectionModel = CustomSections[i];
                    TemplateEditList listView = (TemplateEditList)TempEditList.Children[i];


                    if (sectionModel.section == section.section)
                    {
                        currentSectionModel = sectionModel;
                        currentListView = listView;
                        List<KDTemplateModel> datas = CustomTemplateDatas[currentSectionModel.section];
                        listView.ChangeVisibility(Visibility.Visible);
                        // The chosen group's list is refreshed from CustomTemplateDatas and its
                        // row 1 is drawn in the palette.
                        listView.ChangeData(datas, true);
                        TemplateButton_Click(sectionModel, 0);
                    }
                    else
                    {
                        // Other groups get their stored name shown again, which drops any unsaved
                        // title text, and are collapsed.
                        listView.ChangeText(sectionModel.name);
                        listView.ChangeVisibility(Visibility.Collapsed);
                    }
                }
            }
        }

        public void UpdateCurrentModel(KDTemplateModel tempModel, bool delete)
        {

            // Rows sit at index row minus one, as FillTemplateSectionData arranges. For example,
            // row 3 is at index 2. A row outside 1–25 would be out of range.
            List<KDTemplateModel> datas = CustomTemplateDatas[tempModel.section];
            if (delete)
            {
                // On delete the slot gets a new empty model with only row and section, so the row
                // remains and can be filled again.
                KDTemplateModel model = new KDTemplateModel { row = tempModel.row, section = tempModel.section };
                datas[tempModel.row - 1] = model;
                currentListView.ChangeCurrentData(model, true);
            }
            else
            {
                string fileBase64 = tempModel.base64String;
                // The thumbnail is rebuilt from base64String without the data URI prefix that
                // ShowTemplateEditPanel adds.
                tempModel.Logo = Base64ConvertorTool.Base64StringToThumbnailImage(fileBase64);
                datas[tempModel.row - 1] = tempModel;
                // Only the list in currentListView is refreshed, so the model is expected to
                // belong to the group that is shown.
                currentListView.ChangeCurrentData(tempModel, false);
            }

        }

        /// <summary>
        /// 删除选中的标签
        /// </summary>
        /// <param name="sectionModel"></param>
        private void ListView_DeleteButton(KDTempSectionModel sectionModel)
        {
            //删除该行
            string title = (string)FindResource("DeleteTemplatesTitle");
            string content = (string)FindResource("btnSure");

            ConfirmWindow win = new ConfirmWindow(title)
            {
                Owner = this
            };
            win.lblTitle.Content = content;

            bool? r = win.ShowDialog();
            // A true result already implies HasValue. Closing the dialog any other way keeps the
            // group.
            if (r == true && r.HasValue)
            {
                KDTemplateTable tableHandler = new KDTemplateTable();
                // The group is deleted from the table first. CustomSections is then reloaded from
                // the table, so it no longer lists the group.
                tableHandler.DeleteSectionModel(sectionModel.section);

                // The list that belongs to the deleted group is removed from the panel.
                for (int index = 0; index < TempEditList.Children.Count; index++)
                {
                    TemplateEditList deletedList = (TemplateEditList)TempEditList.Children[index];
                    if (deletedList.GetSectionModel().section == sectionModel.section)
                    {
                        // The loop stops after the first match, since each group has one list.
                        TempEditList.Children.Remove(deletedList);
                        break;
                    }
                }

                CustomSections = tableHandler.getCustomSections();
                // The group's rows are dropped from both dictionaries, so later lookups by this
                // section throw rather than return stale rows.
                TemplateDatas.Remove(sectionModel.section);
                CustomTemplateDatas.Remove(sectionModel.section);
                HandleTempBottomBtn();//处理底部按钮状态

                // If groups remain, the first one is shown, made current and drawn at row 1.
                // Otherwise the template palette is closed.
                if (TempEditList.Children.Count > 0)
                {
                    TemplateEditList editList = (TemplateEditList)TempEditList.Children[0];
                    editList.ChangeVisibility(Visibility.Visible);
                    currentSectionModel = editList.GetSectionModel();
                    TemplateButton_Click(currentSectionModel, 0);
                    currentListView = editList;
                }
                else
                {
                    CloseTemplatePalette();
                }
            }
        }

        /// <summary>
        /// 标签被选中的回调函数[必须确保第一行是可用的]
        /// </summary>
        private void TemplateButton_Click(KDTempSectionModel sectionModel, int tag)
        {
            // tag is the square's Tag, a 0-based index: square 0 holds row 1. Row 1 must exist,
            // which FillTemplateSectionData guarantees.
            KDTemplateModel model = CustomTemplateDatas[sectionModel.section][tag];
            // Row lookup uses the same 0-based index as the list squares.
            DrawTemplatePalette(sectionModel.name, model);
        }

        /// <summary>
        /// 绘制模板画板
        /// </summary>
        /// <param name="model"></param>
        public void DrawTemplatePalette(string name, KDTemplateModel model)
        {
            // The model is recorded first, so the palette content below belongs to the model
            // stored through SetTemplateModel.
            SetTemplateModel(model);
            // The name argument is not used. The palette title always comes from the
            // CustomTempLatesTitle resource.
            string title = (string)FindResource("CustomTempLatesTitle");
            SetTemplatePaletteContent(title, model.kdxFileBytes);
        }

        #endregion

        /// <summary>
        /// 生成新的模板分组名称
        /// </summary>

        public string NewSectionName()
        {
            //在原有基础上累加
            string result = (string)FindResource("CustomTempLate");
            // The language setting is a numeric code. For English a space is added after the base
            // name, so names read like "Base 2" and not "Base2".
            string currentLanguage = LanguageConfigHelper.GetUILanguage();
            if (!string.IsNullOrEmpty(currentLanguage))
            {
                if ((LanguageCode)(int.Parse(currentLanguage)) == LanguageCode.English)
                {
                    result += " ";
                }
            }
            KDTemplateTable tableHandler = new KDTemplateTable();
            // Names are read from the table, so a group just stored by AddTemplate_Click is
            // counted.
            List<KDTempSectionModel> currentCustomSections = tableHandler.getCustomSections();
            int maxNo = 1;
            foreach (var curSectionModel in currentCustomSections)
            {
                string curName = curSectionModel.name;
                // A name counts when it contains the base and is longer than it. The suffix is cut
                // by length from the start of the name, so it parses only when the name begins
                // with the base.
                if (curName.Contains(result) && curName.Length > result.Length)
                {
                    curName = curName.Substring(result.Length, curName.Length - result.Length);
                    int num = 1;
                    try
                    {

                        // A suffix that is not an integer leaves num at 1. Such a name still
                        // pushes the result to at least 2.
                        num = int.Parse(curName);
                    }
                    catch (Exception)
                    {

                    }
                    // The result is one more than the highest parsed suffix. For example, "Base 1"
                    // and "Base 3" give "Base 4", and with no matching names the result is "Base
                    // 1".
                    if (num >= maxNo)
                    {
                        maxNo = num + 1;
                    }
                }
            }

            result += maxNo.ToString();

            return result;
        }


        #endregion
    }
}
