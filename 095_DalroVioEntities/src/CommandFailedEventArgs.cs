using System;

namespace DalroVio.Entities
{
  /// <summary>
  /// Carries only a failure message, not the command.
  /// </summary>
  public class CommandFailedEventArgs : EventArgs
  {
    public string Message { get; private set; }

    internal CommandFailedEventArgs(string message)
    {
      Message = message;
    }
  }
}
