/*
 * Crossover filter: an equalizer filter that adds a read-only kind and an alignment value held in
 * an IRemoteableComponent.
 */
using System.ComponentModel;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Filters {
    public interface ICrossoverFilter : IEqualizerFilter, INotifyPropertyChanged {
        CrossoverFilterKind Kind { get; }
        IRemoteableComponent<CrossoverFilterAlignment> Alignment { get; }
    }
}
