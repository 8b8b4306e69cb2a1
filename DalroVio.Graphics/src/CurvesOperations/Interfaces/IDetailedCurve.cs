namespace DalroVio.CurvesOperations.Interfaces;

/// <summary>
/// A curve with a name to show.
/// </summary>
public interface IDetailedCurve : IBaseCurve
{
    string Name { get; }
}
