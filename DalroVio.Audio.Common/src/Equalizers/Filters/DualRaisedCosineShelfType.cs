namespace DalroVio.Audio.Common.Equalizers.Filters
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// The XTA's dual raised-cosine shelf type.
    /// </summary>
    [Flags]
    public enum DualRaisedCosineShelfType : uint
    {
        /// <summary>
        /// The empty filter.
        /// </summary>
        [Description("Filter is empty")]
        Empty = 0x00000000,
        /// <summary>
        /// Flat, not used, 
        /// </summary>
        [Description("Filter is flat")]
        Flat = 0x80000000,
        /// <summary>
        /// Shelve A enabled.
        /// </summary>
        [Description("Shelf A is enabled")]
        ShelfAEnabled = 0x80000001,
        /// <summary>
        /// Low-shelve A enabled.
        /// </summary>
        [Description("Shelf A is low shelf")]
        ShelfAIsLowShelf = 0x80000002,
        /// <summary>
        /// Shelve B enable.
        /// </summary>
        [Description("Shelf B is enabled")]
        ShelfBEnabled = 0x80000004,
        /// <summary>
        /// Low-shelve B enabled.
        /// </summary>
        [Description("Shelf B is low shelf")]
        ShelfBIsLowShelf = 0x80000008,
        /// <summary>
        /// Shelve B type value linked to Shelve A value.
        /// </summary>
        [Description("Shelf B type value linked to shelf A type value")]
        ShelfTypeLinked = 0x80000010,
        /// <summary>
        /// Gain B is linked to gain A.
        /// </summary>
        [Description("Gain B is linked to gain A")]
        GainLinked = 0x80000020,
        /// <summary>
        /// Gain B is linked to the opposite of gain A.
        /// </summary>
        [Description("Gain B is linked to the opposite of gain A")]
        GainLinkedToOpposite = 0x80000060,
        /// <summary>
        /// Slope B is linked to slope A.
        /// </summary>
        [Description("Slope B is linked to slope A")]
        SlopeLinked = 0x80000080,
        /// <summary>
        /// Frequency B is computed from frequency A, gain and slope.
        /// </summary>
        [Description("Frequency B is computed using shelf A parameters")]
        ComputeFrequencyB = 0x80000100,
        /// <summary>
        /// Mesa filter
        /// </summary>
        [Description("MESA filter")]
        MesaFilter = DualRaisedCosineShelfType.Flat | DualRaisedCosineShelfType.GainLinkedToOpposite |
                     DualRaisedCosineShelfType.ShelfTypeLinked | DualRaisedCosineShelfType.ShelfBEnabled |
                     DualRaisedCosineShelfType.ShelfAEnabled,
        /// <summary>
        /// The dual raised-cosine filter
        /// </summary>
        [Description("Raised-cosine filter")]
        RaisedCosineFilter = DualRaisedCosineShelfType.Flat | DualRaisedCosineShelfType.ComputeFrequencyB | DualRaisedCosineShelfType.SlopeLinked
                    | DualRaisedCosineShelfType.GainLinkedToOpposite | DualRaisedCosineShelfType.ShelfTypeLinked
                    | DualRaisedCosineShelfType.ShelfBEnabled | DualRaisedCosineShelfType.ShelfAEnabled,
        /// <summary>
        /// The high-shelf filter
        /// </summary>
        [Description("Raised-cosine high-shelf filter")]
        HighShelfFilter = DualRaisedCosineShelfType.ShelfAEnabled,
        /// <summary>
        /// The low-shelf filter
        /// </summary>
        [Description("Raised-cosine low-shelf filter")]
        LowShelfFilter = DualRaisedCosineShelfType.ShelfAIsLowShelf | DualRaisedCosineShelfType.ShelfAEnabled,
        /// <summary>
        /// Every member except Empty carries the 0x80000000 bit, so testing a single flag with
        /// HasFlag also requires that bit. GainLinkedToOpposite (0x60) contains GainLinked (0x20).
        /// This member adds the boundary bit 0x00010000 taken from BaseFilterType, giving
        /// 0x80010001. For comparison, MesaFilter is 0x80000075 and RaisedCosineFilter is
        /// 0x800001F5.
        /// </summary>
        [Description("Raised-cosine high-shelf boundary filter")]
        HighBoundaryShelfFilter = DualRaisedCosineShelfType.ShelfAEnabled | (uint)BaseFilterType.BoundaryDualRaisedCosineShelf,
        /// <summary>
        /// Low-shelf bit plus shelf A enabled plus the boundary bit gives 0x80010003.
        /// </summary>
        [Description("Raised-cosine low-shelf boundary filter")]
        LowBoundaryShelfFilter = DualRaisedCosineShelfType.ShelfAIsLowShelf | DualRaisedCosineShelfType.ShelfAEnabled |
                    (uint)BaseFilterType.BoundaryDualRaisedCosineShelf,
    }
}
