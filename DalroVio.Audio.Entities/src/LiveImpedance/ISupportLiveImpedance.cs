/*
 * Raises LiveImpedanceDataAvailable with LiveImpedanceEventArgs and exposes LoadZAvg as an untyped
 * IRemoteComponent.
 */
using DalroVio.Entities.Components;
using System;

namespace DalroVio.Audio.Entities.LiveImpedance
{
  public interface ISupportLiveImpedance
  {
    event EventHandler<LiveImpedanceEventArgs> LiveImpedanceDataAvailable;

    IRemoteComponent LoadZAvg { get; }
  }
}
