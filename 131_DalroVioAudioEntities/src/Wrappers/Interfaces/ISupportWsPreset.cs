using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

/// <summary>
/// Selectable preset wrappers and their count.
/// </summary>
public interface ISupportWsPreset
{
    IReadOnlyList<BaseSelectableComponentWrapper> PresetsComponents { get; }

    int PresetsComponentsCount { get; }
}
