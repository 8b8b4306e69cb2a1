using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Speaker.Model
{
    /// <summary>
    /// Model of a passive medium sub speaker (its id and name are not given by the sources).
    /// </summary>
    public class MediumSubSpeakerModel : BaseSpeakerModel
    {
        /// <inheritdoc />
        public override SpeakerModelType SpeakerModelType => SpeakerModelType.MediumSub;

        /// <inheritdoc />
        public override string ShortName => "Medium Sub";

        /// <inheritdoc />
        public override string UniqueId => "SPEAKER_MEDIUM_SUB";
    }
}
