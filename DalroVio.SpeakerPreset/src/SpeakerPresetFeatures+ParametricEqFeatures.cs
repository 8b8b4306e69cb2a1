namespace DalroVio.SpeakerPreset
{
    public partial record struct SpeakerPresetFeatures
    {
        /// <summary>
        /// Parametric equalizer features
        /// </summary>
        /// <param name="MaxParametricFilters">Max number of supported parametric filters</param>
        /// <param name="SupportFir">Supports all pass FIR filter</param>
        /// <param name="SupportHpf">Supports high pass filter</param>
        /// <param name="SupportLpf">Supports low pass filter</param>
        public record struct ParametricEqFeatures(
            int MaxParametricFilters,
            bool SupportFir,
            bool SupportHpf,
            bool SupportLpf)
        {
            /// <summary>
            /// Features for unsupported parametric equalizer
            /// </summary>
            public static readonly ParametricEqFeatures NotSupported = new(0, false, false, false);
        }
    }
}
