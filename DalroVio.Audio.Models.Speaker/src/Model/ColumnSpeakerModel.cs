using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Speaker.Model
{
    /// <summary>
    /// Model of a passive column speaker (its id and name are not given by the sources).
    /// </summary>
    public class ColumnSpeakerModel : BaseSpeakerModel
    {
        /// <inheritdoc />
        public override SpeakerModelType SpeakerModelType => SpeakerModelType.Column;

        /// <inheritdoc />
        public override string ShortName => "Column";

        /// <inheritdoc />
        public override string UniqueId => "SPEAKER_COLUMN";
    }
}
