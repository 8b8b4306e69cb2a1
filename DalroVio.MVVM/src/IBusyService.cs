/*
 * Exposes a settable busy flag, with an event carrying its value changes.
 */
using System;

using DalroVio.ComponentModel;

namespace DalroVio.MVVM
{
    public interface IBusyService
    {
        event EventHandler<ValueChangedEventArgs<Boolean>> BusyChanged;

        Boolean IsBusy { get; set;  }
    } 
}
