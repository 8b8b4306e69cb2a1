namespace DalroVio.Audio.Models.Converters
{
  using DalroVio;
  using DalroVio.Audio.Common.KDSP;

  /// <summary>
  /// Returns visibility for a certain Pivot for a specific Dual Raised Cosine Shelf filter A type
  /// Parameter is expected to be a PivotType
  /// </summary>
  public class DualRaisedCosineShelfATypeToPivotVisibilityConverter
    : BaseDualRaisedCosineShelfTypeToPivotVisibilityConverter
  {
    /// <summary>
    /// Fixes the shared base converter to shelf A, so XAML can use it without any constructor
    /// arguments.
    /// </summary>
    public DualRaisedCosineShelfATypeToPivotVisibilityConverter()
      : base(DualRaisedCosineShelfIdentifier.A)
    {
    }
  }
}
