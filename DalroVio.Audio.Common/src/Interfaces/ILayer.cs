/*
 * Layer of an equalizer: it points back to its owning equalizer and holds an observable read-only
 * collection of filters. It offers a reset of the layer, one filter or all filters, disabling all
 * filters, synchronization from another layer and a check for equal processing.
 */
using System.ComponentModel;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces {
    public interface ILayer : IProvideCompositePointGenerator , IComponentContainer, IStatusAware, IViewModelable, IProvideViewModelGroupId, INotifyPropertyChanged {
        IEqualizer Equalizer { get; }

        SimpleReadOnlyObservableCollection<IFilter> Filters { get; }

        void Reset();

        void ResetFilter(IFilter filter);

        void ResetAllFilters();

        void DisableAllFilters();

        void Synch(ILayer basedOn);

        bool IsProcessingEqual(ILayer otherLayer);
    }
}
