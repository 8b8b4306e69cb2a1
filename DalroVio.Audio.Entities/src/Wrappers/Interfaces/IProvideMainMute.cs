/*
 * Exposes a read-only list of main line mute wrappers and their count, alongside an inherited
 * WayCount.
 */
using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

public interface IProvideMainMute : IProvideWaysCount
{
    IReadOnlyList<LineMutesComponentsWrapper> MainMutes { get; }

    int MainMutesCount { get; }
}
