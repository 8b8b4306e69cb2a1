using System;
using System.ComponentModel;
using DalroVio.Serialization;

namespace DalroVio.Audio.Common.Filters.Enums
{
    /// <summary>
    /// Every non-empty value carries the top bit 0x80000000, so only Empty is zero. Test single
    /// flags with a mask that drops that bit, or Flat matches every value.
    /// </summary>
    [Flags]
    [VersionAgnosticSerializable]
    [TypeMigratedFrom("DalroVio.Audio.Common", "DalroVio.Audio.Common.Equalizers.Filters.DualRaisedCosineShelfType")]
    public enum DualRaisedCosineShelfType : uint
    {
        [Description("Filter is empty")]
        Empty = 0x00000000,
        [Description("Filter is flat")]
        Flat = 0x80000000,

        // BitMap
        [Description("Shelf A is enabled")]
        ShelfAEnabled = 0x80000001,
        [Description("Shelf A is low shelf")]
        ShelfAIsLowShelf = 0x80000002,
        [Description("Shelf B is enabled")]
        ShelfBEnabled = 0x80000004,
        [Description("Shelf B is low shelf")]
        ShelfBIsLowShelf = 0x80000008,
        // Link Control
        [Description("Shelf B type value linked to shelf A type value")]
        ShelfTypeLinked = 0x80000010,
        [Description("Gain B is linked to gain A")]
        GainLinked = 0x80000020,
        [Description("Gain B is linked to the opposite of gain A")]
        GainLinkedToOpposite = 0x80000060,
        [Description("Slope B is linked to slope A")]
        SlopeLinked = 0x80000080,
        // Optimize filter control
        [Description("Frequency B is computed using shelf A parameters")]
        ComputeFrequencyB = 0x80000100,

        /// <summary>
        /// MesaFilter works out to 0x80000075: both shelves on, type linked, gain B mirrored from
        /// A.
        /// </summary>
        [Description("MESA filter")]
        MesaFilter = ShelfAEnabled | ShelfBEnabled | ShelfTypeLinked | GainLinkedToOpposite,
        /// <summary>
        /// RaisedCosineFilter adds SlopeLinked and ComputeFrequencyB to the MESA bits, giving
        /// 0x800001F5.
        /// </summary>
        [Description("Raised-cosine filter")]
        RaisedCosineFilter = ShelfAEnabled | ShelfBEnabled | ShelfTypeLinked | GainLinkedToOpposite | SlopeLinked | ComputeFrequencyB,
        [Description("Raised-cosine high-shelf filter")]
        HighShelfFilter = ShelfAEnabled,
        [Description("Raised-cosine low-shelf filter")]
        LowShelfFilter = ShelfAEnabled | ShelfAIsLowShelf,
        /// <summary>
        /// The boundary values set bit 0x10000, which no named flag covers; the low variant is the
        /// high variant plus ShelfAIsLowShelf.
        /// </summary>
        [Description("Raised-cosine high-shelf boundary filter")]
        HighBoundaryShelfFilter = 0x80010001,
        [Description("Raised-cosine low-shelf boundary filter")]
        LowBoundaryShelfFilter = 0x80010003,

        // Members the newer equalizer version (061 DalroVio.Audio.Common.Equalizers) names; an alias where it names an existing value.
        [Description("Raised-cosine low-shelf filter, gain up")]
        LowShelfUp = LowShelfFilter | 0x00020000,
        [Description("Raised-cosine low-shelf filter, gain down")]
        LowShelfDown = LowShelfFilter | 0x00040000,
        [Description("Shelf A alone, raw")]
        RawA = ShelfAEnabled | 0x00080000,
        [Description("Low cut on shelf A")]
        LowCutA = ShelfAEnabled | ShelfAIsLowShelf | 0x00100000,
        [Description("Optimized raised-cosine filter")]
        Optimized = RaisedCosineFilter | 0x00200000,
        [Description("Raised-cosine band filter with linked shelves")]
        DRCS_RBBB = MesaFilter | 0x00400000,
        [Description("Band filter")]
        Band = ShelfAEnabled | ShelfBEnabled | 0x00800000,
        [Description("Dual low-shelf boundary filter")]
        DualLowShelfBoundary = LowBoundaryShelfFilter | ShelfBEnabled | ShelfBIsLowShelf,
        [Description("Dual high-shelf boundary filter")]
        DualHighShelfBoundary = HighBoundaryShelfFilter | ShelfBEnabled,

