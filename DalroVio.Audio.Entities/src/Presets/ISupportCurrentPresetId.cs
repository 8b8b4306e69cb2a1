/*
 * Exposes the active preset number as the concrete RemoteComponent<int> class rather than as an
 * interface.
 */
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Entities.Presets
{
  public interface ISupportCurrentPresetId
  {
    RemoteComponent<int> ActivePreset { get; }
  }
}
