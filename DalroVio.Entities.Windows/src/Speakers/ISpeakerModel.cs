using System;

namespace DalroVio.Entities.Windows.Speakers
{
    /// <summary>
    /// Speaker (Line Array, Point Source, Mover...) entity model
    /// </summary>
    public interface ISpeakerModel : IEntityModel, IProvideUniqueId
    {
        /// <summary>
        /// Uses the Order attributes on SpeakerModelType, not the declaration order.
        /// </summary>
        SpeakerModelType SpeakerModelType { get; }
    }
}
