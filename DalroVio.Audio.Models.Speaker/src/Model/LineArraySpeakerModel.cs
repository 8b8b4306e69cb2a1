using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Speaker.Model
{
    /// <summary>
    /// Model of a passive line array speaker (its id and name are not given by the sources).
    /// </summary>
    public class LineArraySpeakerModel : BaseSpeakerModel
    {
        /// <inheritdoc />
        public override SpeakerModelType SpeakerModelType => SpeakerModelType.LineArray;

        /// <inheritdoc />
        public override string ShortName => "Line Array";

        /// <inheritdoc />
        public override string UniqueId => "SPEAKER_LINE_ARRAY";
    }
}
