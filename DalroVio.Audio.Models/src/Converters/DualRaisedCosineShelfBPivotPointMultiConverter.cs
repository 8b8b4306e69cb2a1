namespace DalroVio.Audio.Models.Converters
{
  using DalroVio;
  using DalroVio.Audio.Common.KDSP;

  /// <summary>
  /// Converts multiple values into a Pivot that represents the value of the corresponding type parameters.
  /// Parameter is expected to be a (see <see cref="PivotType" />
  /// </summary>
  public class DualRaisedCosineShelfBPivotPointMultiConverter
    : BaseDualRaisedCosineShelfPivotPointMultiConverter
  {
    /// <summary>
    /// Fixes the shared base multi-converter to shelf B, so XAML can use it without any constructor
    /// arguments.
    /// </summary>
    public DualRaisedCosineShelfBPivotPointMultiConverter()
      : base(DualRaisedCosineShelfIdentifier.B)
    {
    }
  }
}
