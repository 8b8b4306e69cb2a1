/*
 * Shared shape of an equalizer filter: a settable id and availability flag, plus enable, frequency
 * and slope values, each held in a remoteable component.
 */
using System.ComponentModel;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Filters {
    public interface IEqualizerFilter : IFilter, INotifyPropertyChanged {
        int Id { get; set; }
        IRemoteableComponent<bool> Enable { get; }
        IRemoteableComponent<double> Frequency { get; }
        IRemoteableComponent<double> Slope { get; }
        bool IsAvailable { get; set; }
    }
}
