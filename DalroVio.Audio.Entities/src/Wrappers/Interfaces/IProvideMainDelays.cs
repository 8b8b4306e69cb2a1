/*
 * Exposes the main delay wrappers as a read-only list, with a count.
 */
using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

public interface IProvideMainDelays
{
    IReadOnlyList<DelayComponentWrapper> MainDelays { get; }

    int MainDelaysCount { get; }
}
