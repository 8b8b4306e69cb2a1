/*
 * Exposes the main input equalizer wrappers as a read-only list with their count, and also
 * inherits WayCount from IProvideWaysCount.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

public interface IProvideMainInputEqualizers : IProvideWaysCount
{
    IReadOnlyList<EqualizerComponentWrapper> MainInputEqualizers { get; }

    int MainInputEqualizersCount { get; }
}
