using DalroVio.Entities;

namespace DalroVio.Audio.Entities.Zones
{
  /// <summary>
  /// The model of a zone: the model lists and the system report tell these models apart by it.
  /// </summary>
  public interface IZoneModel : IEntityModel
  {
  }
}
