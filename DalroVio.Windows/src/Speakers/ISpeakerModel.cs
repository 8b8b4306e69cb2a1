using DalroVio.Entities;

namespace DalroVio.Windows.Speakers
{
    /// <summary>
    /// Describes the UI model for the <see cref="Speaker"/> class
    /// </summary>
    public interface ISpeakerModel : IEntityModel, IProvideUniqueId
    {
        /// <summary>
        /// Gets the speaker model specifying the speaker type in the SDK
        /// </summary>
        SpeakerModelType SpeakerModelType { get; }
    }
}
