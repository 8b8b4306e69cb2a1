using DalroVio.Entities;

namespace DalroVio.Audio.Entities.SourceEntities;

/// <summary>
/// The model of an audio source entity (DalroVio.Audio.Models.SourceEntity's source models): the system report tells these models apart by it.
/// </summary>
public interface ISourceModel : IEntityModel
{
}
