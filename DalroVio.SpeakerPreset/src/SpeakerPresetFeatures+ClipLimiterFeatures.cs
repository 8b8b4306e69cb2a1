namespace DalroVio.SpeakerPreset
{
    public partial record struct SpeakerPresetFeatures
    {
        /// <summary>
        /// Clip limiter features
        /// </summary>
        /// <param name="Support">Supports limiter</param>
        /// <param name="Flags">Supports limiter flags</param>
        public record struct ClipLimiterFeatures(
            bool Support,
            bool Flags);
    }
}
