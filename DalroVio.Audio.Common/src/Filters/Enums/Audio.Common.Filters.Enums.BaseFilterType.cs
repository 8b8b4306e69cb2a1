using System.ComponentModel;

namespace DalroVio.Audio.Common.Filters.Enums;

/// <summary>
/// Values are 32-bit codes that match the filter type stored on the device.
/// </summary>
public enum BaseFilterType : uint {
    /// <summary>
    /// Empty filter type
    /// </summary>
    [Description("Empty filter type")]
    Empty = 0x00000000,

    /// <summary>
    /// Dual raised-cosine shelf filter type
    /// </summary>
    [Description("Dual raised-cosine shelf filter type")]
    DualRaisedCosineShelf = 0x80000000,

    /// <summary>
    /// boundary Dual raised-cosine shelf filter type
    /// </summary>
    [Description("boundary Dual raised-cosine shelf filter type")]
    BoundaryDualRaisedCosineShelf = 0x00010000,
}
