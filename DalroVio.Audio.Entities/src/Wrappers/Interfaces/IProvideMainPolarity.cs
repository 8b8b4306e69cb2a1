/*
 * Exposes a read-only list of main polarity wrappers and their count, alongside an inherited
 * WayCount.
 */
using DalroVio.Audio.Common;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

public interface IProvideMainPolarity : IProvideWaysCount
{
    IReadOnlyList<PolarityComponentWrapper> MainPolarities { get; }

    int MainPolaritiesCount { get; }
}
