/*
 * Exposes a read-only list of main input meter wrappers and their count, alongside an inherited
 * WayCount.
 */
using DalroVio.Audio.Common;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

public interface IProvideMainInputMeters : IProvideWaysCount
{
    IReadOnlyList<MeterComponentWrapper> MainInputMeters { get; }

    int MainInputMetersCount { get; }
}
