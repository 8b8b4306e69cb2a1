using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Speaker.Model
{
    /// <summary>
    /// Model of a passive point source speaker (its id and name are not given by the sources).
    /// </summary>
    public class PointSourceSpeakerModel : BaseSpeakerModel
    {
        /// <inheritdoc />
        public override SpeakerModelType SpeakerModelType => SpeakerModelType.PointSource;

        /// <inheritdoc />
        public override string ShortName => "Point Source";

        /// <inheritdoc />
        public override string UniqueId => "SPEAKER_POINT_SOURCE";
    }
}
