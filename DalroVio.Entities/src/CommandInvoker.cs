using System;
using System.Timers;

namespace DalroVio.Entities
{
  /// <summary>
  /// Invoca comandi con una compensazione predefinita per evitare di saturare i canali di comunicazione specie quando il tempo di risposta del firmware è alto
  /// </summary>
  public class CommandInvoker
  {
    /// <summary>
    /// Host may be null. SendTime and Timer are exposed without any pacing logic in this class.
    /// </summary>
    public ICommandHandler? Host { get; set; }
    public TimeSpan SendTime { get; set; }

    public Timer Timer { get; private set; } = new Timer();
  }
}
