/*
 * Pairs a remoteable desired standby with a remote standby status, both boolean, adds a CanStandby
 * flag, and raises property-changed notifications.
 */
using System.ComponentModel;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities;

public interface ISupportStandby : INotifyPropertyChanged
{
    bool CanStandby { get; }

    IRemoteableComponent<bool> DesiredStandby { get; }

    IRemoteComponent<bool> StandbyStatus { get; }
}
