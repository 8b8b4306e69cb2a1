/*
 * Contract for a source wrapper view model that notifies property changes, is disposable and
 * reports whether it is selected.
 */
using DalroVio.Audio.Common.Wrappers;
using DalroVio.MVVM;
using System;
using System.ComponentModel;

namespace DalroVio.Audio.Common.ViewModels.Sources
{
    public interface IBaseSourceWrapperViewModel : IViewModel, INotifyPropertyChanged, IDisposable
    {
        bool IsSelected { get; }
    }
}
