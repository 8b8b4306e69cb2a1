using DalroVio.Audio.Entities.SourceEntities;

namespace DalroVio.Audio.Entities.PhysicalEntities
{
  /// <summary>
  /// The model of a priority source driven by a GPI (DalroVio.Audio.Models.SourceEntity's PrioritySourceGpiModel): a source model the system
  /// report names apart from the plain sources.
  /// </summary>
  public interface IPrioritySourceGpiModel : ISourceModel
  {
  }
}
