/*
 * Exposes a sequence of equalizers of the Equalizers.Interfaces kind.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces {
    public interface IProvideEqualizers {
        IEnumerable<DalroVio.Audio.Common.Equalizers.Interfaces.IEqualizer> Equalizers { get; }
    }
}
