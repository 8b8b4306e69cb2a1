namespace DalroVio.Audio.Common.Filters
{
    using System.ComponentModel;

    /// <summary>
    /// This enum indicates which kind of samples of the frequency
    /// response of the filter to compute. 
    /// </summary>
    /// <remarks>
    /// FILTER_SAMPLES_MAGNITUDE is the magnitude of the filter's transfer function
    /// expressed as decibels. This value is affected by the analog 
    /// gain control.
    /// FILTER_SAMPLES_PHASE is the phase of the filter's transfer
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
        [Description("Coefficients")]
        Coefficients = 2,
        [Description("Time")]
        Time = 3,
    }

}
