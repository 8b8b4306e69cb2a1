namespace DalroVio.Audio.XMLImport
{
    /// <summary>
    /// An output equalizer as an XML import file describes it (root element &lt;OutputEq&gt;, read with
    /// XmlSerializer): gain, delay and polarity, an optional custom FIR, up to two crossovers and the
    /// parametric biquads, which BiquadEqualizer.Import applies to its first layer.
    /// </summary>
    public class OutputEq
    {
        #region Public Properties

        /// <summary>
        /// Gain in dB.
        /// </summary>
        public double Gain { get; set; }

        /// <summary>
        /// Delay as the file gives it; the equalizer divides it by 1000.
        /// </summary>
        public double Delay { get; set; }

        public bool PolarityInversion { get; set; }

        public CustomFir CustomFir { get; set; }

        public XOverFilter[] XOver { get; set; }

        public BiquadFilter[] Biquads { get; set; }

        #endregion
    }
}
