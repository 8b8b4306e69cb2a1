using System.Linq;
using DalroVio.Audio.Models.Equalizers;

namespace DalroVio.Audio.Models.Adau.Base.FreqShapeEqualizer
{
    /// <summary>
    /// The layer of the RMS limiter's frequency shaping: its parametric filters, as many as the
    /// preset's definition table gives the channel.
    /// </summary>
    public sealed class AdauBasedFreqShapeEqualizerLayer : AdauBasedEqualizerLayer
    {
        /// <summary>
        /// The shaping filters of a limiter record of the settings image (FdLimiterParameters.MAX_FILTERS).
        /// </summary>
        private const int MAX_FILTERS = 2;

        internal AdauBasedFreqShapeEqualizerLayer()
            : base(MAX_FILTERS)
        {
        }

        protected override bool GetIsChildrenStatusHost() => true;

        protected override void InitializeChildren()
        {
            base.InitializeChildren();
            UpdateNumberOfFilters(MAX_FILTERS);
        }

        /// <summary>
        /// Replaces the filters with <paramref name="numberOfFilters"/> parametric filters, ids 0..n-1.
        /// </summary>
        public void UpdateNumberOfFilters(int numberOfFilters)
        {
            foreach (Filter filter in Filters.ToArray())
            {
                Remove(filter);
            }

            for (var id = 0; id < numberOfFilters; id++)
            {
                Add(new ParametricFilter(id));
            }
        }
    }
}
