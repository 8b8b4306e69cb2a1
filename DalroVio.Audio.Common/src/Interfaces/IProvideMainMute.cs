/*
 * Exposes line mute wrappers and their count, alongside the inherited ways count.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Common.Interfaces {
    public interface IProvideMainMute : IProvideWaysCount {
        IReadOnlyList<LineMutesComponentsWrapper> MainMutes { get; }
        int MainMutesCount { get; }
    }
}
