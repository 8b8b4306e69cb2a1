using System.ComponentModel;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    /// <summary>
    /// Layer in one equalizer, holding an observable, read-only filter collection.
    /// </summary>
    public interface ILayer : IProvideCompositePointGenerator, IComponentContainer, IStatusAware, INotifyPropertyChanged
    {
        #region Properties

        IEqualizer Equalizer { get; }

        SimpleReadOnlyObservableCollection<IFilter> Filters { get; }

        /// <summary>
        /// Position of the layer inside its equalizer.
        /// </summary>
        int LayerIndex { get; }

        int MaxFiltersNumber { get; }

        int EnabledFiltersCount { get; }

        /// <summary>
        /// The stored second (B) status and whether it is the one in use.
        /// </summary>
        IEditableComponent<BaseStatus> SecondStatus { get; }

        IEditableComponent<bool> IsSelectedSecondStatus { get; }

        #endregion Properties

        #region Methods

        void Reset();

        void ResetFilter(IFilter filter);

        void ResetAllFilters();

        void DisableAllFilters();

        void Sync(ILayer basedOn);

        bool IsProcessingEqual(ILayer otherLayer);

        /// <summary>
        /// Swaps the current settings with the second (B) status.
        /// </summary>
        void ToggleSwitchAB();

        /// <summary>
        /// Stores the current settings as the second (B) status.
        /// </summary>
        void CopyCurrentToSecondStatus();

        #endregion Methods
    }
}
