using DalroVio.Audio.Entities.SourceEntities;

namespace DalroVio.Audio.Entities.PhysicalEntities
{
  /// <summary>
  /// A source driven by a priority GPI: it takes over a zone when its input closes, so the views
  /// keep it hidden and a zone playing it shows its active source as read-only.
  /// </summary>
  public interface IPrioritySourceGpiEntity : ISourceEntity
  {
  }
}
