using System;

namespace DalroVio.Entities
{
  /// <summary>
  /// Carries the command that was dropped instead of sent.
  /// </summary>
  public class CommandDiscardedEventArgs : EventArgs
  {
    public Command Command { get; private set; }

    internal CommandDiscardedEventArgs(Command command)
    {
      Command = command;
    }
  }
}
