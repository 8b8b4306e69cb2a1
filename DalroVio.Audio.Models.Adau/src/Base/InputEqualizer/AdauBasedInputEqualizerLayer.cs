using System.Linq;
using DalroVio.Audio.Models.Equalizers;

namespace DalroVio.Audio.Models.Adau.Base.InputEqualizer
{
    /// <summary>
    /// The layer of an input equalizer: its parametric filters, as many as the preset's definition
    /// table gives the input.
    /// </summary>
    public sealed class AdauBasedInputEqualizerLayer : AdauBasedEqualizerLayer
    {
        /// <summary>
        /// The filters of an input record of the settings image (InputChannelParameters: 5).
        /// </summary>
        private const int MAX_FILTERS = 5;

        internal AdauBasedInputEqualizerLayer()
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
