namespace DalroVio.CurvesOperations.Interfaces;

/// <summary>
/// A curve computed from other curves that follows them as they change.
/// </summary>
public interface ILiveCurve : ICustomCurve
{
    /// <summary>
    /// Computes the curve again from its source curves.
    /// </summary>
    void UpdateLiveCurve();
}
