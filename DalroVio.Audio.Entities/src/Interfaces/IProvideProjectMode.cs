/*
 * Exposes a settable ProjectMode with two notifications: ProjectModeChanging carries cancellable
 * event arguments, while ProjectModeChanged carries plain wrapped arguments.
 */
using DalroVio.Audio.Entities.Enums;
using DalroVio.Events;
using System;

namespace DalroVio.Audio.Entities.Interfaces
{
  public interface IProvideProjectMode
  {
#pragma warning disable 67
    event EventHandler<EventArgsWrapper<ProjectMode>> ProjectModeChanged;
    event EventHandler<CancellableEventArgsWrapper<ProjectMode>> ProjectModeChanging;
#pragma warning restore 67
    ProjectMode ProjectMode { get; set; }
  }
}
