/*
 * ICommandProducer lets callers check whether commands can run and invoke them either at once
 * (bool result) or after a delay (DelayedInvokeResult), raising events on invocation, failure or
 * discard; ICommandsGenerator instead raises requests for asynchronous or synchronous invocation.
 */
using System;

namespace DalroVio.Entities
{
  public interface ICommandProducer
  {
    event EventHandler<CommandInvokedEventArgs> CommandInvoked;
    event EventHandler<CommandFailedEventArgs> CommandFailed;
    event EventHandler<CommandDiscardedEventArgs> CommandDiscarded;

    bool CanInvokeCommands();
    bool CanInvokeCommand(Command command);
    DelayedInvokeResult InvokeCommand(Command command, TimeSpan delay, bool resetDeadline, bool force);
    bool InvokeCommand(Command command, bool force);
  }

  public interface ICommandsGenerator
  {
    event CommandInvokeEventDelegate OnInvokeCommandRequired;
    event CommandInvokeSynchEventDelegate OnInvokeCommandSynchronousRequired;
  }
}
