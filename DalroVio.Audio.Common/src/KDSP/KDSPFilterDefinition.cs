/*
 * Defines numeric codes for base filter kinds, for which of two shelves is meant, for a bit mask
 * of dual-shelf options and for named filter definitions, each with readable Description text.
 */
using System.ComponentModel;

namespace DalroVio.Audio.Common.KDSP
{
    /// <summary>
    /// Contains restrictions for the base filter type enum.
    /// </summary>
    public enum BaseFilterType : uint
    {
        [Description("Empty filter type")]
        Empty = 0,
        [Description("Dual raised-cosine shelf filter type")]
        DualRaisedCosineShelf = 0x80000000,
        [Description("boundary Dual raised-cosine shelf filter type")]
        BoundaryDualRaisedCosineShelf = 0x00010000,
    }

    /// <summary>
    /// Contains restrictions for the shelf identification enum.
    /// </summary>
    public enum DualRaisedCosineShelfIdentifier : byte
    {
        [Description("The A shelf")]
        A = 0,
        [Description("The B shelf")]
        B = 1,
    }

    /// <summary>
    /// Contains restrictions for the different type of shelf enum.
    /// </summary>
    [System.Flags]
    public enum DualRaisedCosineShelfType : uint
    {
        /// <summary>
        /// Every member carries bit 0x80000000, the same value as
        /// BaseFilterType.DualRaisedCosineShelf, so the low bits hold the options and Flat alone
        /// means none is set.
        /// </summary>
        [Description("Filter is flat")]
        Flat = 0x80000000,
        [Description("Shelf A is enabled")]
        ShelfAEnabled = 0x80000001,
        [Description("Shelf A is low shelf")]
        ShelfAIsLowShelf = 0x80000002,
        [Description("Shelf B is enabled")]
        ShelfBEnabled = 0x80000004,
        [Description("Shelf B is low shelf")]
        ShelfBIsLowShelf = 0x80000008,
        [Description("Shelf B type value linked to shelf A type value")]
        ShelfTypeLinked = 0x80000010,
        [Description("Gain B is linked to gain A")]
        GainLinked = 0x80000020,
        /// <summary>
        /// This value includes the GainLinked bit 0x20 plus 0x40, so a mask with it set also tests
        /// as GainLinked.
        /// </summary>
        [Description("Gain B is linked to the opposite of gain A")]
        GainLinkedToOpposite = 0x80000060,
        [Description("Slope B is linked to slope A")]
        SlopeLinked = 0x80000080,
        [Description("Frequency B is computed using shelf A parameters")]
        ComputeFrequencyB = 0x80000100,

        // MESA
        [Description("MESA filter")]
        MesaFilter = 0x80000075,

        // Raised Cosine
        [Description("Raised-cosine filter")]
        RaisedCosineFilter = 0x800000F5 | 0x80 | 0x100,

        /// <summary>
        /// The combined values above are worked from the option bits: 0x75 is ShelfAEnabled,
        /// ShelfBEnabled, ShelfTypeLinked and GainLinkedToOpposite, and the raised-cosine value
        /// comes to 0x800001F5 by adding SlopeLinked and ComputeFrequencyB. HighShelfFilter equals
        /// ShelfAEnabled, and LowShelfFilter adds ShelfAIsLowShelf.
        /// </summary>
        [Description("Raised-cosine high-shelf filter")]
        HighShelfFilter = 0x80000001,
        [Description("Raised-cosine low-shelf filter")]
        LowShelfFilter = 0x80000003,
        /// <summary>
        /// Boundary variants add 0x00010000, the BoundaryDualRaisedCosineShelf base value, to the
        /// matching shelf code.
        /// </summary>
        [Description("Raised-cosine high-shelf boundary filter")]
        HighBoundaryShelfFilter = 0x80010001,
        [Description("Raised-cosine low-shelf boundary filter")]
        LowBoundaryShelfFilter = 0x80010003,
    }

    /// <summary>
    /// Undefined is zero, so a default value of this enum reads as Undefined.
    /// </summary>
    public enum FiltersDefinition : short
    {
        [Description("Undefined")]
        Undefined = 0,
        [Description("Garsalin")]
        Garsalin = 1,
        [Description("XTA")]
        XTA = 2,
        [Description("Symmetric BSS")]
        SymmetricBSS = 3,
        [Description("Asymmetric BSS")]
        AsymmetricBSS = 4,
        [Description("Constant DBX")]
        ConstantDBX = 5,
        [Description("Adaptive DBX")]
        AdaptiveDBX = 6,
        [Description("Lake")]
        Lake = 7,
        [Description("Crown")]
        Crown = 8
    }
}
