/*
 * Marks an entity model that exposes one AudioSystemStatusEntity as its default preset.
 */
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;

namespace DalroVio.Audio.Entities.Interfaces
{
  public interface ICanHaveDefaultPreset : IEntityModel
  {
    AudioSystemStatusEntity DefaultPreset { get; }
  }
}
