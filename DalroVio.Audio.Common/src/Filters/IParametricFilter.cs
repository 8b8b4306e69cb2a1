/*
 * Parametric filter: extends the equalizer filter with gain, Q and a parametric filter type, each
 * held in a remoteable component.
 */
using System.ComponentModel;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Filters {
    public interface IParametricFilter : IEqualizerFilter, INotifyPropertyChanged {
        IRemoteableComponent<double> Gain { get; }
        IRemoteableComponent<double> Q { get; }
        IRemoteableComponent<ParametricFilterType> Type { get; }
    }
}
