/*
 * Contract for a Dante item view model that notifies property changes, is disposable and reports
 * whether it is selected.
 */
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Windows;
using System;
using System.ComponentModel;
using System.Windows.Threading;

namespace DalroVio.Audio.Common.ViewModels.Sources
{
    public interface IBaseDanteItemViewModel : INotifyPropertyChanged, IDisposable
    {
        bool IsSelected { get; }
    }
}
