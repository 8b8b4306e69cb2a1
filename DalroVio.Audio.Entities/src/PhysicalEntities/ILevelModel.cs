using DalroVio.Entities;

namespace DalroVio.Audio.Entities.PhysicalEntities
{
  /// <summary>
  /// The model of a level knob (a wall panel's gain control): the model lists, the offline finder and the system report tell these models apart by it.
  /// </summary>
  public interface ILevelModel : IEntityModel
  {
  }
}
