/*
 * Delegate type whose handlers receive the updated preset list as IPresetInfo items.
 */
using DalroVio.Audio.Presets.Interfaces;
using System.Collections.Generic;

namespace DalroVio.Audio.Windows.Presets
{
    public delegate void PresetsListUpdateEvent(IList<IPresetInfo> presets);
}
