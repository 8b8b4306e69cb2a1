using System;

namespace DalroVio.Entities
{
  /// <summary>
  /// Carries the command that was dropped instead of sent and, when a waiting delayed command was
  /// replaced by one of the same id, the command that took its place (null otherwise).
  /// </summary>
  public class CommandDiscardedEventArgs : EventArgs
  {
    public Command Command { get; private set; }

    public Command NewCommand { get; private set; }

    public CommandDiscardedEventArgs(Command command)
      : this(command, null)
    {
    }

    public CommandDiscardedEventArgs(Command command, Command newCommand)
    {
      Command = command;
      NewCommand = newCommand;
    }
  }
}