        // Named by the operator view's web equalizer; no source gives their values.
        [Description("Raised-cosine low-shelf filter, second depth")]
        LOWSHELF2 = LowShelfFilter | 0x01000000,
        [Description("Raised-cosine low-shelf filter, third depth")]
        LOWSHELF3 = LowShelfFilter | 0x02000000,

        // Members the input-equalizer layers of DalroVio.Audio.Models name (values not given by the sources: one new
        // bit each over the shelf bits they stand for).
        Peaking = RaisedCosineFilter | 0x04000000,
        High = HighShelfFilter | 0x08000000,
        DualShelf = ShelfAEnabled | ShelfBEnabled | 0x10000000,
        LOW_HIGH_PASS = ShelfAEnabled | ShelfAIsLowShelf | ShelfBEnabled | 0x20000000,
        HighPassShelf = ShelfAEnabled | 0x40000000,
        LowPassShelf = ShelfAEnabled | ShelfAIsLowShelf | 0x00000200,

        // Members the XML layer import of 061 (DynamicLayer) names (values not given by the sources: one new bit
        // each over the shelf bits they stand for).
        LP12 = ShelfAEnabled | 0x00000400,
        LP24 = ShelfAEnabled | 0x00000800,
        HP12 = ShelfAEnabled | ShelfAIsLowShelf | 0x00001000,
        HP24 = ShelfAEnabled | ShelfAIsLowShelf | 0x00002000,
        Shelf24 = ShelfAEnabled | ShelfAIsLowShelf | 0x00004000,
        Shelf12 = ShelfAEnabled | ShelfAIsLowShelf | 0x00008000,

        // DalroVio.Audio.Models.DSP4's DSP4 input equalizer names for the boundary shelves.
        LowRaisedCosine = LowBoundaryShelfFilter,
        HighRaisedCosine = HighBoundaryShelfFilter,

        // DalroVio.Audio.Models.Windows.Converters's cut-frequency converter's names for the low-shelf and high-shelf filters.
        LowShelf = LowShelfFilter,
        Highshelf = HighShelfFilter,

        // Members DalroVio.Audio.Common.Windows's cut-frequency converter and slope template selector name (values not given by the
        // sources, numbered on from the last member).
        LOW_PASS_STANDARD = 0x80008004,
        LOW_PASS_LINKWITZ = 0x80008005,
        LowpassAndTrimmer = 0x80008006,
        HighpassAndEq = 0x80008007,
        LowCutInvRelGrave2,

        // Members DalroVio.Audio.Models.KSeries.UI's slope template selector names (values not given by the sources:
        // numbered on from the last member).
        LowPass_Single,
        LowPass_Double,

        // DalroVio.Audio.Models.Groups's group input equalizer: the filters' first type (values not given by the sources:
        // numbered on from the last member).
        Automatic,

        // Members the DSP4 input-equalizer views of DalroVio.Audio.Models.DSP4.UI name (values not given by the sources): the
        // flags are the existing bits that carry their meaning (no free bit is left in the uint), the two
        // boundary types are numbered on from the last member.
        IsBand = ShelfAEnabled | ShelfBEnabled,
        IsSingleFrequency = ComputeFrequencyB,
        SlopeAPositive = ShelfAIsLowShelf,
        SlopeBNegative = ShelfBIsLowShelf,
        Boundary_IIR = Automatic + 1,
        Boundary_FIR = Automatic + 2,

        // DalroVio.Audio.Extensions.GreyBoxes's grey-box helper: the bounded high-pass and low-pass of the input equalizer (values not given by
        // the sources, numbered on from the last member).
        HighPass,
        LowPass,

        // DalroVio.Audio.Controls's shelf-type control: its default and the shelf shapes it keeps (values not given by the sources:
        // numbered on from the last member).
        None,
        Low,
        HighInverted,
        LowHigh,
        LowHighInverted,

        // DalroVio.Audio.Models.Groups's group input-equalizer layer control: the flags it tests (values: the bits DalroVio.Audio.Models.KSeries.UI's layer control
        // tests for the same decisions, 0x4, 0x100, 0x2, 0x8).
        ShelfB = ShelfBEnabled,
        Notch = ComputeFrequencyB,
        HighPassA = ShelfAIsLowShelf,
        LowPassB = ShelfBIsLowShelf

    }


}
