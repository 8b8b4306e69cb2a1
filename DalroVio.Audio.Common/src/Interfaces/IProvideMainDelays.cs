/*
 * Exposes the main delay wrappers as a read-only list with a separate count.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Common.Interfaces {
    public interface IProvideMainDelays {
        IReadOnlyList<DelayComponentWrapper> MainDelays { get; }
        int MainDelaysCount { get; }
    }
}
