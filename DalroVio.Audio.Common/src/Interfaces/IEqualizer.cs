/*
 * Equalizer built from an observable read-only collection of layers, each of which holds filters.
 * It carries flags for whether gain, delay and phase-reverse contributions are applied, and it can
 * reset itself, one layer or all layers. It can also synchronize from another equalizer, compare
 * its processing with another one (both optionally limited to filters), count its filters and look
 * up a filter of a given type by predicate.
 */
using System.ComponentModel;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces {
    public interface IEqualizer : IProvideCompositePointGenerator , IComponentContainer, IStatusAware, IViewModelable, IProvideViewModelGroupId, INotifyPropertyChanged, ISupportGlobalIndex, IProvideStateDetails, IProvideUniqueId {
        SimpleReadOnlyObservableCollection<ILayer> Layers { get; }

        bool IsGainContributeApplied { get; set; }
        bool IsDelayContributeApplied { get; set; }
        bool IsPhaseReverseContributeApplied { get; set; }

        void Reset();
        void ResetLayer(ILayer layer);
        void ResetAllLayers();

        void Synch(IEqualizer basedOn, bool synchOnlyFilters);
        bool IsProcessingEqual(IEqualizer otherEqualizer, bool checkOnlyFilters);

        int GetFiltersCount();
        bool TryGetFilter<T>(System.Predicate<T> predicate, out T filter) where T : IFilter;
    }
}
