using DalroVio.Entities.Components;
using DalroVio.Generic;
using DalroVio.Graphics.Enums;

namespace DalroVio.Entities.ActiveSpeakers;

/// <summary>
/// Common interface used to describe the interface of a remote active speaker model.
/// Active speaker model are remote control enabled entity that handles specific 
/// routing/mixing rules.
/// </summary>
public interface IActiveSpeakerModel : IEntityModel, IProvideUniqueId
{
    /// <summary>
    /// Fast access to the orientation of this AEM active speaker.
    /// </summary>
    public Orientation Orientation { get; }
}
