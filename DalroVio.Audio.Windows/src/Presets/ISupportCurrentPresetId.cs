/*
 * Exposes the active preset number as a remote integer component.
 */
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Windows.Presets
{
    public interface ISupportCurrentPresetId
    {
        RemoteComponent<int> ActivePreset { get; }
    }
}
