using System.Collections.Generic;
using DalroVio.Audio.Models.Equalizers;

namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// Base of the Adau equalizer layers. Their filters are the fixed slots the preset's definition
    /// table gives (UpdateNumberOfFilters of each layer); the indexes of the parametric slots that are
    /// free for a crossover are kept sorted in <see cref="m_AvailableIndexes"/>.
    /// </summary>
    public abstract class AdauBasedEqualizerLayer : Layer
    {
        /// <summary>
        /// The most filters a channel record of the settings image holds (OutputChannelParameters: 14).
        /// </summary>
        private const int MAX_FILTERS = 14;

        protected readonly List<int> m_AvailableIndexes = new List<int>();

        protected AdauBasedEqualizerLayer()
            : this(MAX_FILTERS)
        {
        }

        protected AdauBasedEqualizerLayer(int maxFiltersNumber)
            : base(maxFiltersNumber)
        {
        }

        /// <summary>
        /// The owning Adau equalizer.
        /// </summary>
        public new AdauBasedEqualizer Equalizer => (AdauBasedEqualizer)base.Equalizer;
    }
}
