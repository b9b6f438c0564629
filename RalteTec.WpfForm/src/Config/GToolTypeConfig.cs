/*
 * String identifiers for drawing tools, grouped as bonds, carbon rings, chair forms, chain and
 * multi-bond tools, then selection, editing, charge, electron, shape, arrow, text, image, orbital
 * and template tools. Being const, each value is copied into calling code at compile time, so
 * changing one means rebuilding those callers. Most values repeat the field name; the exceptions
 * are noted below, plus the two charge-circle fields, whose values shorten Charge to Chg.
 */
namespace RalteTec.WpfForm.Config
{

    //chemical bond
    /// <summary>
    /// GToolTypeConfig
    /// </summary>
    public static class GToolTypeConfig
    {
        /// <summary>
        /// Bond tools; in this group every value equals its field name.
        /// </summary>
        public const string GAnyBondTool = "GAnyBondTool";
        public const string GBoldBondTool = "GBoldBondTool";
        public const string GBoldDoubleBondTool = "GBoldDoubleBondTool";
        public const string GDashedBondTool = "GDashedBondTool";
        public const string GDashedDoubleBondTool = "GDashedDoubleBondTool";
        public const string GDativeBondTool = "GDativeBondTool";
        public const string GDoubleAromaticBondTool = "GDoubleAromaticBondTool";
        public const string GDoubleBondTool = "GDoubleBondTool";
        public const string GDoubleEitherBondTool = "GDoubleEitherBondTool";
        public const string GHashBondTool = "GHashBondTool";
        public const string GHashWedgeBondTool = "GHashWedgeBondTool";
        public const string GHollowWedgeBondTool = "GHollowWedgeBondTool";
        public const string GHydrogenBondTool = "GHydrogenBondTool";
        public const string GIonBondTool = "GIonBondTool";
        public const string GSingleAromaticBondTool = "GSingleAromaticBondTool";
        public const string GSingleBondTool = "GSingleBondTool";
        public const string GSingleDoubleBondTool = "GSingleDoubleBondTool";
        public const string GTripleBondTool = "GTripleBondTool";
        public const string GWavyBondTool = "GWavyBondTool";
        public const string GWedgeBondTool = "GWedgeBondTool";
        //GCarbonRingTool
        public const string GBenzeneTool = "GBenzeneTool";
        /// <summary>
        /// Ring tools, with GBenzeneTool just above; all values here equal their field names.
        /// </summary>
        public const string GCyclobutaneTool = "GCyclobutaneTool";
        public const string GCycloheptaneTool = "GCycloheptaneTool";
        public const string GCyclohexaneTool = "GCyclohexaneTool";
        public const string GCyclooctaneTool = "GCyclooctaneTool";
        public const string GCyclopentadieneTool = "GCyclopentadieneTool";
        public const string GCyclopentaneTool = "GCyclopentaneTool";
        public const string GCyclopropaneTool = "GCyclopropaneTool";
        //GCarbonChairTool
        public const string GRightChairTool = "GRightChairTool";
        public const string GLeftChairTool = "GLeftChairTool";
        /// <summary>
        /// 碳链工具
        /// </summary>
        public const string GCarbonChainTool = "GCarbonChainTool";
        /// <summary>
        /// 多键工具
        /// </summary>
        public const string GMultiBondTool = "GMultiBondTool";
        /// <summary>
        /// Selection and editing tools; values equal their field names.
        /// </summary>
        public const string GRecSelectTool = "GRecSelectTool";
        public const string GEraserTool = "GEraserTool";
        public const string GDragTool = "GDragTool";
        public const string GLassoSelectTool = "GLassoSelectTool";
        public const string GDuplicateTool = "GDuplicateTool";
        public const string GAtomTool = "GAtomTool";
        public const string GRTool = "GRTool";
        /// <summary>
        /// Value is "GSUPTool", differing in case from the field name, so a case-sensitive
        /// comparison with "GSupTool" fails.
        /// </summary>
        public const string GSupTool = "GSUPTool";
        public const string GChargeNegativeTool = "GChargeNegativeTool";
        public const string GChargePositiveTool = "GChargePositiveTool";
        /// <summary>
        /// 负电荷环
        /// </summary>
        public const string GChargeCircleNegativeTool = "GChgCircleNegativeTool";
        /// <summary>
        /// 正电荷环
        /// </summary>
        public const string GChargeCirclePositiveTool = "GChgCirclePositiveTool";
        /// <summary>
        /// Lone-pair and radical tools; values equal their field names.
        /// </summary>
        public const string GLonePairTool = "GLonePairTool";
        public const string GRadicalAnionTool = "GRadicalAnionTool";
        public const string GRadicalCationTool = "GRadicalCationTool";
        public const string GRadicalTool = "GRadicalTool";
        /// <summary>
        /// These three electron fields hold values that do not follow their names
        /// ("GElectronPFTool", "GElectronFPTool", "GElectronFFTool"); match on the field, not on a
        /// string built from its name.
        /// </summary>
        public const string GElectronDotCrossTool = "GElectronPFTool";
        public const string GElectronCrossDotTool = "GElectronFPTool";
        public const string GElectronDoubleCrossTool = "GElectronFFTool";
        public const string GKDBracketTool = "GKDBracketTool";
        /// <summary>
        /// The two Flow shape fields hold KD-prefixed values, "GKDCircleTool" and "GKDRectTool", so
        /// searching stored text for the field names finds nothing.
        /// </summary>
        public const string GFlowCircleTool = "GKDCircleTool";
        public const string GFlowRectTool = "GKDRectTool";
        public const string GFlowTool = "GFlowTool";
        public const string GArrowTool = "GArrowTool";
        public const string GTextTool = "GTextTool";
        public const string GImageTool = "GImageTool";
        /// <summary>
        /// Value is "GKDOrbitalTool" rather than the field name.
        /// </summary>
        public const string GOrbitalTool = "GKDOrbitalTool";
        public const string GChemTemplateTool = "GChemTemplateTool";
    }
}
