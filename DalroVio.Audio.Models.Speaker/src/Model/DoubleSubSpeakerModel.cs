using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Speaker.Model
{
    /// <summary>
    /// Model of a passive double sub speaker (its id and name are not given by the sources).
    /// </summary>
    public class DoubleSubSpeakerModel : BaseSpeakerModel
    {
        /// <inheritdoc />
        public override SpeakerModelType SpeakerModelType => SpeakerModelType.DoubleSub;

        /// <inheritdoc />
        public override string ShortName => "Double Sub";

        /// <inheritdoc />
        public override string UniqueId => "SPEAKER_DOUBLE_SUB";
    }
}
