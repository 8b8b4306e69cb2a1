/*
 * Exposes the main gain wrappers as a read-only list and reports how many there are.
 */
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Common.Components;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

public interface IProvideMainGains
{
    IReadOnlyList<GainComponentWrapper> MainGains { get; }

    int MainGainsCount { get; }
}
