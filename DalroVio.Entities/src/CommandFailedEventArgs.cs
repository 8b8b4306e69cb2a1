/*
 * Event data for a failed command: the command and a message, both set only by the constructor.
 */
using System;

namespace DalroVio.Entities
{
  public class CommandFailedEventArgs : EventArgs
  {
    public Command Command { get; private set; }

    public string Message { get; private set; }

    public CommandFailedEventArgs(Command command, string message)
    {
      Command = command;
      Message = message;
    }
  }
}
