/*
 * Exposes a default AudioSystemStatusEntity; a class that also implements ICanHaveDefaultPreset
 * can satisfy both with one public DefaultPreset.
 */
using DalroVio.Audio.Entities.Status;

namespace DalroVio.Audio.Entities.Interfaces
{
  public interface IProvideDefaultPreset
  {
    AudioSystemStatusEntity DefaultPreset { get; }
  }
}
