namespace DalroVio.Audio.XMLImport
{
    /// <summary>
    /// One parametric biquad of an imported output equalizer.
    /// </summary>
    public class BiquadFilter
    {
        #region Public Properties

        public ParametricFilterType Type { get; set; }

        /// <summary>
        /// Frequency in Hz.
        /// </summary>
        public double Frequency { get; set; }

        /// <summary>
        /// Gain in dB.
        /// </summary>
        public double Gain { get; set; }

        /// <summary>
        /// Quality factor; for the shelf types it is also the slope.
        /// </summary>
        public double Q { get; set; }

        public bool Enable { get; set; }

        #endregion
    }
}
