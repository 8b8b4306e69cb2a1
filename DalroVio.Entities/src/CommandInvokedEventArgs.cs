/*
 * Event data naming the invoked command, which only the constructor sets.
 */
using System;

namespace DalroVio.Entities
{
  public class CommandInvokedEventArgs : EventArgs
  {
    public Command Command { get; private set; }

    public CommandInvokedEventArgs(Command command)
    {
      Command = command;
    }
  }
}
