namespace DalroVio.Audio.Common.Equalizers.Filters
{
    using System.ComponentModel;

    /// <summary>
    /// The XTA's base filter type (the mesa filter and the dual raised-cosine shelf filter).
    /// </summary>
    public enum BaseFilterType : uint
    {
        /// <summary>
        /// Empty filter.
        /// </summary>
        [Description("Empty filter type")]
        Empty = 0x00000000,
        /// <summary>
        /// Dual raised-cosine filter type.
        /// </summary>
        [Description("Dual raised-cosine shelf filter type")]
        DualRaisedCosineShelf = 0x80000000,
        /// <summary>
        /// Dual raised-cosine filter type with fixed boundaries.
        /// </summary>
        [Description("boundary Dual raised-cosine shelf filter type")]
        BoundaryDualRaisedCosineShelf = 0x00010000,
    }
}
