using System.Collections.Generic;

namespace DalroVio.SpeakerPreset
{
    public partial record struct SpeakerPresetFeatures
    {
        /// <summary>
        /// Speaker preset features deserialize result
        /// </summary>
        /// <param name="Features">Speaker preset features</param>
        /// <param name="UnknownTokens">Unrecognised tokens encountered during deserialization</param>
        public readonly record struct DeserializeResult(
            SpeakerPresetFeatures Features,
            IReadOnlyList<string> UnknownTokens);
    }
}
