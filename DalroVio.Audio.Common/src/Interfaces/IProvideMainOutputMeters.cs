/*
 * Exposes the main output meter wrappers as a read-only list with their count, plus the inherited
 * way count.
 */
using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideMainOutputMeters : IProvideWaysCount
    {
        IReadOnlyList<MeterComponentWrapper> MainOutputMeters { get; }

        int MainOutputMetersCount { get; }
    }
}
