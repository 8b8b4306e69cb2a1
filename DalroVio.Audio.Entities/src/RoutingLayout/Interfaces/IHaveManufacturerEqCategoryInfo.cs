/*
 * Read-only description of a manufacturer equalizer category, with its curve files looked up by
 * string key.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.RoutingLayout.Interfaces;

public interface IHaveManufacturerEqCategoryInfo
{
    bool FlatCurveAvailable { get; }
    int MaxFiltersCount { get; }
    string DefaultCurve { get; }

    IReadOnlyDictionary<string, ManufacturerEqCurveFile> CurvesFiles { get; }
}
