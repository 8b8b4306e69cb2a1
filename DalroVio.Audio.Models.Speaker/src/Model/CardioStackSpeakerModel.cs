using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Speaker.Model
{
    /// <summary>
    /// Model of a passive cardio stack speaker (its id and name are not given by the sources).
    /// </summary>
    public class CardioStackSpeakerModel : BaseSpeakerModel
    {
        /// <inheritdoc />
        public override SpeakerModelType SpeakerModelType => SpeakerModelType.CardioStack;

        /// <inheritdoc />
        public override string ShortName => "Cardio Stack";

        /// <inheritdoc />
        public override string UniqueId => "SPEAKER_CARDIO_STACK";
    }
}
