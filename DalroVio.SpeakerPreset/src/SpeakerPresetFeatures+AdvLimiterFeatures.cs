namespace DalroVio.SpeakerPreset
{
    public partial record struct SpeakerPresetFeatures
    {
        /// <summary>
        /// Advanced limiter features
        /// </summary>
        /// <param name="Support">Supports limiter</param>
        /// <param name="FreqShape">Supports frequency shaping function</param>
        /// <param name="SoftKnee">Supports soft knee function</param>
        public record struct AdvLimiterFeatures(
            bool Support,
            bool FreqShape,
            bool SoftKnee);
    }
}
