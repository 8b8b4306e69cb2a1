/*
 * Exposes a read-only SystemMode that callers change through the asynchronous TrySetSystemMode,
 * whose bool reports success, while WhatIsChangingTo returns a nullable target mode.
 */
using System;
using System.Threading.Tasks;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Events;

namespace DalroVio.Audio.Entities.Interfaces
{
  public interface IProvideSystemMode
  {
    event EventHandler<EventArgsWrapper<SystemMode>> SystemModeChanged;

    SystemMode SystemMode { get; }

    bool SyncOnStartup { get; set; }

    Task<bool> TrySetSystemMode(SystemMode mode);

    SystemMode? WhatIsChangingTo();
  }
}
