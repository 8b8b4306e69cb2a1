namespace DalroVio.Audio.Common.Filters
{
    using System.ComponentModel;

    /// <summary>
    /// The crossover filter kind.
    /// </summary>
    public enum CrossoverFilterKind : int
    {
        /// <summary>
        /// The high pass.
        /// </summary>
        [Description("High-pass")]
        HighPass = 0,
        /// <summary>
        /// The low pass.
        /// </summary>
        [Description("Low-pass")]
        LowPass = 1,
    }
}
