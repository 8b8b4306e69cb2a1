namespace DalroVio.Audio.Common.Equalizers.Filters
{
    using System.ComponentModel;

    /// <summary>
    /// The filter samples type.
    /// This enum indicates which kind of samples of the frequency
    /// response of the filter to compute. 
    /// </summary>
    /// <remarks>
    /// FILTER_SAMPLE_MAGNITUDE is the magnitude of the filter's transfer function
    /// expressed as decibels. This value is affected by the analog 
    /// gain control.
    /// FILTER_SAMPLE_PHASE is the phase of the filter's transfer
    /// function expressed as degrees.
    /// </remarks>
    public enum FilterSamplesType : byte
    {
        /// <summary>
        /// The magnitude.
        /// </summary>
        [Description("Magnitude")]
        Magnitude = 0,
        /// <summary>
        /// The phase.
        /// </summary>
        [Description("Phase")]
        Phase = 1,
    }
}
