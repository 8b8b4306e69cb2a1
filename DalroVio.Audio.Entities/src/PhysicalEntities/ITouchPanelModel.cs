using DalroVio.Entities;

namespace DalroVio.Audio.Entities.PhysicalEntities
{
  /// <summary>
  /// The model of a touch panel (wall-mount controller): the model lists, the offline finder and the system report tell these models apart by it.
  /// </summary>
  public interface ITouchPanelModel : IEntityModel
  {
  }
}
