using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Speaker.Model
{
    /// <summary>
    /// Model of a passive wedge speaker (its id and name are not given by the sources).
    /// </summary>
    public class WedgeSpeakerModel : BaseSpeakerModel
    {
        /// <inheritdoc />
        public override SpeakerModelType SpeakerModelType => SpeakerModelType.Wedge;

        /// <inheritdoc />
        public override string ShortName => "Wedge";

        /// <inheritdoc />
        public override string UniqueId => "SPEAKER_WEDGE";
    }
}
