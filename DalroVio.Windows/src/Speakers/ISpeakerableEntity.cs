using System.Collections.Generic;
using DalroVio.Entities;

namespace DalroVio.Windows.Speakers
{
    /// <summary>
    /// <para>An entity that could have a CalRecord. If multiple CalRecords are present the entity is supposed to be
    /// multiway.</para>
    /// </summary>
    public interface ISpeakerableEntity : IEntity, IComponentContainer, IStatusAware, IViewModelable, IProvideViewModelGroupId
    {
        /// <summary>
        /// More than one entry means the entity is multiway.
        /// </summary>
        IEnumerable<ISpeakerable> Speakerables { get; }
    }
}
