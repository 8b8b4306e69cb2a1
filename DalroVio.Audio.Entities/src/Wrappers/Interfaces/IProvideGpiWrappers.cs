/*
 * Exposes GPI component wrappers as an enumerable sequence and their count as GpiCount.
 */
using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

public interface IProvideGpiWrappers
{
    int GpiCount { get; }

    IEnumerable<GpiComponentWrapper> GpiWrappers { get; }
}
