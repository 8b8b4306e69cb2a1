/*
 * Exposes preset selection wrappers, as selectable component wrappers, in a read-only list with a
 * count.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

public interface ISupportWsPreset
{
    IReadOnlyList<BaseSelectableComponentWrapper> PresetsComponents { get; }

    int PresetsComponentsCount { get; }
}
