/*
 * Blocks the calling thread until each command that was awaiting a response at call time has
 * stopped waiting, or until the timeout in milliseconds elapses. The list is polled every 100 ms
 * and narrowed to those original commands still pending, so commands that start waiting later are
 * ignored. An optional predicate, or the generic type filter, limits which commands count, and
 * true means every tracked command finished.
 */
using System;
using System.Linq;
using System.Threading;

namespace DalroVio.Entities.Extensions
{
  public static class IRemoteableEntityExtensions
  {
    public static bool WaitForAllCurrentlyPendingCommandsResponses(this IRemoteableEntity entity, int timeout)
    {
      return entity.WaitForAllCurrentlyPendingCommandsResponses(timeout, null);
    }

    public static bool WaitForAllCurrentlyPendingCommandsResponses<T>(this IRemoteableEntity entity, int timeout)
    {
      static bool IsOfType(Command arg) => arg is T;
      return entity.WaitForAllCurrentlyPendingCommandsResponses(timeout, IsOfType);
    }

    public static bool WaitForAllCurrentlyPendingCommandsResponses(this IRemoteableEntity entity, int timeout, Func<Command, bool>? isCommandValid)
    {
      var waitingResponseCommands = entity.GetWaitingResponseCommands(isCommandValid);
      if (waitingResponseCommands.Count == 0) { return true; }

      var cts = new CancellationTokenSource(timeout);

      do
      {
        var currentlyPendingCommands = entity.GetWaitingResponseCommands(isCommandValid);
        waitingResponseCommands = waitingResponseCommands.Where(x => currentlyPendingCommands.Contains(x)).ToList();
        if (waitingResponseCommands.Count == 0) { return true; }
        if (cts.IsCancellationRequested) { return false; }
        Thread.Sleep(100);
      }
      while (!(cts.IsCancellationRequested));

      return waitingResponseCommands.Count == 0;
    }
  }
}
