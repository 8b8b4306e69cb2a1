/*
 * Exposes a read-only list of auto-setup component wrappers and a separate count of them.
 */
using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

public interface IProvideAutoSetup
{
    IReadOnlyList<AutoSetupComponentWrapper> AutoSetupComponents { get; }

    int AutoSetupComponentsCount { get;}
}
