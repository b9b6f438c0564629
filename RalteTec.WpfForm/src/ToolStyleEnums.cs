namespace RalteTec.WpfForm
{
    /// <summary>
    /// Arrow variants of the arrow tool; the number is the tool parameter SetBaseTool hands the engine.
    /// </summary>
    public enum ArrowStyle
    {
        /// <summary>
        /// Values are explicit and run from 0 to 62 without gaps. Renumbering or reordering changes
        /// what any stored or passed number means.
        /// </summary>
        Solid1 = 0,
        Solid2 = 1,
        Solid3 = 2,
        SingleBold1 = 3,
        SingleBold2 = 4,
        SingleBold3 = 5,
        SingleDashed1 = 6,
        SingleDashed2 = 7,
        SingleDashed3 = 8,
        /// <summary>
        /// The numeric suffix in a name is not tied to the value. There is no HollowArrow1, so this
        /// family starts at 9.
        /// </summary>
        HollowArrow2 = 9,
        HollowArrow3 = 10,
        TwoHeadedArrow90 = 11,
        TwoHeadedArrow120 = 12,
        TwoHeadedArrow180 = 13,
        TwoHeadedArrow270 = 14,
        EquilibriumArrow1 = 15,
        EquilibriumArrow2 = 16,
        EquilibriumArrow3 = 17,
        UnbalancedEquilibriumArrow1 = 18,
        UnbalancedEquilibriumArrow2 = 19,
        UnbalancedEquilibriumArrow3 = 20,
        ResonanceArrow1 = 21,
        ResonanceArrow2 = 22,
        ResonanceArrow3 = 23,
        RetrosyntheticArrow1 = 24,
        /// <summary>
        /// RetrosyntheticArrow3 comes right after RetrosyntheticArrow1 because no
        /// RetrosyntheticArrow2 exists.
        /// </summary>
        RetrosyntheticArrow3 = 25,
        NogoCrossArrow1 = 26,
        NogoCrossArrow2 = 27,
        NogoCrossArrow3 = 28,
        NogoHashArrow1 = 29,
        NogoHashArrow2 = 30,
        NogoHashArrow3 = 31,
        Slash1 = 32,
        Slash2 = 33,
        Slash3 = 34,
        AntiSlash1 = 35,
        AntiSlash2 = 36,
        AntiSlash3 = 37,
        TextArrow1 = 38,
        TextArrow2 = 39,
        TextArrow3 = 40,
        TextBoldArrow1 = 41,
        TextBoldArrow2 = 42,
        TextBoldArrow3 = 43,
        TextDashArrow1 = 44,
        TextDashArrow2 = 45,
        TextDashArrow3 = 46,
        AcwArrow90SoildArrow = 47,
        AcwArrow120SoildArrow = 48,
        AcwArrow180SoildArrow = 49,
        AcwArrow270SoildArrow = 50,
        AccwArrow90SoildArrow = 51,
        AccwArrow120SoildArrow = 52,
        AccwArrow180SoildArrow = 53,
        AccwArrow270SoildArrow = 54,
        AcwSingleArrow90SingleArrow = 55,
        AcwSingleArrow120SingleArrow = 56,
        AcwSingleArrow180SingleArrow = 57,
        AcwSingleArrow270SingleArrow = 58,
        AccwSingleArrow90SingleArrow = 59,
        AccwSingleArrow120SingleArrow = 60,
        AccwSingleArrow180SingleArrow = 61,
        AccwSingleArrow270SingleArrow = 62
    }

    /// <summary>
    /// Shapes of the flow tool (GElementButton.FlowStyle holds the number).
    /// </summary>
    public enum FlowStyleEnum
    {
        /// <summary>
        /// Values run from 0 to 15 without gaps. New shapes must be added at the end to keep
        /// existing numbers.
        /// </summary>
        SolidBorder = 0,
        DashedBorder = 1,
        ParallelBorder = 2,
        Ellipse = 3,
        FlowDashEllipse = 4,
        FlowParallelEllipse = 5,
        FlowFilledCircleBorder = 6,
        FlowFilledEllipseBorder = 7,
        FlowBundleCircle = 8,
        BundleStyleFlowEllipse = 9,
        FlowArc120 = 10,
        FlowArc180 = 11,
        FlowArc270 = 12,
        FlowDashArc90 = 13,
        FlowDashArc180 = 14,
        FlowDashArc270 = 15
    }

    /// <summary>
    /// Orbital shapes of the orbital tool (GElementButton.OrbitalStyle holds the number).
    /// </summary>
    public enum KDOrbitalType
    {
        /// <summary>
        /// Each Solid shape plus 9 gives the Dots3D value of the same shape. For example,
        /// SolidThree is 9 and Dots3DThree is 18, and Dots3D pairs with SolidSingle.
        /// </summary>
        Single = 0,
        Circle = 1,
        Ellipse = 2,
        SolidSingle = 3,
        SolidCircle = 4,
        SolidEllipse = 5,
        SolidDouble = 6,
        SolidSmallDouble = 7,
        SolidBigDouble = 8,
        SolidThree = 9,
        SolidNegativeThree = 10,
        SolidFour = 11,
        Dots3D = 12,
        Dots3DCircle = 13,
        Dots3DEllipse = 14,
        Dots3DDouble = 15,
        Dots3DSmallDouble = 16,
        Dots3DBigDouble = 17,
        Dots3DThree = 18,
        Dots3DNegativeThree = 19,
        Dots3DFour = 20
    }

    /// <summary>
    /// Bracket styles of the group tool.
    /// </summary>
    public enum KDCSGroupStyle
    {
        /// <summary>
        /// Values run from 0 to 3.
        /// </summary>
        Paren = 0,
        Brace = 1,
        Group = 2,
        Superatom = 3
    }
}
