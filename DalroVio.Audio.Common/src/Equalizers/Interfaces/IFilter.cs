using System.ComponentModel;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    /// <summary>
    /// Filter owned by one layer, with its own frequency response generator.
    /// </summary>
    public interface IFilter : IComponentContainer, IStatusAware, INotifyPropertyChanged
    {
        #region Properties

        ILayer Layer { get; }

        /// <summary>
        /// Position of the filter inside its layer.
        /// </summary>
        int FilterIndex { get; }

        bool IsEnabled { get; set; }

        BaseFilterFrequencyResponseGenerator FrequencyResponseGenerator { get; }

        #endregion Properties

        #region Methods

        void Reset();

        /// <summary>
        /// Copies settings from basedOn into this filter; IsProcessingEqual compares two filters.
        /// </summary>
        void Sync(IFilter basedOn);

        bool IsProcessingEqual(IFilter otherFilter);

        #endregion Methods
    }
}
