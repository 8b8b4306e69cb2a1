/*
 * Exposes the main gain wrappers as a read-only list with a separate count.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Common.Interfaces {
    public interface IProvideMainGains {
        IReadOnlyList<GainComponentWrapper> MainGains { get; }
        int MainGainsCount { get; }
    }
}
