using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Speaker.Model
{
    /// <summary>
    /// Model of a passive ceiling speaker (its id and name are not given by the sources).
    /// </summary>
    public class CeilingSpeakerModel : BaseSpeakerModel
    {
        /// <inheritdoc />
        public override SpeakerModelType SpeakerModelType => SpeakerModelType.Ceiling;

        /// <inheritdoc />
        public override string ShortName => "Ceiling";

        /// <inheritdoc />
        public override string UniqueId => "SPEAKER_CEILING";
    }
}
