/*
 * Contract for a signal processing line view model that is disposable, notifies property changes
 * and has a global index, with a settable parent group block and a CanShowDatil flag.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.MVVM;
using System;

namespace DalroVio.Audio.Common.ViewModels
{
    public interface ISignalProcessingLineViewModel : IViewModel, IDisposable, ISupportGlobalIndex, System.ComponentModel.INotifyPropertyChanged
    {
        bool CanShowDatil { get; }
        ISignalProcessingLineGroupBlockViewModel Parent { get; set; }

    }
}
