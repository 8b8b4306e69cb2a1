using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.XMLImport
{
    /// <summary>
    /// One crossover of an imported output equalizer; its pass band chooses the slot it goes to.
    /// </summary>
    public class XOverFilter
    {
        #region Public Properties

        public CrossoverFilterPassBand PassBand { get; set; }

        public CrossoverFilterAlignment Type { get; set; }

        /// <summary>
        /// Frequency in Hz.
        /// </summary>
        public double Frequency { get; set; }

        /// <summary>
        /// Slope in dB/octave.
        /// </summary>
        public double Slope { get; set; }

        public bool Enable { get; set; }

        #endregion
    }
}
