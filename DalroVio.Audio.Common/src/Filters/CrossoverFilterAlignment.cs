namespace DalroVio.Audio.Common.Filters
{
    using System.ComponentModel;

    /// <summary>
    /// Indicates the alignment of a crossover filter.
    /// </summary>
    public enum CrossoverFilterAlignment : short
    {
        /// <summary>
        /// Butterworth.
        /// </summary>
        [Description("Butterworth")]
        Butterworth = 0,
        /// <summary>
        /// Bessel.
        /// </summary>
        [Description("Bessel")]
        Bessel = 1,
        /// <summary>
        /// Linkwitz-Riley.
        /// </summary>
        [Description("Linkwitz-Riley")]
        LinkwitzRiley = 2,
        /// <summary>
        /// Finite Impulse Response.
        /// </summary>
        [Description("FIR")]
        FIR = 3,
        /// <summary>
        /// Finite Impulse Response combined with Infinite Impulse Response.
        /// </summary>
        [Description("Hybrid FIR")]
        HybridFIR = 4,
    }
}
