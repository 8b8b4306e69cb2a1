/*
 * An identifiable, resettable entity and component container that exposes its speaker ways as
 * speakerables.
 */
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Speakers;

public interface ISpeakerableEntity : IEntity, IProvideUniqueId, ISupportReset, IComponentContainer
{
    IEnumerable<ISpeakerable> Speakerables { get; }
}
