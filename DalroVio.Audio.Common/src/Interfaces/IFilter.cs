/*
 * Single equalizer filter: it belongs to a layer, exposes its frequency response generator, and
 * can be reset, disabled, synchronized from another filter or compared with one for equal
 * processing.
 */
using System.ComponentModel;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces {
    public interface IFilter : IComponentContainer, IStatusAware, IViewModelable, IProvideViewModelGroupId, INotifyPropertyChanged {
        ILayer Layer { get; }
        BaseFilterFrequencyResponseGenerator FrequencyResponseGenerator { get; }

        void Reset();
        void Disable();
        void Synch(IFilter basedOn);
        bool IsProcessingEqual(IFilter otherFilter);
    }
}
