using System;
using System.ComponentModel;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    /// <summary>
    /// Equalizer made of layers. The Contribute flags are settable booleans for gain, delay and
    /// phase reverse.
    /// </summary>
    public interface IEqualizer : IProvideCompositePointGenerator, IComponentContainer, IStatusAware, INotifyPropertyChanged
    {
        #region Properties

        SimpleReadOnlyObservableCollection<ILayer> Layers { get; }

        string UniqueId { get; }

        bool IsWriteable { get; }

        bool IsGainContributeApplied { get; set; }

        bool IsDelayContributeApplied { get; set; }

        bool IsPhaseReverseContributeApplied { get; set; }

        #endregion Properties

        #region Methods

        void Reset();

        void ResetLayer(ILayer layer);

        void ResetAllLayers();

        /// <summary>
        /// The flag limits the comparison to filters.
        /// </summary>
        /// <summary>
        /// Passing true limits the synch to filters only.
        /// </summary>
        void Sync(IEqualizer basedOn, bool synchOnlyFilters);

        bool IsProcessingEqual(IEqualizer otherEqualizer, bool checkOnlyFilters);

        int GetFiltersCount();

        bool TryGetFilter<T>(Predicate<T> predicate, out T filter) where T : IFilter;

        #endregion Methods
    }
}
