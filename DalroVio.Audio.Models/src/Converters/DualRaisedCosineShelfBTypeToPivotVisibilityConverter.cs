namespace DalroVio.Audio.Models.Converters
{
  using DalroVio;
  using DalroVio.Audio.Common.KDSP;

  /// <summary>
  /// Returns visibility for a certain Pivot for a specific Dual Raised Cosine Shelf filter B type
  /// Parameter is expected to be a PivotType
  /// </summary>
  public class DualRaisedCosineShelfBTypeToPivotVisibilityConverter
    : BaseDualRaisedCosineShelfTypeToPivotVisibilityConverter
  {
    /// <summary>
    /// Fixes the shared base converter to shelf B, so XAML can use it without any constructor
    /// arguments.
    /// </summary>
    public DualRaisedCosineShelfBTypeToPivotVisibilityConverter()
      : base(DualRaisedCosineShelfIdentifier.B)
    {
    }
  }
}
