using DalroVio.Entities;

namespace DalroVio.Audio.Entities.PhysicalEntities
{
  /// <summary>
  /// The model of a scene selector knob: the model lists, the offline finder and the system report tell these models apart by it.
  /// </summary>
  public interface ISceneSelectorModel : IEntityModel
  {
  }
}
