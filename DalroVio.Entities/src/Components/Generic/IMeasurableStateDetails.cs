using DalroVio.Globalization;

namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// State details whose value has a unit of measure.
    /// </summary>
    public interface IMeasurableStateDetails : IStateDetails
    {
        UnitMeasure UnitMeasure { get; }
    }
}
