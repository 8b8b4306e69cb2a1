namespace DalroVio.Audio.Common.Equalizers.Filters
{
    using System.ComponentModel;

    /// <summary>
    /// Indicates the kind of a crossover filter.
    /// </summary>
    public enum CrossoverFilterKind : int
    {
        /// <summary>
        /// High-pass filter.
        /// </summary>
        [Description("High-pass")]
        HighPass = 0,
        /// <summary>
        /// Low-pass filter.
        /// </summary>
        [Description("Low-pass")]
        LowPass = 1,
    }
}
