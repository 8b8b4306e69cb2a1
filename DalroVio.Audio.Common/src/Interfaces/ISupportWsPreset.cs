/*
 * Exposes preset components as a read-only list of selectable component wrappers, with their
 * count.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface ISupportWsPreset
    {
        IReadOnlyList<BaseSelectableComponentWrapper> PresetsComponents { get; }
        int PresetsComponentsCount { get; }
    }
}
