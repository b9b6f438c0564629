/*
 * Assigns a tool type, and for many buttons a style value, to each drawing-toolbar button, and
 * exposes palette commands for the main window: alignment, z-order, mirroring, copying the
 * selection as SMILES or MOL text, IUPAC-name notices and chirality display. InitRaltetecBaseTools
 * only writes properties. A single tool type string such as "GArrowTool" is shared by dozens of
 * buttons, and the ArrowStyle, GCSGroupStyle, FlowStyle or OrbitalStyle value set next to it is
 * what tells them apart. The other members read the shared palette instance and its Pid, then
 * forward work to KDPaletteUtil and KDDataLibUtil. The copy commands deserialize the library's
 * JSON reply with Newtonsoft.Json and put the resulting text on the WPF clipboard.
 */
#region

using CefSharp;
using Newtonsoft.Json;
using System;
using System.Data.SQLite;
using System.Management;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using RalteTec.WpfForm.CoreDataLibImpl;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using System.Windows.Threading;
using TalleFen;
using Microsoft.VisualBasic.Logging;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Media3D;

#endregion

namespace RalteTec.WpfForm {
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, ILifeSpanHandler {

        /// <summary>
        /// Named toolbar buttons are fields that exist only after the window's XAML has been
        /// loaded, so this must run after that point or the first assignment dereferences null.
        /// Each line writes one property on one button and nothing is read back, so the order of
        /// lines has no effect except where the same button is written twice.
        /// </summary>
        private void InitRaltetecBaseTools() {
            #region 绑定图元工具栏

            //拖动
            btnDragTool.GBaseToolType = "GDragTool";

            //选择
            btnSelectorTool.GBaseToolType = "GRecSelectTool";

            //单键
            btnSingleBond.GBaseToolType = "GSingleBondTool";
            //双键
            btnDoubleBond.GBaseToolType = "GDoubleBondTool";
            //三键
            btnTripleBond.GBaseToolType = "GTripleBondTool";
            //空心楔形键
            btnHollowWedgeBond.GBaseToolType = "GHollowWedgeBondTool";

            //楔形键
            btnWedgeBond.GBaseToolType = "GWedgeBondTool";
            //楔形虚线键
            btnHashWedgeBond.GBaseToolType = "GHashWedgeBondTool";

            //输入文本
            btnText.GBaseToolType = "GTextTool";

            //苯环
            btnBenzene.GBaseToolType = "GBenzeneTool";
            //3，4，5，6，7，8元环
            btnCyclopropane.GBaseToolType = "GCyclopropaneTool";
            // Ring size comes from the tool type string itself, and no style property is set.
            // Cyclopentadiene sits inside the three- to eight-membered group under the same
            // comment.
            btnCyclopentadiene.GBaseToolType = "GCyclopentadieneTool";
            btnCyclobutane.GBaseToolType = "GCyclobutaneTool";
            btnCyclopentane.GBaseToolType = "GCyclopentaneTool";
            btnCyclohexane.GBaseToolType = "GCyclohexaneTool";
            btnCycloheptane.GBaseToolType = "GCycloheptaneTool";
            btnCyclooctane.GBaseToolType = "GCyclooctaneTool";

            //粗键工具
            btnUpBond.GBaseToolType = "GBoldBondTool";

            //碳链工具
            btnCarbonChain.GBaseToolType = "GCarbonChainTool";
            //多键工具
            btnMultiBond.GBaseToolType = "GMultiBondTool";
            //箭头工具
            btnArrow.GBaseToolType = "GArrowTool";
            //电荷工具
            btnCharge.GBaseToolType = "GChargePositiveTool";
            //括号工具
            btnBrace.GBaseToolType = "GKDBracketTool";
            //流程图工具
            btnFlowTool.GBaseToolType = "GKDRectTool";
            // FlowStyle is an int property, so enum members are cast. This button gets the same
            // pair as btnFlowRect below (GKDRectTool with SolidBorder), so the top-level flow
            // button behaves like that entry.
            btnFlowTool.FlowStyle = (int)FlowStyleEnum.SolidBorder;

            //左椅式构象
            leftChair.GBaseToolType = "GLeftChairTool";
            //右椅式构象
            rightChair.GBaseToolType = "GRightChairTool";

            //轨道工具
            btnOrbitalTool.GBaseToolType = "GKDOrbitalTool";

            //自由选择工具
            btnLassoSelectTool.GBaseToolType = "GLassoSelectTool";
            //重键子工具
            btnDoubleBondSub.GBaseToolType = "GDoubleBondTool";
            // btnDoubleBondSub shares "GDoubleBondTool" with btnDoubleBond, so the main button and
            // its sub-menu entry select the same tool. The bold and dashed variants have their own
            // tool types.
            btnSubBoldDoubleBond.GBaseToolType = "GBoldDoubleBondTool";
            btnSubDashedDoubleBond.GBaseToolType = "GDashedDoubleBondTool";
            //其它键子工具
            btnSubAnyBond.GBaseToolType = "GAnyBondTool";
            // The other bond variants each carry a distinct tool type and no style value, so
            // adding one needs only a new tool type string.
            btnSingleAromaticBond.GBaseToolType = "GSingleAromaticBondTool";
            btnDoubleEitherBond.GBaseToolType = "GDoubleEitherBondTool";
            btnSingleDoubleBond.GBaseToolType = "GSingleDoubleBondTool";
            btnHashedBond.GBaseToolType = "GHashBondTool";
            btnDashedBond.GBaseToolType = "GDashedBondTool";
            btnDoubleAromaticBond.GBaseToolType = "GDoubleAromaticBondTool";

            // Ionic, hydrogen, dative and wavy bond buttons follow the same pattern: one tool type
            // each and no style property.
            btnIonBond.GBaseToolType = "GIonBondTool";
            btnHydrogenBond.GBaseToolType = "GHydrogenBondTool";
            btnDativeBond.GBaseToolType = "GDativeBondTool";
            btnWavyBond.GBaseToolType = "GWavyBondTool";
            //箭头键子工具
            //反应式箭头           
            btnSoliArrowSmall.GBaseToolType = "GArrowTool";
            // Every arrow button from here on shares "GArrowTool", and only ArrowStyle differs.
            // The numeric suffix follows the size in the button name: btnSolidArrowMedium gets
            // GArrowTool with Solid2, and Large gets Solid3.
            btnSoliArrowSmall.ArrowStyle = ArrowStyle.Solid1;
            btnSolidArrowMedium.GBaseToolType = "GArrowTool";
            btnSolidArrowMedium.ArrowStyle = ArrowStyle.Solid2;
            btnSolidArrowLarge.GBaseToolType = "GArrowTool";
            btnSolidArrowLarge.ArrowStyle = ArrowStyle.Solid3;
            //创建箭矢（仅矢头，无箭身，无双键）
            btnBoldArrowSmall.GBaseToolType = "GArrowTool";
            // SingleBold1 to SingleBold3 follow the same Small, Medium, Large pattern for
            // arrowheads drawn without a shaft.
            btnBoldArrowSmall.ArrowStyle = ArrowStyle.SingleBold1;
            btnBoldArrowMedium.GBaseToolType = "GArrowTool";
            btnBoldArrowMedium.ArrowStyle = ArrowStyle.SingleBold2;
            btnBoldArrowLarge.GBaseToolType = "GArrowTool";
            btnBoldArrowLarge.ArrowStyle = ArrowStyle.SingleBold3;

            btnDashedArrowSmall.GBaseToolType = "GArrowTool";
            // Dashed variants use SingleDashed1 to SingleDashed3 with the same size-to-suffix
            // pairing.
            btnDashedArrowSmall.ArrowStyle = ArrowStyle.SingleDashed1;
            btnDashedArrowMedium.GBaseToolType = "GArrowTool";
            btnDashedArrowMedium.ArrowStyle = ArrowStyle.SingleDashed2;
            btnDashedArrowLarge.GBaseToolType = "GArrowTool";
            btnDashedArrowLarge.ArrowStyle = ArrowStyle.SingleDashed3;
            //创建半箭矢
            btnOneSideArrowLeftSmall.GBaseToolType = "GArrowTool";
            // Buttons named Left map to the Slash styles and buttons named Right map to the
            // AntiSlash styles, each with suffix 1, 2 or 3 by size.
            btnOneSideArrowLeftSmall.ArrowStyle = ArrowStyle.Slash1;
            btnOneSideArrowLeftMedium.GBaseToolType = "GArrowTool";
            btnOneSideArrowLeftMedium.ArrowStyle = ArrowStyle.Slash2;
            btnOneSideArrowLeftLarge.GBaseToolType = "GArrowTool";
            btnOneSideArrowLeftLarge.ArrowStyle = ArrowStyle.Slash3;
            btnOneSideArrowRightSmall.GBaseToolType = "GArrowTool";
            btnOneSideArrowRightSmall.ArrowStyle = ArrowStyle.AntiSlash1;
            btnOneSideArrowRightMedium.GBaseToolType = "GArrowTool";
            btnOneSideArrowRightMedium.ArrowStyle = ArrowStyle.AntiSlash2;
            btnOneSideArrowRightLarge.GBaseToolType = "GArrowTool";
            btnOneSideArrowRightLarge.ArrowStyle = ArrowStyle.AntiSlash3;

            // Resonance, crossed and hashed arrows keep the suffix convention:
            // btnNogoHashArrowLarge gets NogoHashArrow3.
            btnResonanceArrowSmall.GBaseToolType = "GArrowTool";
            btnResonanceArrowSmall.ArrowStyle = ArrowStyle.ResonanceArrow1;
            btnResonanceArrowMedium.GBaseToolType = "GArrowTool";
            btnResonanceArrowMedium.ArrowStyle = ArrowStyle.ResonanceArrow2;
            btnResonanceArrowLarge.GBaseToolType = "GArrowTool";
            btnResonanceArrowLarge.ArrowStyle = ArrowStyle.ResonanceArrow3;
            btnNogoCrossArrowSmall.GBaseToolType = "GArrowTool";
            btnNogoCrossArrowSmall.ArrowStyle = ArrowStyle.NogoCrossArrow1;
            btnNogoCrossArrowMedium.GBaseToolType = "GArrowTool";
            btnNogoCrossArrowMedium.ArrowStyle = ArrowStyle.NogoCrossArrow2;
            btnNogoCrossArrowLarge.GBaseToolType = "GArrowTool";
            btnNogoCrossArrowLarge.ArrowStyle = ArrowStyle.NogoCrossArrow3;
            btnNogoHashArrowSmall.GBaseToolType = "GArrowTool";
            btnNogoHashArrowSmall.ArrowStyle = ArrowStyle.NogoHashArrow1;
            btnNogoHashArrowMedium.GBaseToolType = "GArrowTool";
            btnNogoHashArrowMedium.ArrowStyle = ArrowStyle.NogoHashArrow2;
            btnNogoHashArrowLarge.GBaseToolType = "GArrowTool";
            btnNogoHashArrowLarge.ArrowStyle = ArrowStyle.NogoHashArrow3;
            // Only Medium and Large hollow buttons are configured, with suffixes 2 and 3.
            btnHollowArrowMedium.GBaseToolType = "GArrowTool";
            btnHollowArrowMedium.ArrowStyle = ArrowStyle.HollowArrow2;
            btnHollowArrowLarge.GBaseToolType = "GArrowTool";
            btnHollowArrowLarge.ArrowStyle = ArrowStyle.HollowArrow3;
            //逆合成箭头
            btnRetrosyntheticArrowSmall.GBaseToolType = "GArrowTool";
            // The suffix tracks the size word, not a running count, so the Small retrosynthetic
            // button gets 1 and the Large one gets 3 although only two buttons exist.
            btnRetrosyntheticArrowSmall.ArrowStyle = ArrowStyle.RetrosyntheticArrow1;
            btnRetrosyntheticArrowLarge.GBaseToolType = "GArrowTool";
            btnRetrosyntheticArrowLarge.ArrowStyle = ArrowStyle.RetrosyntheticArrow3;
            //可逆反应箭头
            btnEquilibriumArrowSmall.GBaseToolType = "GArrowTool";
            // The equilibrium and unbalanced-equilibrium sets each map Small, Medium and Large to
            // suffixes 1, 2 and 3.
            btnEquilibriumArrowSmall.ArrowStyle = ArrowStyle.EquilibriumArrow1;
            btnEquilibriumArrowMedium.GBaseToolType = "GArrowTool";
            btnEquilibriumArrowMedium.ArrowStyle = ArrowStyle.EquilibriumArrow2;
            btnEquilibriumArrowLarge.GBaseToolType = "GArrowTool";
            btnEquilibriumArrowLarge.ArrowStyle = ArrowStyle.EquilibriumArrow3;
            btnUnbalancedEquilibriumArrowSmall.GBaseToolType = "GArrowTool";
            btnUnbalancedEquilibriumArrowSmall.ArrowStyle = ArrowStyle.UnbalancedEquilibriumArrow1;
            btnUnbalancedEquilibriumArrowMedium.GBaseToolType = "GArrowTool";
            btnUnbalancedEquilibriumArrowMedium.ArrowStyle = ArrowStyle.UnbalancedEquilibriumArrow2;
            btnUnbalancedEquilibriumArrowLarge.GBaseToolType = "GArrowTool";
            btnUnbalancedEquilibriumArrowLarge.ArrowStyle = ArrowStyle.UnbalancedEquilibriumArrow3;
            //箭头图形
            //反应式箭头
            btnAcwArrow90.GBaseToolType = "GArrowTool";
            // For the curved arrows the angle in the button name matches the angle in the enum
            // member. For example, btnAccwArrow180 gets AccwArrow180SoildArrow.
            btnAcwArrow90.ArrowStyle = ArrowStyle.AcwArrow90SoildArrow;
            btnAcwArrow120.GBaseToolType = "GArrowTool";
            btnAcwArrow120.ArrowStyle = ArrowStyle.AcwArrow120SoildArrow;
            btnAcwArrow180.GBaseToolType = "GArrowTool";
            btnAcwArrow180.ArrowStyle = ArrowStyle.AcwArrow180SoildArrow;
            btnAcwArrow270.GBaseToolType = "GArrowTool";
            btnAcwArrow270.ArrowStyle = ArrowStyle.AcwArrow270SoildArrow;
            btnAccwArrow90.GBaseToolType = "GArrowTool";
            btnAccwArrow90.ArrowStyle = ArrowStyle.AccwArrow90SoildArrow;
            btnAccwArrow120.GBaseToolType = "GArrowTool";
            btnAccwArrow120.ArrowStyle = ArrowStyle.AccwArrow120SoildArrow;
            btnAccwArrow180.GBaseToolType = "GArrowTool";
            btnAccwArrow180.ArrowStyle = ArrowStyle.AccwArrow180SoildArrow;
            btnAccwArrow270.GBaseToolType = "GArrowTool";
            btnAccwArrow270.ArrowStyle = ArrowStyle.AccwArrow270SoildArrow;
            //箭矢（无箭身）
            btnAcwSingleArrow90.GBaseToolType = "GArrowTool";
            // Shaftless single-head curved variants follow the same angle-for-angle pairing as the
            // solid set above.
            btnAcwSingleArrow90.ArrowStyle = ArrowStyle.AcwSingleArrow90SingleArrow;
            btnAcwSingleArrow120.GBaseToolType = "GArrowTool";
            btnAcwSingleArrow120.ArrowStyle = ArrowStyle.AcwSingleArrow120SingleArrow;
            btnAcwSingleArrow180.GBaseToolType = "GArrowTool";
            btnAcwSingleArrow180.ArrowStyle = ArrowStyle.AcwSingleArrow180SingleArrow;
            btnAcwSingleArrow270.GBaseToolType = "GArrowTool";
            btnAcwSingleArrow270.ArrowStyle = ArrowStyle.AcwSingleArrow270SingleArrow;
            btnAccwSingleArrow90.GBaseToolType = "GArrowTool";
            btnAccwSingleArrow90.ArrowStyle = ArrowStyle.AccwSingleArrow90SingleArrow;
            btnAccwSingleArrow120.GBaseToolType = "GArrowTool";
            btnAccwSingleArrow120.ArrowStyle = ArrowStyle.AccwSingleArrow120SingleArrow;
            btnAccwSingleArrow180.GBaseToolType = "GArrowTool";
            btnAccwSingleArrow180.ArrowStyle = ArrowStyle.AccwSingleArrow180SingleArrow;
            btnAccwSingleArrow270.GBaseToolType = "GArrowTool";
            btnAccwSingleArrow270.ArrowStyle = ArrowStyle.AccwSingleArrow270SingleArrow;
            //无箭身的双头箭矢
            btnTwoHeadedArrow90.GBaseToolType = "GArrowTool";
            // Two-headed variants pair the button angle with the enum angle: 90, 120, 180 and 270.
            btnTwoHeadedArrow90.ArrowStyle = ArrowStyle.TwoHeadedArrow90;
            btnTwoHeadedArrow120.GBaseToolType = "GArrowTool";
            btnTwoHeadedArrow120.ArrowStyle = ArrowStyle.TwoHeadedArrow120;
            btnTwoHeadedArrow180.GBaseToolType = "GArrowTool";
            btnTwoHeadedArrow180.ArrowStyle = ArrowStyle.TwoHeadedArrow180;
            btnTwoHeadedArrow270.GBaseToolType = "GArrowTool";
            btnTwoHeadedArrow270.ArrowStyle = ArrowStyle.TwoHeadedArrow270;
            //文本箭头形状反应式直箭头
            btnTextArrowSmall.GBaseToolType = "GArrowTool";
            // Text-arrow buttons use Small, Middle and Big in their names, and these map to
            // suffixes 1, 2 and 3.
            btnTextArrowSmall.ArrowStyle = ArrowStyle.TextArrow1;
            btnTextArrowMiddle.GBaseToolType = "GArrowTool";
            btnTextArrowMiddle.ArrowStyle = ArrowStyle.TextArrow2;
            btnTextArrowBig.GBaseToolType = "GArrowTool";
            btnTextArrowBig.ArrowStyle = ArrowStyle.TextArrow3;
            //文本箭头加粗直箭头
            btnTextBoldArrowSmall.GBaseToolType = "GArrowTool";
            // Bold text arrows: TextBoldArrow1 to TextBoldArrow3 by the same size order.
            btnTextBoldArrowSmall.ArrowStyle = ArrowStyle.TextBoldArrow1;
            btnTextBoldArrowMiddle.GBaseToolType = "GArrowTool";
            btnTextBoldArrowMiddle.ArrowStyle = ArrowStyle.TextBoldArrow2;
            btnTextBoldArrowBig.GBaseToolType = "GArrowTool";
            btnTextBoldArrowBig.ArrowStyle = ArrowStyle.TextBoldArrow3;
            //文本箭头虚线直箭头
            btnTextDashArrowSmall.GBaseToolType = "GArrowTool";
            // Dashed text arrows: TextDashArrow1 to TextDashArrow3 by the same size order.
            btnTextDashArrowSmall.ArrowStyle = ArrowStyle.TextDashArrow1;
            btnTextDashArrowMiddle.GBaseToolType = "GArrowTool";
            btnTextDashArrowMiddle.ArrowStyle = ArrowStyle.TextDashArrow2;
            btnTextDashArrowBig.GBaseToolType = "GArrowTool";
            btnTextDashArrowBig.ArrowStyle = ArrowStyle.TextDashArrow3;

            // btnChargeAdd gets the same tool type as btnCharge above, so both select the
            // positive-charge tool. The remaining charge and radical buttons each get their own
            // type.
            btnChargeAdd.GBaseToolType = "GChargePositiveTool";
            btnChargeSub.GBaseToolType = "GChargeNegativeTool";
            btnCircleChargeAdd.GBaseToolType = "GChgCirclePositiveTool";
            btnCircleChargeSub.GBaseToolType = "GChgCircleNegativeTool";
            btnLonePairChargeTool.GBaseToolType = "GLonePairTool";
            btnRadical.GBaseToolType = "GRadicalTool";
            btnRadicalPositive.GBaseToolType = "GRadicalCationTool";
            btnRadicalNegative.GBaseToolType = "GRadicalAnionTool";

            // The three electron-diagram buttons differ only by tool type string, and no style is
            // set.
            btnElectronDiagramDotCross.GBaseToolType = "GElectronPFTool";
            btnElectronDiagramCrossDot.GBaseToolType = "GElectronFPTool";
            btnElectronDiagramCrossCross.GBaseToolType = "GElectronFFTool";


            //括号工具
            btnBrace.GBaseToolType = "GKDBracketTool";
            // btnBrace's tool type was already set above. Here it also gets its group style. All
            // bracket buttons share "GKDBracketTool", and KDCSGroupStyle is what distinguishes
            // them.
            btnBrace.GCSGroupStyle = KDCSGroupStyle.Paren;
            btnBracketCurve.GBaseToolType = "GKDBracketTool";
            btnBracketCurve.GCSGroupStyle = KDCSGroupStyle.Brace;
            btnBracketCurlybraces.GBaseToolType = "GKDBracketTool";
            btnBracketCurlybraces.GCSGroupStyle = KDCSGroupStyle.Group;
            btnBracketRect.GBaseToolType = "GKDBracketTool";
            btnBracketRect.GCSGroupStyle = KDCSGroupStyle.Paren;
            btnBracketRectTxt.GBaseToolType = "GKDBracketTool";
            btnBracketRectTxt.GCSGroupStyle = KDCSGroupStyle.Superatom;

            //流程图工具
            btnFlowCircle.GBaseToolType = "GKDCircleTool";
            // Flow shapes pick either the circle tool or the rect tool, and the same FlowStyle
            // value is paired with both. Ellipse goes with GKDCircleTool on btnFlowEllipse and
            // with GKDRectTool on btnFlowRoundedrect, so a button is identified by the pair, not
            // by the style alone.
            btnFlowCircle.FlowStyle = (int)FlowStyleEnum.SolidBorder;
            btnFlowEllipse.GBaseToolType = "GKDCircleTool";
            btnFlowEllipse.FlowStyle = (int)FlowStyleEnum.Ellipse;
            btnFlowRoundedrect.GBaseToolType = "GKDRectTool";
            btnFlowRoundedrect.FlowStyle = (int)FlowStyleEnum.Ellipse;
            btnFlowRect.GBaseToolType = "GKDRectTool";
            btnFlowRect.FlowStyle = (int)FlowStyleEnum.SolidBorder;
            btnFlowDsahcircle.GBaseToolType = "GKDCircleTool";
            // Dashed shapes follow the same pairing: DashedBorder for the circle and rect buttons,
            // FlowDashEllipse for the ellipse and rounded-rect buttons.
            btnFlowDsahcircle.FlowStyle = (int)FlowStyleEnum.DashedBorder;
            btnFlowDsahellipse.GBaseToolType = "GKDCircleTool";
            btnFlowDsahellipse.FlowStyle = (int)FlowStyleEnum.FlowDashEllipse;
            btnFlowDsahroundedrect.GBaseToolType = "GKDRectTool";
            btnFlowDsahroundedrect.FlowStyle = (int)FlowStyleEnum.FlowDashEllipse;
            btnFlowDsahrect.GBaseToolType = "GKDRectTool";
            btnFlowDsahrect.FlowStyle = (int)FlowStyleEnum.DashedBorder;
            btnFlowShadowcircle.GBaseToolType = "GKDCircleTool";
            // The shadow set uses ParallelBorder and FlowParallelEllipse, paired across the two
            // tools in the same way as the dashed set.
            btnFlowShadowcircle.FlowStyle = (int)FlowStyleEnum.ParallelBorder;
            btnFlowShadowellipse.GBaseToolType = "GKDCircleTool";
            btnFlowShadowellipse.FlowStyle = (int)FlowStyleEnum.FlowParallelEllipse;
            btnFlowShadowroundedrect.GBaseToolType = "GKDRectTool";
            btnFlowShadowroundedrect.FlowStyle = (int)FlowStyleEnum.FlowParallelEllipse;
            btnFlowShadowrect.GBaseToolType = "GKDRectTool";
            btnFlowShadowrect.FlowStyle = (int)FlowStyleEnum.ParallelBorder;
            btnFlowSolidcircle.GBaseToolType = "GKDCircleTool";
            // The solid set crosses over. btnFlowSolidrect takes FlowFilledCircleBorder and
            // btnFlowSolidroundedrect takes FlowFilledEllipseBorder, the same values used by the
            // solid circle and ellipse buttons.
            btnFlowSolidcircle.FlowStyle = (int)FlowStyleEnum.FlowFilledCircleBorder;
            btnFlowSolidellipse.GBaseToolType = "GKDCircleTool";
            btnFlowSolidellipse.FlowStyle = (int)FlowStyleEnum.FlowFilledEllipseBorder;
            btnFlowSolidrect.GBaseToolType = "GKDRectTool";
            btnFlowSolidrect.FlowStyle = (int)FlowStyleEnum.FlowFilledCircleBorder;
            btnFlowSolidroundedrect.GBaseToolType = "GKDRectTool";
            btnFlowSolidroundedrect.FlowStyle = (int)FlowStyleEnum.FlowFilledEllipseBorder;
            //3D
            btnFlow3Dcircle.GBaseToolType = "GKDCircleTool";
            // The 3D set pairs FlowBundleCircle and BundleStyleFlowEllipse with both tools,
            // following the same crossing pattern.
            btnFlow3Dcircle.FlowStyle = (int)FlowStyleEnum.FlowBundleCircle;
            Flow3Dellipse.GBaseToolType = "GKDCircleTool";
            Flow3Dellipse.FlowStyle = (int)FlowStyleEnum.BundleStyleFlowEllipse;
            btnFlow3Droundedrect.GBaseToolType = "GKDRectTool";
            btnFlow3Droundedrect.FlowStyle = (int)FlowStyleEnum.BundleStyleFlowEllipse;
            btnFlow3Drect.GBaseToolType = "GKDRectTool";
            btnFlow3Drect.FlowStyle = (int)FlowStyleEnum.FlowBundleCircle;

            // Flow lines and arcs are drawn with "GArrowTool" and tagged with FlowStyle. Several
            // of these values are integer literals rather than FlowStyleEnum members, so
            // renumbering the enum does not carry these buttons along with it.
            btnFlowLine.GBaseToolType = "GArrowTool";
            btnFlowLine.FlowStyle = 55;
            btnFlowArcline.GBaseToolType = "GArrowTool";
            btnFlowArcline.FlowStyle = 57;
            btnFlowBlodline.GBaseToolType = "GArrowTool";
            btnFlowBlodline.FlowStyle = 58;
            btnFlowDashline.GBaseToolType = "GArrowTool";
            btnFlowDashline.FlowStyle = 56;
            btnFlowArc90.GBaseToolType = "GArrowTool";
            btnFlowArc90.FlowStyle = 65;
            btnFlowArc120.GBaseToolType = "GArrowTool";
            // The arc entries mix enum members and literals. The 120-degree solid arc uses an enum
            // member, while the 90-degree solid and 120-degree dashed arcs use literals.
            btnFlowArc120.FlowStyle = (int)FlowStyleEnum.FlowArc120;
            btnFlowArc180.GBaseToolType = "GArrowTool";
            btnFlowArc180.FlowStyle = (int)FlowStyleEnum.FlowArc180;
            btnFlowArc270.GBaseToolType = "GArrowTool";
            btnFlowArc270.FlowStyle = (int)FlowStyleEnum.FlowArc270;
            btnFlowDasharc90.GBaseToolType = "GArrowTool";
            btnFlowDasharc90.FlowStyle = (int)FlowStyleEnum.FlowDashArc90;
            btnFlowDasharc120.GBaseToolType = "GArrowTool";
            btnFlowDasharc120.FlowStyle = 64;
            btnFlowDasharc180.GBaseToolType = "GArrowTool";
            btnFlowDasharc180.FlowStyle = (int)FlowStyleEnum.FlowDashArc180;
            btnFlowDasharc270.GBaseToolType = "GArrowTool";
            btnFlowDasharc270.FlowStyle = (int)FlowStyleEnum.FlowDashArc270;


            // These buttons get only a tool type, with no style property.
            btnSup.GBaseToolType = "GSUPTool";

            btnRTool.GBaseToolType = "GRTool";

            //轨道
            btnOrbitalCircle.GBaseToolType = "GKDOrbitalTool";
            // Orbital buttons share "GKDOrbitalTool" and are told apart by OrbitalStyle, an int
            // cast from KDOrbitalType. btnOrbitalTool above receives no OrbitalStyle in this
            // method.
            btnOrbitalCircle.OrbitalStyle = (int)KDOrbitalType.Circle;
            btnOrbital3Dcircle.GBaseToolType = "GKDOrbitalTool";
            btnOrbital3Dcircle.OrbitalStyle = (int)KDOrbitalType.Dots3DCircle;
            btnOrbitalSolidcircle.GBaseToolType = "GKDOrbitalTool";
            btnOrbitalSolidcircle.OrbitalStyle = (int)KDOrbitalType.SolidCircle;
            btnOrbitalEllipse.GBaseToolType = "GKDOrbitalTool";
            btnOrbitalEllipse.OrbitalStyle = (int)KDOrbitalType.Ellipse;
            btnOrbital3Dellipse.GBaseToolType = "GKDOrbitalTool";
            btnOrbital3Dellipse.OrbitalStyle = (int)KDOrbitalType.Dots3DEllipse;
            btnOrbitalSolidellipse.GBaseToolType = "GKDOrbitalTool";
            btnOrbitalSolidellipse.OrbitalStyle = (int)KDOrbitalType.SolidEllipse;
            btnOrbitalSingle.GBaseToolType = "GKDOrbitalTool";
            btnOrbitalSingle.OrbitalStyle = (int)KDOrbitalType.Single;
            btnOrbital3DSingle.GBaseToolType = "GKDOrbitalTool";
            btnOrbital3DSingle.OrbitalStyle = (int)KDOrbitalType.Dots3D;
            btnOrbitalSolidSingle.GBaseToolType = "GKDOrbitalTool";
            btnOrbitalSolidSingle.OrbitalStyle = (int)KDOrbitalType.SolidSingle;
            btnOrbital3DDouble.GBaseToolType = "GKDOrbitalTool";
            btnOrbital3DDouble.OrbitalStyle = (int)KDOrbitalType.Dots3DDouble;
            btnOrbitalSolidDouble.GBaseToolType = "GKDOrbitalTool";
            btnOrbitalSolidDouble.OrbitalStyle = (int)KDOrbitalType.SolidDouble;
            btnOrbital3DSmallDouble.GBaseToolType = "GKDOrbitalTool";
            btnOrbital3DSmallDouble.OrbitalStyle = (int)KDOrbitalType.Dots3DSmallDouble;
            btnOrbitalSolidSmallDouble.GBaseToolType = "GKDOrbitalTool";
            btnOrbitalSolidSmallDouble.OrbitalStyle = (int)KDOrbitalType.SolidSmallDouble;
            btnOrbital3DBigDouble.GBaseToolType = "GKDOrbitalTool";
            btnOrbital3DBigDouble.OrbitalStyle = (int)KDOrbitalType.Dots3DBigDouble;
            btnOrbitalSolidBigDouble.GBaseToolType = "GKDOrbitalTool";
            btnOrbitalSolidBigDouble.OrbitalStyle = (int)KDOrbitalType.SolidBigDouble;
            btnOrbital3DFour.GBaseToolType = "GKDOrbitalTool";
            btnOrbital3DFour.OrbitalStyle = (int)KDOrbitalType.Dots3DFour;
            btnOrbitalSoildFour.GBaseToolType = "GKDOrbitalTool";
            btnOrbitalSoildFour.OrbitalStyle = (int)KDOrbitalType.SolidFour;
            btnOrbital3DThree.GBaseToolType = "GKDOrbitalTool";
            btnOrbital3DThree.OrbitalStyle = (int)KDOrbitalType.Dots3DThree;
            btnOrbitalSoildThree.GBaseToolType = "GKDOrbitalTool";
            btnOrbitalSoildThree.OrbitalStyle = (int)KDOrbitalType.SolidThree;
            // The name order is reversed here. btnOrbitalThree3D maps to Dots3DNegativeThree and
            // btnOrbitalThreeSoild maps to SolidNegativeThree, unlike btnOrbital3DThree above,
            // which maps to Dots3DThree.
            btnOrbitalThree3D.GBaseToolType = "GKDOrbitalTool";
            btnOrbitalThree3D.OrbitalStyle = (int)KDOrbitalType.Dots3DNegativeThree;
            btnOrbitalThreeSoild.GBaseToolType = "GKDOrbitalTool";
            btnOrbitalThreeSoild.OrbitalStyle = (int)KDOrbitalType.SolidNegativeThree;

            #endregion
        }

        /// <summary>
        /// Reads the palette singleton's Pid directly, so it throws if no palette instance exists.
        /// SetCopySmiles checks the instance before reaching this.
        /// </summary>
        private bool IsExistsElementsOnPalette {
            // Yields true when KDPaletteUtil.Empty reports that the current palette is not empty.
            get {
                return !KDPaletteUtil.Empty(TalleFen.RalteTecPalette.Instance.Pid);
            }
        }

        /// <summary>
        /// True only when a login window has been created and its Visibility is exactly Visible. A
        /// Hidden or Collapsed window, or no window at all, gives false.
        /// </summary>
        public bool LoginWindowVisible {
            get {
                if (loginWindow != null && loginWindow.Visibility == System.Windows.Visibility.Visible) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns true when the caller may go on with an operation that needs content. On the SUP
        /// path it can create an empty SUP model as a side effect. When showMsg is false, the
        /// non-SUP path always returns true, even for an empty palette.
        /// </summary>
        private bool ShowNoElementsMessage(Boolean showMsg) {

            // Looks up the wrapper for the current palette by Pid in allDrawPalettes. SUP palettes
            // are judged by SUP save state instead of element presence.
            if (allDrawPalettes[TalleFen.RalteTecPalette.Instance.Pid].PaletteType == PaletteWrapperType.SupPalette) {

                if (EditSupModel == null) {//如果是空的sup

                    // With no SUP model being edited and saving enabled, a new empty SUP is
                    // created and the method returns false, so the current operation stops after
                    // that creation.
                    if (SaveEnable()) {//现在这步操作使得保存可使用，哪么新建一个空的sup
                        addNewSup(true);

                        return false;
                    }
                }
                // The emptiness message appears only when the caller asked for it. With showMsg
                // false and SUP saving disabled, the method falls through to true.
                if (SUPSaveEnable() == false && showMsg) {
                    ViewLogic.ShowMessage(this, (string)this.FindResource("gPaletteNoStructural"));
                 
                    return false;
                }
                return true;
            }

            // Non-SUP palettes: the method returns false and shows the resource-based notice only
            // when the palette is empty and showMsg is true.
            if (IsExistsElementsOnPalette == false && showMsg) {
                ViewLogic.ShowMessage(this, (string)this.FindResource("gPaletteNoStructural"));
                return false;
            }
            return true;
        }

        //查查图层存不存在，不存在就弹出提示
        private bool CheckPaletteInstanceAndNotice() {
            // The return value is inverted relative to the method name: true means no palette
            // instance exists and the notice has already been shown.
            bool noPalette = false;
            if (TalleFen.RalteTecPalette.Instance == null) {
                noPalette = true;
                this.ShowMessage((string)this.FindResource("dswNoGpalette"));
            }
            return noPalette;
        }

        /// <summary>
        /// The alignment wrappers are static and perform no palette-instance check. Each one
        /// forwards a single KDAlignType value to KDPaletteUtil.SetAlignType.
        /// </summary>
        public static void SetAlignTop() {
            KDPaletteUtil.SetAlignType(KDAlignType.Top, "");
        }

        public static void SetAlignBottom() {
            KDPaletteUtil.SetAlignType(KDAlignType.Bottom, "");
        }

        public static void SetTopBottomCenterAlign() {
            KDPaletteUtil.SetAlignType(KDAlignType.Vcenter, "");
        }

        public static void SetLeftRightMidAlign() {
            KDPaletteUtil.SetAlignType(KDAlignType.Hcenter, "");
        }

        public static void SetAlignLeft() {
            KDPaletteUtil.SetAlignType(KDAlignType.Left, "");
        }

        public static void SetAlignRight() {
            KDPaletteUtil.SetAlignType(KDAlignType.Right, "");
        }

        /// <summary>
        /// DistributeAll goes through the same SetAlignType entry point as the edge and center
        /// alignments.
        /// </summary>
        public static void SetAutoDistribution() {
            KDPaletteUtil.SetAlignType(KDAlignType.DistributeAll, "");
        }

        /// <summary>
        /// Z-order changes also use SetAlignType, with FrontTop or FrontBottom.
        /// </summary>
        public static void SetZTop() {
            KDPaletteUtil.SetAlignType(KDAlignType.FrontTop, "");
        }

        public static void SetZBottom() {
            KDPaletteUtil.SetAlignType(KDAlignType.FrontBottom, "");
        }

        /// <summary>
        /// Horizontal and vertical mirroring use the CenterSymmetric align types through the same
        /// call.
        /// </summary>
        public static void SetHorizontalMirrorFlip() {
            KDPaletteUtil.SetAlignType(KDAlignType.CenterSymmetricHorizontal, "");
        }

        public static void SetVerticalMirrorFlip() {
            KDPaletteUtil.SetAlignType(KDAlignType.CenterSymmetricVertical, "");
        }

        /// <summary>
        /// Copies only when a palette exists, it has elements and something is selected. Any failed
        /// check returns without touching the clipboard.
        /// </summary>
        public void SetCopySmiles() {
            if (TalleFen.RalteTecPalette.Instance == null) {
                return;
            }
            if (!IsExistsElementsOnPalette) {
                return;
            }
            if (!KDPaletteUtil.IsSelectedElements("")) {
                return;
            }
            // The selection's JSON goes to the conversion library. The returned native string
            // pointer is read by IntPtrToStringUniString and deserialized into KDDataJsonModel.
            KDDataJsonModel jsonModel = JsonConvert.DeserializeObject<KDDataJsonModel>(KDDataLibUtil.ConvertKDJson2Smiles(KDPaletteUtil.GetSelectedElementsJson("")).IntPtrToStringUniString());
            // A null or empty Smiles leaves the clipboard unchanged.
            if (jsonModel.Smiles != null && jsonModel.Smiles.Length > 0) {
                Clipboard.SetDataObject(jsonModel.Smiles);
            }
        }

        /// <summary>
        /// Unlike SetCopySmiles, this checks only for a palette instance before converting the
        /// selection. It copies the Content field of the deserialized reply.
        /// </summary>
        public static void SetCopyMOLV2000() {
            if (TalleFen.RalteTecPalette.Instance == null) {
                return;
            }
            // The five boolean flags are identical in the V2000 and V3000 variants. Only the
            // KDFileType argument differs between them.
            Clipboard.SetDataObject(JsonConvert.DeserializeObject<KDDataJsonModel>(KDDataLibUtil.ConvertKDJson2FileContent(KDPaletteUtil.GetSelectedElementsJson(""), (int)KDFileType.Molfile,
                false, false,
                false, true, false).IntPtrToStringUniString()).Content);
        }

        /// <summary>
        /// Same pipeline as SetCopyMOLV2000, with the Molfile3000 file type.
        /// </summary>
        public static void SetCopyMOLV3000() {
            if (TalleFen.RalteTecPalette.Instance == null) {
                return;
            }
            Clipboard.SetDataObject(JsonConvert.DeserializeObject<KDDataJsonModel>(KDDataLibUtil.ConvertKDJson2FileContent(KDPaletteUtil.GetSelectedElementsJson(""), (int)KDFileType.Molfile3000,
                 false, false,
                 false, true, false).IntPtrToStringUniString()).Content);
        }
        //点击工具栏IUPAC name   2.8.2

        private bool SmileToNameing { get; set; }
        /// <summary>
        /// Does not copy anything. It shows a non-modal MessageWindow with the IUPACEnableTip
        /// resource text, owned by and centered on this window. Dispatcher.Invoke runs the lambda
        /// on the UI thread and blocks the caller until it completes.
        /// </summary>
        public void SetCopyIUPACName() {
            Dispatcher.Invoke(() => {
                var messageWindow = new MessageWindow(this.FindResource("IUPACEnableTip").ToString(), -1) { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner, FontSize = 14 };
                messageWindow.Show();
            });
        }
        //   StructureToIUPACName 非事件，用于copy  结构到 IUPAC name
        public void StructureToIUPACName() {
            // Shows the same notice window as SetCopyIUPACName, through the same UI-thread
            // dispatch.
            Dispatcher.Invoke(() => {
                var messageWindow = new MessageWindow(this.FindResource("IUPACEnableTip").ToString(), -1) { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner, FontSize = 14 };
                messageWindow.Show();
            });
        }

        //显示手性
        public void ShowChirlity() {
            // Returns silently when no palette instance exists, before any permission check.
            if (TalleFen.RalteTecPalette.Instance == null) {
                return;
            }
            //判断权限
            if (PermissionManager.CheckShowChirlityPermission(this)) {
                KDPaletteUtil.ShowChirlity("");
            }
        }
        //关闭手性
        public void CloseChirlity() {
            // Returns silently when no palette instance exists.
            if (TalleFen.RalteTecPalette.Instance == null) {
                return;
            }
            //判断权限
            if (PermissionManager.CheckCloseChirlityPermission(this)) {
                KDPaletteUtil.CloseChirlity("");
            }
        }
    }
}
