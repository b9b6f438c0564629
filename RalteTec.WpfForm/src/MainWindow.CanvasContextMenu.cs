/*
 * Builds the right-click menu for the drawing palette entirely in code and returns it to the
 * caller. The method works in three phases. First it gives every menu item and separator field of
 * the partial window a fresh instance. Then it adds the top-level entries to the menu in display
 * order. Last it fills in templates, styles, headers from resources, icons, shortcut labels,
 * nested submenu entries and click handlers. Creation must come first, because the later phases
 * reach the controls only through those fields. Every call replaces all the fields, so code
 * holding items from an earlier call keeps controls that belong to the old menu.
 */
using CefSharp;
using RalteTec.WpfForm.PublicClass;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MenuItem = System.Windows.Controls.MenuItem;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, ILifeSpanHandler
    {
        #region Initialize RalteTec management palette right-click menu items public

        /// <summary>
        /// Returns the same ContextMenu it stores in ContextMenuStripPalleteRight, so callers can
        /// use either the return value or the field afterwards. Each FindResource call throws if
        /// its key is not found in the resource lookup chain, and each cast throws if the resource
        /// found has a different type. A single missing template, style or header string therefore
        /// stops the build partway, leaving some fields new and only partly configured.
        /// </summary>
        public ContextMenu InitRalteTecPaletteRightMenu()
        {
            #region Instantiate items

            // Each assignment creates a new control and overwrites the field, so the Click
            // subscriptions made further down attach only to these new instances. A second call
            // therefore does not stack handlers on one item; the items of the earlier menu simply
            // keep their own handlers.
            ContextMenuStripPalleteRight = new ContextMenu();
            CanvasContextMenuItemTextEdit = new MenuItem();
            CanvasContextMenuItemCopy = new MenuItem();
            CanvasContextMenuItemPaste = new MenuItem();
            CanvasContextMenuItemCut = new MenuItem();
            CanvasContextMenuItemSelect = new MenuItem();
            CanvasContextMenuItemStructuralSearch = new MenuItem();
            CanvasContextMenuItemCopyAs = new MenuItem();
            CanvasContextMenuItemPasteSpecial = new MenuItem();
            CanvasContextMenuItemStructureToIUPACName = new MenuItem();
            CanvasContextMenuItemShowRS = new MenuItem();
            CanvasContextMenuItemCloseRS = new MenuItem();
            CanvasContextMenuItemFormat = new MenuItem();
            CanvasContextMenuItemAutoDistribution = new MenuItem();
            CanvasContextMenuItemMirrorFlip = new MenuItem();
            CanvasContextMenuItemAlignment = new MenuItem();
            CanvasContextMenuItemMerge = new MenuItem();
            CanvasContextMenuItemDrawingSettings = new MenuItem();
            CanvasContextMenuItemMolecule = new MenuItem();
            ToolStripMenuItemSelectAll = new MenuItem();
            ToolStripMenuItemSearchFile = new MenuItem();
            ToolStripMenuItemSearchCloudsFile = new MenuItem();

            // From here down the fields are mostly entries nested inside submenus, such as copy
            // and paste formats, mirroring, alignment, layer order and drawing styles, followed by
            // the separators. Nested entries are attached to their parents' Items collections in
            // the property section, not in the top-level block below.
            ToolStripMenuItemCopySmiles = new MenuItem();
            ToolStripMenuItemCopyMOLV2000 = new MenuItem();
            ToolStripMenuItemCopyMOLV3000 = new MenuItem();
            ToolStripMenuItemCopyIUPACName = new MenuItem();
            ToolStripMenuItemCopyChemdraw = new MenuItem();
            ToolStripMenuItemPasteSmiles = new MenuItem();
            ToolStripMenuItemPasteMOLV2000 = new MenuItem();
            ToolStripMenuItemPasteMOLV3000 = new MenuItem();
            ToolStripMenuItemPasteIUPACName = new MenuItem();
            ToolStripMenuItemHorizontalMirror = new MenuItem();
            ToolStripMenuItemVerticalMirror = new MenuItem();
            ToolStripMenuItemAlignTop = new MenuItem();
            ToolStripMenuItemAlignBottom = new MenuItem();
            ToolStripMenuItemAlignLeftRightCenter = new MenuItem();
            ToolStripMenuItemAlignTopBottomMiddle = new MenuItem();
            ToolStripMenuItemAlignLeft = new MenuItem();
            ToolStripMenuItemAlignRight = new MenuItem();
            ToolStripMenuItemDrawingSettingsCustom = new MenuItem();
            ToolStripMenuItemDrawingSettingsSpecialStyle = new MenuItem();
            // These two become the entries of the special-style submenu under drawing settings,
            // which makes them the third level of nesting.
            aCSDocument1996ToolStripMenuItem = new MenuItem();
            aralteTecdocument = new MenuItem();
            // CanvasContextMenuItemTier is the parent for the two layer-order entries created
            // right after it.
            CanvasContextMenuItemTier = new MenuItem();
            ToolStripMenuItemZBottom = new MenuItem();
            ToolStripMenuItemZTop = new MenuItem();
            // The group-alignment parent and its two checkable children are created together. The
            // children's starting check state is set in the property section.
            CanvasContextMenuItemGroupsAlignment = new MenuItem();
            CanvasContextMenuItemGroupsAlignment_Auto = new MenuItem();
            CanvasContextMenuItemGroupsAlignment_Horizontal = new MenuItem();
            SearchSmilesToChem = new MenuItem();
            CanvasContextMenuItemSupExpand = new MenuItem();
            CanvasContextMenuItemSupContract = new MenuItem();
            // A WPF element can have only one logical parent, so the same Separator cannot be
            // added twice. Each gap between groups, including the one inside the alignment
            // submenu, therefore needs its own instance.
            canvasContextSeparatorMain0 = new Separator();
            canvasContextSeparatorMain1 = new Separator();
            canvasContextSeparatorMain2 = new Separator();
            canvasContextSeparatorMainCopyAsAbove = new Separator();
            canvasContextSeparatorMainStructureToIUPACNameAbove = new Separator();
            canvasContextSeparatorMainRsAbove = new Separator();
            canvasContextSeparatorMainFormatAbove = new Separator();
            canvasContextSeparatorMainTierAbove = new Separator();
            canvasContextSeparatorMainDrawingSettingsAbove = new Separator();
            canvasContextSeparatorAlignmentSub1 = new Separator();
            canvasContextSeparatorGroupsAlignmentAbove = new Separator();
            canvasContextSeparatorMainMergeAbove = new Separator();

            #endregion Instantiate items

            #region Assign parent-child relationships

            // The order of these Items.Add calls is the top-to-bottom order on screen. The groups
            // run: text edit, then copy/paste/cut, select, structural search, copy-as and
            // paste-special, structure to name, expand/contract with the two RS entries, the
            // layout commands, tier, group alignment, merge, and drawing settings. Separators
            // stand between the groups, so moving a line here moves the item in the visible menu.
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemTextEdit);
            ContextMenuStripPalleteRight.Items.Add(canvasContextSeparatorMain0);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemCopy);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemPaste);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemCut);
            ContextMenuStripPalleteRight.Items.Add(canvasContextSeparatorMain1);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemSelect);
            ContextMenuStripPalleteRight.Items.Add(canvasContextSeparatorMain2);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemStructuralSearch);
            ContextMenuStripPalleteRight.Items.Add(canvasContextSeparatorMainCopyAsAbove);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemCopyAs);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemPasteSpecial);
            ContextMenuStripPalleteRight.Items.Add(canvasContextSeparatorMainStructureToIUPACNameAbove);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemStructureToIUPACName);
            ContextMenuStripPalleteRight.Items.Add(canvasContextSeparatorMainRsAbove);
            // Expand and contract are placed after the separator named for the RS group and ahead
            // of the two RS entries, so that separator opens a four-item group.
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemSupExpand);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemSupContract);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemShowRS);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemCloseRS);
            ContextMenuStripPalleteRight.Items.Add(canvasContextSeparatorMainFormatAbove);
            // Format, mirror, alignment and auto-distribution form one group. Auto-distribution
            // comes last here, even though its field is created before mirror and alignment; on
            // screen only this sequence counts.
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemFormat);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemMirrorFlip);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemAlignment);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemAutoDistribution);
            ContextMenuStripPalleteRight.Items.Add(canvasContextSeparatorMainTierAbove);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemTier);
            ContextMenuStripPalleteRight.Items.Add(canvasContextSeparatorGroupsAlignmentAbove);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemGroupsAlignment);
            ContextMenuStripPalleteRight.Items.Add(canvasContextSeparatorMainMergeAbove);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemMerge);
            ContextMenuStripPalleteRight.Items.Add(canvasContextSeparatorMainDrawingSettingsAbove);
            ContextMenuStripPalleteRight.Items.Add(CanvasContextMenuItemDrawingSettings);

            #endregion Assign parent-child relationships

            #region Property settings

            //ContextMenuStripPalleteRight
            ContextMenuStripPalleteRight.Name = "contextMenuStripPalleteRight";
            // The background is a fixed light grey, with all three channels at 238 of 255, built
            // directly rather than taken from resources. A theme dictionary therefore cannot
            // change it.
            ContextMenuStripPalleteRight.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(238, 238, 238));
            // WPF's layout pass sets RenderSize whenever it arranges an element. This 181 by 326
            // value, and every RenderSize assignment below, therefore does not fix the displayed
            // size; measured content decides it.
            ContextMenuStripPalleteRight.RenderSize = new System.Windows.Size(181, 326);

            //TextEdit
            CanvasContextMenuItemTextEdit.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");


            //Copy
            CanvasContextMenuItemCopy.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");

            //Paste
            CanvasContextMenuItemPaste.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");

            //Cut
            CanvasContextMenuItemCut.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");

            //ToolStripMenuItemSelect
            CanvasContextMenuItemSelect.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubItemContainer");

            //CanvasContextMenuItemStructuralSearch
            CanvasContextMenuItemStructuralSearch.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubItemContainer");

            //CanvasContextMenuItemCopyAs
            CanvasContextMenuItemCopyAs.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubItemContainer");

            //CanvasContextMenuItemPasteSpecial
            CanvasContextMenuItemPasteSpecial.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubItemContainer");

            //CanvasContextMenuItemStructureToIUPACName
            CanvasContextMenuItemStructureToIUPACName.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");

            //CanvasContextMenuItemShowRS
            CanvasContextMenuItemShowRS.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");

            //CanvasContextMenuItemCloseRS
            CanvasContextMenuItemCloseRS.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");

            //CanvasContextMenuItemFormat
            CanvasContextMenuItemFormat.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");

            //CanvasContextMenuItemMirrorFlip
            CanvasContextMenuItemMirrorFlip.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubItemContainer");

            //CanvasContextMenuItemAlignment
            CanvasContextMenuItemAlignment.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubItemContainer");

            //CanvasContextMenuItemAutoDistribution
            CanvasContextMenuItemAutoDistribution.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");

            //CanvasContextMenuItemTier
            CanvasContextMenuItemTier.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubItemContainer");

            //CanvasContextMenuItemMerge
            CanvasContextMenuItemMerge.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");

            //CanvasContextMenuItemDrawingSettings
            CanvasContextMenuItemDrawingSettings.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubItemContainer");
            // Every item that owns child entries uses MenuItemControlTemplateSubItemContainer, at
            // the top level and when nested. Leaf entries use either
            // TemplatePaletteMenuItemControl (all top-level leaves, plus the alignment and
            // group-alignment children) or MenuItemControlTemplateSubMenuItem (the other nested
            // leaves). Keep this pairing when adding an item so that it matches its siblings.
            CanvasContextMenuItemGroupsAlignment.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubItemContainer");
            // The two group-alignment choices are nested, but they take the palette leaf template
            // used by the top-level commands, as the alignment children do, not the sub-menu item
            // template.
            CanvasContextMenuItemGroupsAlignment_Auto.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");
            CanvasContextMenuItemGroupsAlignment_Horizontal.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");
            // Expand and contract are top-level leaves, so they take the palette leaf template
            // like the RS entries next to them.
            CanvasContextMenuItemSupExpand.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");
            CanvasContextMenuItemSupContract.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");

            //ToolStripMenuItemMolecule
            CanvasContextMenuItemMolecule.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemSelectAll
            ToolStripMenuItemSelectAll.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemSearchFile
            ToolStripMenuItemSearchFile.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemSearchCloudsFile
            ToolStripMenuItemSearchCloudsFile.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            #region Compound encyclopedia

            //SearchSmilesToChem
            SearchSmilesToChem.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            #endregion Compound encyclopedia

            //ToolStripMenuItemSearchFile
            ToolStripMenuItemSearchFile.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemSearchCloudsFile
            ToolStripMenuItemSearchCloudsFile.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemCopySmiles
            ToolStripMenuItemCopySmiles.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemCopyMOLV2000
            ToolStripMenuItemCopyMOLV2000.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemCopyMOLV3000
            ToolStripMenuItemCopyMOLV3000.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemCopyIUPACName
            ToolStripMenuItemCopyIUPACName.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemCopyChemdraw
            ToolStripMenuItemCopyChemdraw.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemPasteSmiles
            ToolStripMenuItemPasteSmiles.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemPasteMOLV2000
            ToolStripMenuItemPasteMOLV2000.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemPasteMOLV3000
            ToolStripMenuItemPasteMOLV3000.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemPasteIUPACName
            ToolStripMenuItemPasteIUPACName.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemHorizontalMirror
            ToolStripMenuItemHorizontalMirror.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemVerticalMirror
            ToolStripMenuItemVerticalMirror.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemAlignLeft
            ToolStripMenuItemAlignLeft.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");

            //ToolStripMenuItemAlignRight
            ToolStripMenuItemAlignRight.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");

            //ToolStripMenuItemAlignLeftRightCenter
            ToolStripMenuItemAlignLeftRightCenter.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");

            //ToolStripMenuItemAlignTop
            ToolStripMenuItemAlignTop.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");

            //ToolStripMenuItemAlignBottom
            ToolStripMenuItemAlignBottom.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");

            //ToolStripMenuItemAlignTopBottomCenter
            ToolStripMenuItemAlignTopBottomMiddle.Template = (ControlTemplate)FindResource("TemplatePaletteMenuItemControl");

            //ToolStripMenuItemZBottom
            ToolStripMenuItemZBottom.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemZTop
            ToolStripMenuItemZTop.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            #region ToolStripMenuItemDrawingSettings

            //ToolStripMenuItemDrawingSettingsCustom
            ToolStripMenuItemDrawingSettingsCustom.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //ToolStripMenuItemDrawingSettingsSpecialStyle
            ToolStripMenuItemDrawingSettingsSpecialStyle.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubItemContainer");

            //aralteTecdocument
            aralteTecdocument.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            //aCSDocument1996ToolStripMenuItem
            aCSDocument1996ToolStripMenuItem.Template = (ControlTemplate)FindResource("MenuItemControlTemplateSubMenuItem");

            #endregion ToolStripMenuItemDrawingSettings

            //canvasContextSeparatorMain1
            canvasContextSeparatorMain1.Name = "canvasContextSeparatorMain1";
            // This separator sits between cut and select. Every separator styled here gets the
            // cusSep style and a nominal 133 by 6 size. Setting Name on a control created in code
            // does not register it in a name scope, so FindName will not locate these by that
            // string.
            canvasContextSeparatorMain1.RenderSize = new System.Windows.Size(133, 6);
            // FindResource throws if cusSep is absent, and the cast throws if it is not a Style.
            // The style must therefore be reachable from this window's resources before the menu
            // is built.
            canvasContextSeparatorMain1.Style = (Style)FindResource("cusSep");

            //canvasContextSeparatorMain2
            canvasContextSeparatorMain2.Name = "canvasContextSeparatorMain2";
            // This separator divides the select parent from structural search.
            canvasContextSeparatorMain2.RenderSize = new System.Windows.Size(133, 6);
            canvasContextSeparatorMain2.Style = (Style)FindResource("cusSep");

            //canvasContextSeparatorMainCopyAsAbove
            canvasContextSeparatorMainCopyAsAbove.Name = "canvasContextSeparatorMainCopyAsAbove";
            // This separator sits between structural search and the copy-as/paste-special pair,
            // which matches its name.
            canvasContextSeparatorMainCopyAsAbove.RenderSize = new System.Windows.Size(133, 6);
            canvasContextSeparatorMainCopyAsAbove.Style = (Style)FindResource("cusSep");

            //canvasContextSeparatorMainFormatAbove
            canvasContextSeparatorMainFormatAbove.Name = "canvasContextSeparatorMainFormatAbove";
            // This separator closes the expand, contract and RS group and opens the layout group
            // that starts with format.
            canvasContextSeparatorMainFormatAbove.RenderSize = new System.Windows.Size(133, 6);
            canvasContextSeparatorMainFormatAbove.Style = (Style)FindResource("cusSep");

            //canvasContextSeparatorMainTierAbove
            canvasContextSeparatorMainTierAbove.Name = "canvasContextSeparatorMainTierAbove";
            // This separator sits between auto-distribution and tier.
            canvasContextSeparatorMainTierAbove.RenderSize = new System.Windows.Size(133, 6);
            canvasContextSeparatorMainTierAbove.Style = (Style)FindResource("cusSep");

            canvasContextSeparatorGroupsAlignmentAbove.Name = "canvasContextSeparatorGroupsAlignmentAbove";
            // This separator sits between tier and group alignment; its Name and style follow the
            // same pattern as the others.
            canvasContextSeparatorGroupsAlignmentAbove.RenderSize = new System.Windows.Size(133, 6);
            canvasContextSeparatorGroupsAlignmentAbove.Style = (Style)FindResource("cusSep");

            //canvasContextSeparatorMainMergeAbove
            canvasContextSeparatorMainMergeAbove.Name = "canvasContextSeparatorMainMergeAbove";
            // This separator sits between group alignment and merge.
            canvasContextSeparatorMainMergeAbove.RenderSize = new System.Windows.Size(133, 6);
            canvasContextSeparatorMainMergeAbove.Style = (Style)FindResource("cusSep");

            //canvasContextSeparatorMainDrawingSettingsAbove
            canvasContextSeparatorMainDrawingSettingsAbove.Name = "canvasContextSeparatorMainDrawingSettingsAbove";
            // This separator sits between merge and drawing settings, the last top-level entry.
            canvasContextSeparatorMainDrawingSettingsAbove.RenderSize = new System.Windows.Size(133, 6);
            canvasContextSeparatorMainDrawingSettingsAbove.Style = (Style)FindResource("cusSep");

            //canvasContextSeparatorMainStructureToIUPACNameAbove
            canvasContextSeparatorMainStructureToIUPACNameAbove.Name = "canvasContextSeparatorMainStructureToIUPACNameAbove";
            // This separator divides paste-special from the structure-to-name command.
            canvasContextSeparatorMainStructureToIUPACNameAbove.RenderSize = new System.Windows.Size(133, 6);
            canvasContextSeparatorMainStructureToIUPACNameAbove.Style = (Style)FindResource("cusSep");

            //canvasContextSeparatorMainRsAbove
            canvasContextSeparatorMainRsAbove.Name = "canvasContextSeparatorMainRsAbove";
            // This separator sits above the expand and contract entries as well as the RS pair,
            // because expand and contract were added ahead of the RS items.
            canvasContextSeparatorMainRsAbove.RenderSize = new System.Windows.Size(133, 6);
            canvasContextSeparatorMainRsAbove.Style = (Style)FindResource("cusSep");

            //canvasContextSeparatorAlignmentSub1
            canvasContextSeparatorAlignmentSub1.Name = "canvasContextSeparatorAlignmentSub1";
            // This separator lives inside the alignment submenu, not the top-level menu. It splits
            // the left/right/centre entries from the top/bottom/middle ones.
            canvasContextSeparatorAlignmentSub1.RenderSize = new System.Windows.Size(133, 6);
            canvasContextSeparatorAlignmentSub1.Style = (Style)FindResource("cusSep");

            //ToolStripMenuItemTextEdit
            CanvasContextMenuItemTextEdit.Name = "ToolStripMenuItemTextEdit";
            // The header is read once from the string resource wfRCM_TextEdit. FindResource
            // returns the value at call time, not a live reference, so swapping language
            // dictionaries later does not relabel this menu unless the method runs again.
            CanvasContextMenuItemTextEdit.Header = (string)FindResource("wfRCM_TextEdit");
            CanvasContextMenuItemTextEdit.RenderSize = new System.Windows.Size(180, 18);
            // MenuItem.Click is a bubbling routed event. A click here also travels up through
            // parent items and the ContextMenu unless a handler marks it handled.
            CanvasContextMenuItemTextEdit.Click += new RoutedEventHandler(ContextMenuItemTextEdit_Click);
            // Icons are paths under /Images/PaletteContextMenu passed to
            // HelpTool.GetPaletteSvgView, with one call per item. Parent containers get icons too,
            // while several nested entries get none.
            CanvasContextMenuItemTextEdit.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/text_edit.svg");

            //CanvasContextMenuItemCopy
            CanvasContextMenuItemCopy.Name = "ToolStripMenuItemCopy";
            // InputGestureText only prints the shortcut beside the header. It binds no key, so
            // Ctrl+C works from the keyboard only if key handling exists apart from this menu.
            CanvasContextMenuItemCopy.InputGestureText = "Ctrl+C";
            CanvasContextMenuItemCopy.RenderSize = new System.Windows.Size(180, 18);
            CanvasContextMenuItemCopy.Header = (string)FindResource("wfRCM_Copy");
            // Copy and paste route to handlers with the ContextMenuItem prefix, but cut routes to
            // ToolStripMenuItemCut_Click. Handler names do not follow field names, so trace an
            // entry through its Click line.
            CanvasContextMenuItemCopy.Click += new RoutedEventHandler(ContextMenuItemCopy_Click);
            CanvasContextMenuItemCopy.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/Copy.svg");

            //CanvasContextMenuItemPaste
            CanvasContextMenuItemPaste.Name = "ToolStripMenuItemPaste";
            // As with copy, the Ctrl+V label is display text only.
            CanvasContextMenuItemPaste.InputGestureText = "Ctrl+V";
            CanvasContextMenuItemPaste.RenderSize = new System.Windows.Size(180, 18);
            CanvasContextMenuItemPaste.Header = (string)FindResource("wfRCM_Paste");
            CanvasContextMenuItemPaste.Click += new RoutedEventHandler(ContextMenuItemPaste_Click);
            CanvasContextMenuItemPaste.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/Paste.svg");

            //CanvasContextMenuItemCut
            CanvasContextMenuItemCut.Name = "ToolStripMenuItemCut";
            CanvasContextMenuItemCut.InputGestureText = "Ctrl+X";
            CanvasContextMenuItemCut.RenderSize = new System.Windows.Size(180, 18);
            CanvasContextMenuItemCut.Header = (string)FindResource("wfRCM_Cut");
            // Cut is the last item of the clipboard group; the separator added after it in the
            // top-level block divides it from select.
            CanvasContextMenuItemCut.Click += new RoutedEventHandler(ToolStripMenuItemCut_Click);
            CanvasContextMenuItemCut.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/Cut.svg");

            //ToolStripMenuItemSelect
            CanvasContextMenuItemSelect.Items.Add(CanvasContextMenuItemMolecule);
            CanvasContextMenuItemSelect.Items.Add(ToolStripMenuItemSelectAll);
            CanvasContextMenuItemSelect.Name = "ToolStripMenuItemSelect";
            CanvasContextMenuItemSelect.RenderSize = new System.Windows.Size(180, 18);
            CanvasContextMenuItemSelect.Header = (string)FindResource("wfRCM_Select");
            CanvasContextMenuItemSelect.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/Select.svg");


            //CanvasContextMenuItemTier
            CanvasContextMenuItemTier.Items.Add(ToolStripMenuItemZBottom);
            // The tier submenu lists ZBottom above ZTop. Tier itself has no Click handler, like
            // the other containers.
            CanvasContextMenuItemTier.Items.Add(ToolStripMenuItemZTop);
            CanvasContextMenuItemTier.Name = "ToolStripMenuItemTier";
            CanvasContextMenuItemTier.RenderSize = new System.Windows.Size(180, 18);
            CanvasContextMenuItemTier.Header = (string)FindResource("wfRCM_Tier");
            CanvasContextMenuItemTier.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/Tier.svg");


            //CanvasContextMenuItemStructuralSearch
            CanvasContextMenuItemStructuralSearch.Items.Add(ToolStripMenuItemSearchFile);
            // Structural search is a parent with ToolStripMenuItemSearchFile as its child here, so
            // it gets no Click handler of its own.
            CanvasContextMenuItemStructuralSearch.Name = "CanvasContextMenuItemStructuralSearch";
            CanvasContextMenuItemStructuralSearch.RenderSize = new System.Windows.Size(180, 18);
            CanvasContextMenuItemStructuralSearch.Header = (string)FindResource("wfRCM_StructSearch");

            // This icon path is spelled StructualSearch.svg, so the file name must match that
            // spelling exactly.
            CanvasContextMenuItemStructuralSearch.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/StructualSearch.svg");

            #region Compound encyclopedia

            //SearchSmilesToChem
            SearchSmilesToChem.Visibility = Visibility.Visible;
            SearchSmilesToChem.Name = "SearchSmilesToChem";
            SearchSmilesToChem.RenderSize = new System.Windows.Size(136, 18);
            // The header key tBox_CompoundEncyclopedia comes from the tBox_ family rather than the
            // wfRCM_ prefix used by most headers in this menu.
            SearchSmilesToChem.Header = (string)FindResource("tBox_CompoundEncyclopedia");
            SearchSmilesToChem.Click += new RoutedEventHandler(SearchSmilesToChem_Click);

            SearchSmilesToChem.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/Baike.svg");

            #endregion Compound encyclopedia

            //CanvasContextMenuItemCopyAs
            CanvasContextMenuItemCopyAs.Items.Add(ToolStripMenuItemCopySmiles);
            // Copy-as shows five formats top to bottom: SMILES, MOL V2000, MOL V3000, IUPAC name
            // and ChemDraw.
            CanvasContextMenuItemCopyAs.Items.Add(ToolStripMenuItemCopyMOLV2000);
            CanvasContextMenuItemCopyAs.Items.Add(ToolStripMenuItemCopyMOLV3000);
            CanvasContextMenuItemCopyAs.Items.Add(ToolStripMenuItemCopyIUPACName);
            CanvasContextMenuItemCopyAs.Items.Add(ToolStripMenuItemCopyChemdraw);
            CanvasContextMenuItemCopyAs.Name = "ToolStripMenuItemCopyAs";
            // The 136 width here and on several neighbours differs from the 180 used elsewhere,
            // but layout overrides every RenderSize anyway.
            CanvasContextMenuItemCopyAs.RenderSize = new System.Windows.Size(136, 18);
            CanvasContextMenuItemCopyAs.Header = (string)FindResource("wfRCM_CopyAs");
            CanvasContextMenuItemCopyAs.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/CopyAs.svg");

            //CanvasContextMenuItemPasteSpecial
            CanvasContextMenuItemPasteSpecial.Items.Add(ToolStripMenuItemPasteSmiles);
            // Paste-special lists the same formats as copy-as without ChemDraw, so it has four
            // entries.
            CanvasContextMenuItemPasteSpecial.Items.Add(ToolStripMenuItemPasteMOLV2000);
            CanvasContextMenuItemPasteSpecial.Items.Add(ToolStripMenuItemPasteMOLV3000);
            CanvasContextMenuItemPasteSpecial.Items.Add(ToolStripMenuItemPasteIUPACName);
            CanvasContextMenuItemPasteSpecial.Name = "ToolStripMenuItemPasteSpecial";
            CanvasContextMenuItemPasteSpecial.RenderSize = new System.Windows.Size(136, 18);
            CanvasContextMenuItemPasteSpecial.Header = (string)FindResource("wfRCM_PasteAs");
            CanvasContextMenuItemPasteSpecial.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/PasteSpecial.svg");

            //CanvasContextMenuItemStructureToIUPACName
            CanvasContextMenuItemStructureToIUPACName.Name = "CanvasContextMenuItemStructureToIUPACName";
            CanvasContextMenuItemStructureToIUPACName.RenderSize = new System.Windows.Size(136, 18);
            CanvasContextMenuItemStructureToIUPACName.Header = (string)FindResource("wfRCM_StructureToIUPACName");
            // This handler and the two RS handlers are attached with method-group syntax. C# turns
            // that into the same RoutedEventHandler delegate as the explicit new
            // RoutedEventHandler form used elsewhere, so the two styles behave the same.
            CanvasContextMenuItemStructureToIUPACName.Click += CanvasContextMenuItemStructureToIUPACName_Click;
            CanvasContextMenuItemStructureToIUPACName.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/IUPACName.svg");

            //CanvasContextMenuItemShowRS
            CanvasContextMenuItemShowRS.Name = "CanvasContextMenuItemShowRS";
            CanvasContextMenuItemShowRS.RenderSize = new System.Windows.Size(136, 18);
            CanvasContextMenuItemShowRS.Header = (string)FindResource("wfRCM_RS");
            CanvasContextMenuItemShowRS.Click += CanvasContextMenuItemShowRS_Click;
            // The show and close RS entries use the same chirlity.svg file, so only their headers
            // from wfRCM_RS and wfRCM_RS_Close tell them apart.
            CanvasContextMenuItemShowRS.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/chirlity.svg");


            //CanvasContextMenuItemCloseRS
            CanvasContextMenuItemCloseRS.Name = "CanvasContextMenuItemCloseRS";
            CanvasContextMenuItemCloseRS.RenderSize = new System.Windows.Size(136, 18);
            CanvasContextMenuItemCloseRS.Header = (string)FindResource("wfRCM_RS_Close");
            // Close RS is a separate item with its own handler, not a checkable toggle, so this
            // method keeps no shared on/off state between the two RS entries.
            CanvasContextMenuItemCloseRS.Click += CanvasContextMenuItemCloseRS_Click;
            CanvasContextMenuItemCloseRS.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/chirlity.svg");

            //CanvasContextMenuItemFormat
            CanvasContextMenuItemFormat.Name = "CanvasContextMenuItemFormat";
            CanvasContextMenuItemFormat.RenderSize = new System.Windows.Size(136, 18);
            CanvasContextMenuItemFormat.Header = (string)FindResource("wfRCM_Format");
            CanvasContextMenuItemFormat.Click += new RoutedEventHandler(ToolStripMenuItemFormat_Click);
            // This icon is the only one taken from the /Images/Toolbar folder instead of
            // /Images/PaletteContextMenu.
            CanvasContextMenuItemFormat.Icon = HelpTool.GetPaletteSvgView(@"/Images/Toolbar/CleanUp.svg");

            //CanvasContextMenuItemAutoDistribution
            CanvasContextMenuItemAutoDistribution.Name = "ToolStripMenuItemAutoDistribute";
            CanvasContextMenuItemAutoDistribution.RenderSize = new System.Windows.Size(136, 18);
            // AutoDistribute is one of the few header keys here without a prefix, so its resource
            // must exist under exactly that key.
            CanvasContextMenuItemAutoDistribution.Header = (string)FindResource("AutoDistribute");
            CanvasContextMenuItemAutoDistribution.Click += new RoutedEventHandler(ToolStripMenuItemAutoDistribute_Click);
            CanvasContextMenuItemAutoDistribution.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/Distribution.svg");

            //ToolStripMenuItemZBottom
            ToolStripMenuItemZBottom.Name = "ToolStripMenuItemZBottom";
            ToolStripMenuItemZBottom.RenderSize = new System.Windows.Size(180, 18);
            // The ZBottom and ZTop headers come from tBox_Align_ToBottom and tBox_Align_ToTop,
            // outside the wfRCM_ key set, while their icons come from TierBack.svg and
            // TierFront.svg.
            ToolStripMenuItemZBottom.Header = (string)FindResource("tBox_Align_ToBottom");
            ToolStripMenuItemZBottom.Click += new RoutedEventHandler(ToolStripMenuItemZBottom_Click);
            ToolStripMenuItemZBottom.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/TierBack.svg");

            //ToolStripMenuItemZTop
            ToolStripMenuItemZTop.Name = "ToolStripMenuItemZTop";
            ToolStripMenuItemZTop.RenderSize = new System.Windows.Size(180, 18);
            ToolStripMenuItemZTop.Header = (string)FindResource("tBox_Align_ToTop");
            ToolStripMenuItemZTop.Click += new RoutedEventHandler(ToolStripMenuItemZTop_Click);
            ToolStripMenuItemZTop.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/TierFront.svg");

            // Group alignment holds two checkable choices, Auto then Horizontal, and its icon file
            // GroupsAlignAuto.svg is shared with neither child, since the children set no icon.
            CanvasContextMenuItemGroupsAlignment.Items.Add(CanvasContextMenuItemGroupsAlignment_Auto);
            CanvasContextMenuItemGroupsAlignment.Items.Add(CanvasContextMenuItemGroupsAlignment_Horizontal);
            CanvasContextMenuItemGroupsAlignment.Name = "CanvasContextMenuItemGroupsAlignment";
            CanvasContextMenuItemGroupsAlignment.RenderSize = new System.Windows.Size(136, 18);
            CanvasContextMenuItemGroupsAlignment.Header = (string)FindResource("wfRCM_GroupsAlignment");
            CanvasContextMenuItemGroupsAlignment.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/GroupsAlignAuto.svg");

            CanvasContextMenuItemGroupsAlignment_Auto.Name = "CanvasContextMenuItemGroupsAlignment_Auto";
            CanvasContextMenuItemGroupsAlignment_Auto.RenderSize = new System.Windows.Size(136, 18);
            CanvasContextMenuItemGroupsAlignment_Auto.Header = (string)FindResource("wfRCM_GroupsAlignment_Auto");
            CanvasContextMenuItemGroupsAlignment_Auto.Click += new RoutedEventHandler(CanvasContextMenuItemGroupsAlignment_Auto_Click);
            // With IsCheckable set, WPF flips IsChecked on every click. This method adds no rule
            // that unchecks one choice when the other is clicked, so whether both can end up
            // checked depends on the two Click handlers.
            CanvasContextMenuItemGroupsAlignment_Auto.IsCheckable = true;
            // Auto starts checked. Each rebuild creates an unchecked item and sets this again, so
            // a choice made on an earlier menu instance is not carried over.
            CanvasContextMenuItemGroupsAlignment_Auto.IsChecked = true;

            CanvasContextMenuItemGroupsAlignment_Horizontal.Name = "CanvasContextMenuItemGroupsAlignment_Horizontal";
            CanvasContextMenuItemGroupsAlignment_Horizontal.RenderSize = new System.Windows.Size(136, 18);
            CanvasContextMenuItemGroupsAlignment_Horizontal.Header = (string)FindResource("wfRCM_GroupsAlignment_Horizontal");
            CanvasContextMenuItemGroupsAlignment_Horizontal.Click += new RoutedEventHandler(CanvasContextMenuItemGroupsAlignment_Horizontal_Click);
            // Horizontal is checkable but keeps the default IsChecked of false, so the starting
            // pair is Auto on, Horizontal off.
            CanvasContextMenuItemGroupsAlignment_Horizontal.IsCheckable = true;

            //CanvasContextMenuItemMirrorFlip
            CanvasContextMenuItemMirrorFlip.Visibility = Visibility.Visible;
            // The mirror submenu lists horizontal before vertical. The parent's icon uses
            // MirrorHorizontal.svg, the same file as its first child.
            CanvasContextMenuItemMirrorFlip.Items.Add(ToolStripMenuItemHorizontalMirror);
            CanvasContextMenuItemMirrorFlip.Items.Add(ToolStripMenuItemVerticalMirror);
            CanvasContextMenuItemMirrorFlip.Name = "ToolStripMenuItemMirrorFlip";
            CanvasContextMenuItemMirrorFlip.RenderSize = new System.Windows.Size(180, 18);
            CanvasContextMenuItemMirrorFlip.Header = (string)FindResource("wfRCM_MirrorFlip");
            CanvasContextMenuItemMirrorFlip.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/MirrorHorizontal.svg");

            //CanvasContextMenuItemAlignment
            CanvasContextMenuItemAlignment.Items.Add(ToolStripMenuItemAlignLeft);
            CanvasContextMenuItemAlignment.Items.Add(ToolStripMenuItemAlignRight);
            CanvasContextMenuItemAlignment.Items.Add(ToolStripMenuItemAlignLeftRightCenter);
            CanvasContextMenuItemAlignment.Items.Add(canvasContextSeparatorAlignmentSub1);
            CanvasContextMenuItemAlignment.Items.Add(ToolStripMenuItemAlignTop);
            CanvasContextMenuItemAlignment.Items.Add(ToolStripMenuItemAlignBottom);
            CanvasContextMenuItemAlignment.Items.Add(ToolStripMenuItemAlignTopBottomMiddle);
            CanvasContextMenuItemAlignment.Name = "ToolStripMenuItemAlignment";
            CanvasContextMenuItemAlignment.RenderSize = new System.Windows.Size(180, 18);
            CanvasContextMenuItemAlignment.Header = (string)FindResource("wfRCM_Alignment");
            // The parent icon uses AlignTop.svg, the same file the Top entry uses.
            CanvasContextMenuItemAlignment.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/AlignTop.svg");

            //CanvasContextMenuItemMerge
            CanvasContextMenuItemMerge.Visibility = Visibility.Visible;
            // Merge is a plain command with a handler; the Visible assignment before it matches
            // the default.
            CanvasContextMenuItemMerge.Name = "ToolStripMenuItemMerge";
            CanvasContextMenuItemMerge.RenderSize = new System.Windows.Size(180, 18);
            CanvasContextMenuItemMerge.Header = (string)FindResource("wfRCM_Merge");
            CanvasContextMenuItemMerge.Click += new RoutedEventHandler(ToolStripMenuItemMerge_Click);
            CanvasContextMenuItemMerge.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/Join.svg");

            //CanvasContextMenuItemDrawingSettings
            CanvasContextMenuItemDrawingSettings.Items.Add(ToolStripMenuItemDrawingSettingsCustom);
            CanvasContextMenuItemDrawingSettings.Items.Add(ToolStripMenuItemDrawingSettingsSpecialStyle);
            CanvasContextMenuItemDrawingSettings.Name = "ToolStripMenuItemDrawingSettings";
            CanvasContextMenuItemDrawingSettings.RenderSize = new System.Windows.Size(180, 18);
            CanvasContextMenuItemDrawingSettings.Header = (string)FindResource("wfRCM_DrawingSettings");
            CanvasContextMenuItemDrawingSettings.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/Settings.svg");

            //ToolStripMenuItemMolecule
            CanvasContextMenuItemMolecule.Name = "ToolStripMenuItemMolecule";
            CanvasContextMenuItemMolecule.RenderSize = new System.Windows.Size(180, 18);
            CanvasContextMenuItemMolecule.Header = (string)FindResource("wfRCM_Select_Molecule");
            // Molecule selection is the first child of select; its header key is
            // wfRCM_Select_Molecule.
            CanvasContextMenuItemMolecule.Click += new RoutedEventHandler(ToolStripMenuItemMolecule_Click);
            CanvasContextMenuItemMolecule.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/Molecule.svg");

            //ToolStripMenuItemSelectAll
            ToolStripMenuItemSelectAll.Name = "ToolStripMenuItemSelectAll";
            // Ctrl+A, like every gesture label here, is display text only.
            ToolStripMenuItemSelectAll.InputGestureText = "Ctrl+A";
            ToolStripMenuItemSelectAll.RenderSize = new System.Windows.Size(180, 18);
            ToolStripMenuItemSelectAll.Header = (string)FindResource("wfRCM_Select_All");
            ToolStripMenuItemSelectAll.Click += new RoutedEventHandler(ContextMenuItemSelectAll_Click);
            ToolStripMenuItemSelectAll.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/SelectAll.svg");



            //ToolStripMenuItemSearchFile
            ToolStripMenuItemSearchFile.Name = "ToolStripMenuItemSearchFile";
            ToolStripMenuItemSearchFile.RenderSize = new System.Windows.Size(180, 18);
            ToolStripMenuItemSearchFile.Header = (string)FindResource("wfRCM_StructSearch_SearchFile");
            // The search-file entry carries the action for structural search and shows the
            // Workspace.svg icon.
            ToolStripMenuItemSearchFile.Click += new RoutedEventHandler(ToolStripMenuItemSearchFile_Click);
            ToolStripMenuItemSearchFile.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/Workspace.svg");

            //ToolStripMenuItemSearchCloudsFile
            ToolStripMenuItemSearchCloudsFile.Name = "ToolStripMenuItemSearchCloudsFile";
            ToolStripMenuItemSearchCloudsFile.RenderSize = new System.Windows.Size(180, 18);
            ToolStripMenuItemSearchCloudsFile.Header = (string)FindResource("wfRCM_StructSearch_SearchAllCloudsFile");
            // This entry is configured like the search-file one, with the Cloud.svg icon, the
            // header key wfRCM_StructSearch_SearchAllCloudsFile and its own handler.
            ToolStripMenuItemSearchCloudsFile.Click += new RoutedEventHandler(ToolStripMenuItemSearchCloudsFile_Click);
            ToolStripMenuItemSearchCloudsFile.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/Cloud.svg");

            //ToolStripMenuItemCopySmiles
            ToolStripMenuItemCopySmiles.Name = "ToolStripMenuItemCopySmiles";
            ToolStripMenuItemCopySmiles.RenderSize = new System.Windows.Size(180, 18);
            // Format entry headers are fixed English strings rather than resource lookups, so they
            // read the same in every UI language.
            ToolStripMenuItemCopySmiles.Header = "SMILES";
            // In copy-as only SMILES and ChemDraw show shortcut labels (Ctrl+Alt+C and
            // Ctrl+Shift+C). The MOL and IUPAC entries show none and have no icons.
            ToolStripMenuItemCopySmiles.InputGestureText = "Ctrl+Alt+C";
            ToolStripMenuItemCopySmiles.Click += new RoutedEventHandler(ToolStripMenuItemCopySmiles_Click);

            //ToolStripMenuItemCopyMOLV2000
            ToolStripMenuItemCopyMOLV2000.Name = "ToolStripMenuItemCopyMOLV2000";
            ToolStripMenuItemCopyMOLV2000.RenderSize = new System.Windows.Size(180, 18);
            ToolStripMenuItemCopyMOLV2000.Header = "MOL V2000";
            ToolStripMenuItemCopyMOLV2000.Click += new RoutedEventHandler(ToolStripMenuItemCopyMOLV2000_Click);

            //ToolStripMenuItemCopyMOLV3000
            ToolStripMenuItemCopyMOLV3000.Name = "ToolStripMenuItemCopyMOLV3000";
            ToolStripMenuItemCopyMOLV3000.RenderSize = new System.Windows.Size(180, 18);
            ToolStripMenuItemCopyMOLV3000.Header = "MOL V3000";
            // The V3000 copy entry shares its header text with the V2000 one apart from the
            // version, and each routes to its own handler.
            ToolStripMenuItemCopyMOLV3000.Click += new RoutedEventHandler(ToolStripMenuItemCopyMOLV3000_Click);

            //ToolStripMenuItemCopyIUPACName
            ToolStripMenuItemCopyIUPACName.Name = "ToolStripMenuItemCopyIUPACName";
            ToolStripMenuItemCopyIUPACName.RenderSize = new System.Windows.Size(180, 18);
            ToolStripMenuItemCopyIUPACName.Header = "IUPAC Name";
            ToolStripMenuItemCopyIUPACName.Click += new RoutedEventHandler(ToolStripMenuItemCopyIUPACName_Click);

            //ToolStripMenuItemCopyChemdraw
            ToolStripMenuItemCopyChemdraw.Name = "ToolStripMenuItemCopyChemdraw";
            ToolStripMenuItemCopyChemdraw.RenderSize = new System.Windows.Size(180, 18);
            ToolStripMenuItemCopyChemdraw.Header = "ChemDraw";
            // Ctrl+Shift+C is the ChemDraw shortcut label and differs from the Ctrl+Alt+C shown
            // for SMILES.
            ToolStripMenuItemCopyChemdraw.InputGestureText = "Ctrl+Shift+C";
            ToolStripMenuItemCopyChemdraw.Click += new RoutedEventHandler(ToolStripMenuItemCopyChemdraw_Click);

            //ToolStripMenuItemPasteSmiles
            ToolStripMenuItemPasteSmiles.Name = "ToolStripMenuItemPasteSmiles";
            ToolStripMenuItemPasteSmiles.RenderSize = new System.Windows.Size(180, 18);
            ToolStripMenuItemPasteSmiles.Header = "SMILES";
            // Ctrl+Alt+V on the paste side matches Ctrl+Alt+C on the copy side for SMILES; both
            // are labels only.
            ToolStripMenuItemPasteSmiles.InputGestureText = "Ctrl+Alt+V";
            ToolStripMenuItemPasteSmiles.Click += new RoutedEventHandler(ToolStripMenuItemPasteSmiles_Click);

            //ToolStripMenuItemPasteMOLV2000
            ToolStripMenuItemPasteMOLV2000.Name = "ToolStripMenuItemPasteMOLV2000";
            ToolStripMenuItemPasteMOLV2000.RenderSize = new System.Windows.Size(180, 18);
            ToolStripMenuItemPasteMOLV2000.Header = "MOL V2000";
            ToolStripMenuItemPasteMOLV2000.Click += new RoutedEventHandler(ToolStripMenuItemPasteMOLV2000_Click);

            //ToolStripMenuItemPasteMOLV3000
            ToolStripMenuItemPasteMOLV3000.Name = "ToolStripMenuItemPasteMOLV3000";
            ToolStripMenuItemPasteMOLV3000.RenderSize = new System.Windows.Size(180, 18);
            ToolStripMenuItemPasteMOLV3000.Header = "MOL V3000";
            ToolStripMenuItemPasteMOLV3000.Click += new RoutedEventHandler(ToolStripMenuItemPasteMOLV3000_Click);

            //ToolStripMenuItemPasteIUPACName
            ToolStripMenuItemPasteIUPACName.Name = "ToolStripMenuItemPasteIUPACName";
            ToolStripMenuItemPasteIUPACName.RenderSize = new System.Windows.Size(180, 18);
            // The paste header adds "as Structure", while the matching copy entry reads only
            // "IUPAC Name".
            ToolStripMenuItemPasteIUPACName.Header = "IUPAC Name as Structure";
            ToolStripMenuItemPasteIUPACName.Click += new RoutedEventHandler(ToolStripMenuItemPasteIUPACName_Click);

            //ToolStripMenuItemHorizontalMirror
            ToolStripMenuItemHorizontalMirror.Name = "ToolStripMenuItemHorizontalMirror";
            ToolStripMenuItemHorizontalMirror.RenderSize = new System.Windows.Size(180, 18);
            ToolStripMenuItemHorizontalMirror.Header = (string)FindResource("wfRCM_MirrorFlip_Horizontal");
            // The mirror children, unlike the copy and paste format entries, take their headers
            // from resources and carry icons.
            ToolStripMenuItemHorizontalMirror.Click += new RoutedEventHandler(ToolStripMenuItemHorizontalMirror_Click);
            ToolStripMenuItemHorizontalMirror.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/MirrorHorizontal.svg");

            //ToolStripMenuItemVerticalMirror
            ToolStripMenuItemVerticalMirror.Name = "ToolStripMenuItemVerticalMirror";
            ToolStripMenuItemVerticalMirror.RenderSize = new System.Windows.Size(180, 18);
            ToolStripMenuItemVerticalMirror.Header = (string)FindResource("wfRCM_MirrorFlip_Vertical");
            ToolStripMenuItemVerticalMirror.Click += new RoutedEventHandler(ToolStripMenuItemVerticalMirror_Click);
            ToolStripMenuItemVerticalMirror.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/MirrorVertical.svg");


            //ToolStripMenuItemAlignTop
            ToolStripMenuItemAlignTop.Name = "ToolStripMenuItemAlignTop";
            // The alignment children use 255 as their nominal width, wider than other entries, but
            // layout still decides the real size.
            ToolStripMenuItemAlignTop.RenderSize = new System.Windows.Size(255, 18);
            ToolStripMenuItemAlignTop.Header = (string)FindResource("wfRCM_Alignment_Top");
            ToolStripMenuItemAlignTop.Click += new RoutedEventHandler(ToolStripMenuItemAlignTop_Click);
            ToolStripMenuItemAlignTop.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/AlignTop.svg");

            //ToolStripMenuItemAlignBottom
            ToolStripMenuItemAlignBottom.Name = "ToolStripMenuItemAlignBottom";
            ToolStripMenuItemAlignBottom.RenderSize = new System.Windows.Size(255, 18);
            ToolStripMenuItemAlignBottom.Header = (string)FindResource("wfRCM_Alignment_Bottom");
            ToolStripMenuItemAlignBottom.Click += new RoutedEventHandler(ToolStripMenuItemAlignBottom_Click);
            ToolStripMenuItemAlignBottom.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/AlignBottom.svg");

            //ToolStripMenuItemAlignTopBottomCenter
            ToolStripMenuItemAlignTopBottomMiddle.Name = "ToolStripMenuItemAlignTopBottomCenter";
            ToolStripMenuItemAlignTopBottomMiddle.RenderSize = new System.Windows.Size(255, 18);
            ToolStripMenuItemAlignTopBottomMiddle.Header = (string)FindResource("wfRCM_Alignment_Middle");
            ToolStripMenuItemAlignTopBottomMiddle.Click += new RoutedEventHandler(ToolStripMenuItemAlignTopBottomCenter_Click);
            ToolStripMenuItemAlignTopBottomMiddle.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/AlignMiddle.svg");


            //ToolStripMenuItemAlignLeft
            ToolStripMenuItemAlignLeft.Name = "ToolStripMenuItemAlignLeft";
            // Left is the first alignment entry on screen even though its properties are set after
            // top, bottom and middle; the Items.Add order above is what counts.
            ToolStripMenuItemAlignLeft.RenderSize = new System.Windows.Size(255, 18);
            ToolStripMenuItemAlignLeft.Header = (string)FindResource("wfRCM_Alignment_Left");
            ToolStripMenuItemAlignLeft.Click += new RoutedEventHandler(ToolStripMenuItemAlignLeft_Click);
            ToolStripMenuItemAlignLeft.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/AlignLeft.svg");

            //ToolStripMenuItemAlignRight
            ToolStripMenuItemAlignRight.Name = "ToolStripMenuItemAlignRight";
            ToolStripMenuItemAlignRight.RenderSize = new System.Windows.Size(255, 18);
            ToolStripMenuItemAlignRight.Header = (string)FindResource("wfRCM_Alignment_Right");
            ToolStripMenuItemAlignRight.Click += new RoutedEventHandler(ToolStripMenuItemAlignRight_Click);
            ToolStripMenuItemAlignRight.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/AlignRight.svg");

            //ToolStripMenuItemAlignLeftRightCenter
            ToolStripMenuItemAlignLeftRightCenter.Name = "ToolStripMenuItemAlignLeftRightCenter";
            ToolStripMenuItemAlignLeftRightCenter.RenderSize = new System.Windows.Size(255, 18);
            ToolStripMenuItemAlignLeftRightCenter.Header = (string)FindResource("wfRCM_Alignment_Center");
            // The horizontal-centre entry uses the header key wfRCM_Alignment_Center and the
            // AlignCenter.svg icon.
            ToolStripMenuItemAlignLeftRightCenter.Click += new RoutedEventHandler(ToolStripMenuItemAlignLeftRightCenter_Click);
            ToolStripMenuItemAlignLeftRightCenter.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/AlignCenter.svg");

            #region ToolStripMenuItemDrawingSettings

            //ToolStripMenuItemDrawingSettingsCustom
            ToolStripMenuItemDrawingSettingsCustom.Name = "ToolStripMenuItemDrawingSettingsCustom";
            ToolStripMenuItemDrawingSettingsCustom.RenderSize = new System.Windows.Size(180, 18);
            ToolStripMenuItemDrawingSettingsCustom.Header = (string)FindResource("wfRCM_DrawingSettings_Custom");
            // The custom drawing-settings entry has a handler but no icon and no gesture label.
            ToolStripMenuItemDrawingSettingsCustom.Click += new RoutedEventHandler(ToolStripMenuItemDrawingSettingsCustom_Click);
            //ToolStripMenuItemDrawingSettingsSpecialStyle
            ToolStripMenuItemDrawingSettingsSpecialStyle.Items.Add(aralteTecdocument);
            ToolStripMenuItemDrawingSettingsSpecialStyle.Items.Add(aCSDocument1996ToolStripMenuItem);
            ToolStripMenuItemDrawingSettingsSpecialStyle.Name = "ToolStripMenuItemDrawingSettingsSpecialStyle";
            ToolStripMenuItemDrawingSettingsSpecialStyle.RenderSize = new System.Windows.Size(180, 18);
            ToolStripMenuItemDrawingSettingsSpecialStyle.Header = (string)FindResource("wfRCM_DrawingSettings_SpecialStyle");

            //aCSDocument1996ToolStripMenuItem
            aCSDocument1996ToolStripMenuItem.Name = "aCSDocument1996ToolStripMenuItem";
            // Both style entries use a 194 nominal width, fixed English headers and no icons.
            aCSDocument1996ToolStripMenuItem.RenderSize = new System.Windows.Size(194, 18);
            aCSDocument1996ToolStripMenuItem.Header = "ACS Document 1996";
            aCSDocument1996ToolStripMenuItem.Click += new RoutedEventHandler(ACSDocument1996ToolStripMenuItem_Click);

            //aralteTecdocument
            aralteTecdocument.Name = "aralteTecdocument";
            aralteTecdocument.RenderSize = new System.Windows.Size(194, 18);
            aralteTecdocument.Header = "RalteTec Document";
            // The RalteTec style entry is listed first in the special-style submenu because it was
            // added first above, even though its properties are set last.
            aralteTecdocument.Click += new RoutedEventHandler(AralteTecdocument_Click);

            #endregion ToolStripMenuItemDrawingSettings

            //ToolStripMenuItemSupExpand
            CanvasContextMenuItemSupExpand.Name = "ToolStripMenuItemSupExpand";
            // Expand and contract are top-level commands even though their properties are set at
            // the very end. Their position comes from the Items.Add block, not from where they are
            // configured.
            CanvasContextMenuItemSupExpand.RenderSize = new System.Windows.Size(180, 18);
            CanvasContextMenuItemSupExpand.Header = (string)FindResource("wfRCM_supExpand");
            // This entry's Name is ToolStripMenuItemSupExpand, while its partner's is
            // CanvasContextMenuItemSupContract, so the two prefixes differ.
            CanvasContextMenuItemSupExpand.Click += new RoutedEventHandler(ToolStripMenuItemSupExpand_Click);
            CanvasContextMenuItemSupExpand.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/supExpand.svg");

            //CanvasContextMenuItemSupContract
            CanvasContextMenuItemSupContract.Name = "CanvasContextMenuItemSupContract";
            CanvasContextMenuItemSupContract.RenderSize = new System.Windows.Size(180, 18);
            CanvasContextMenuItemSupContract.Header = (string)FindResource("wfRCM_supContract");
            // Contract is the last item configured, so the whole property section must finish
            // without a resource error before the menu is returned.
            CanvasContextMenuItemSupContract.Click += new RoutedEventHandler(CanvasContextMenuItemSupContract_Click);
            CanvasContextMenuItemSupContract.Icon = HelpTool.GetPaletteSvgView(@"/Images/PaletteContextMenu/supContract.svg");
            #endregion Property settings

            // The same instance is also held in the field. If this method runs again, the field
            // points to a new menu, and any control still showing the old one must be given the
            // new return value.
            return ContextMenuStripPalleteRight;
        }
        #endregion
    }
}
