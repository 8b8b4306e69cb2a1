using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Interfaces;
using System;

namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Component wrapper for the <see cref="IEqualizer"/>.
    /// </summary>
    public class EqualizerComponentWrapper : Wrappers.BaseSelectableComponentWrapper
    {
        /// <summary>
        /// Gets the equalizer component.
        /// </summary>
        public DalroVio.Audio.Common.Equalizers.Interfaces.IEqualizer Equalizer { get; private set; }

        /// <summary>
        /// Gets the chart point generator.
        /// </summary>
        public IProvideChartPointGenerator ChartPointGeneratorProvider { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EqualizerComponentWrapper"/> class.
        /// </summary>
        /// <param name="equalizer">The equalizer.</param>
        /// <param name="globalIndex">The global index.</param>
        /// <param name="isVisible">The is visible flag.</param>
        /// <param name="size">The number of columns to consume in the UI.</param>
        public EqualizerComponentWrapper(DalroVio.Audio.Common.Equalizers.Interfaces.IEqualizer equalizer, Int32 globalIndex, Boolean isVisible, Int32 size)
            : this(equalizer, null, globalIndex, isVisible, size)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EqualizerComponentWrapper"/> class.
        /// </summary>
        /// <param name="equalizer">The equalizer component.</param>
        /// <param name="chartPointGenerator">The chart point generator.</param>
        /// <param name="globalIndex">The global index.</param>
        /// <param name="isVisible">The is visible flag.</param>
        /// <param name="size">The number of columns to consume in the UI.</param>
        public EqualizerComponentWrapper(DalroVio.Audio.Common.Equalizers.Interfaces.IEqualizer equalizer, IProvideChartPointGenerator chartPointGenerator, Int32 globalIndex, Boolean isVisible, Int32 size)
            : base(globalIndex, isVisible, size)
        {            
            // The chart point provider may be null when the shorter constructors are used;
            // consumers must check it before use.
            this.ChartPointGeneratorProvider = chartPointGenerator;
            this.Equalizer = equalizer;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EqualizerComponentWrapper"/> class.
        /// </summary>
        /// <param name="equalizer">The equalizer component.</param>
        /// <param name="globalIndex">The global index.</param>
        public EqualizerComponentWrapper(DalroVio.Audio.Common.Equalizers.Interfaces.IEqualizer equalizer, Int32 globalIndex)
            : this(equalizer, globalIndex, true, 1)
        {
        }
    }
}
