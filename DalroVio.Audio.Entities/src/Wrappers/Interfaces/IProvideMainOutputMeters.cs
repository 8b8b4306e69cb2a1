/*
 * Exposes a read-only list of main output meter wrappers and their count, alongside an inherited
 * WayCount.
 */
using DalroVio.Audio.Common;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

public interface IProvideMainOutputMeters : IProvideWaysCount
{
    IReadOnlyList<MeterComponentWrapper> MainOutputMeters { get; }

    int MainOutputMetersCount { get; }
}
