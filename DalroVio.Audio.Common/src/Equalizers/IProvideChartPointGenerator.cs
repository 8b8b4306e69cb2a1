/*
 * Exposes equalizer chart point generators held in a dictionary keyed by integer.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Equalizers.PointGenerators;

namespace DalroVio.Audio.Common.Equalizers {
    public interface IProvideChartPointGenerator {
        Dictionary<int, EqualizerChartPointGenerator> EqPointGenerator { get; }
    }
}
