namespace DalroVio.Audio.XMLImport
{
    /// <summary>
    /// One dual raised-cosine filter of an imported layer. For the shelf types the frequency is the
    /// cut frequency and the gain is not taken.
    /// </summary>
    public class DualRaisedCosineFilter
    {
        #region Public Properties

        public DualRaisedCosineType Type { get; set; }

        /// <summary>
        /// Frequency of shelf A in Hz.
        /// </summary>
        public double Frequency { get; set; }

        /// <summary>
        /// Frequency of shelf B in Hz.
        /// </summary>
        public double FrequencyB { get; set; }

        public double Slope { get; set; }

        public double SlopeB { get; set; }

        /// <summary>
        /// Gain of shelf A in dB.
        /// </summary>
        public double Gain { get; set; }

        public bool Enable { get; set; }

        #endregion
    }
}
