using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Speaker.Model
{
    /// <summary>
    /// Model of a passive mover speaker (its id and name are not given by the sources).
    /// </summary>
    public class MoverSpeakerModel : BaseSpeakerModel
    {
        /// <inheritdoc />
        public override SpeakerModelType SpeakerModelType => SpeakerModelType.Mover;

        /// <inheritdoc />
        public override string ShortName => "Mover";

        /// <inheritdoc />
        public override string UniqueId => "SPEAKER_MOVER";
    }
}
