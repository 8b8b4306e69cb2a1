using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Speaker.Model
{
    /// <summary>
    /// Model of a passive single sub speaker (its id and name are not given by the sources).
    /// </summary>
    public class SingleSubSpeakerModel : BaseSpeakerModel
    {
        /// <inheritdoc />
        public override SpeakerModelType SpeakerModelType => SpeakerModelType.SingleSub;

        /// <inheritdoc />
        public override string ShortName => "Single Sub";

        /// <inheritdoc />
        public override string UniqueId => "SPEAKER_SINGLE_SUB";
    }
}
