using System;
using System.Threading;

namespace DalroVio.Threading;

/// <summary>
/// Runs a call once after a delay; the returned operation can abort it before it runs.
/// </summary>
public static class DelayedCall
{
    public static DelayedOperation Invoke(Action action, TimeSpan delay)
    {
        return new DelayedOperation(action, delay);
    }

    public static DelayedOperation Invoke(ThreadStart action, TimeSpan delay)
    {
        if (action == null)
            throw new ArgumentNullException(nameof(action));

        return new DelayedOperation(() => action(), delay);
    }

    public static DelayedOperation Invoke(ParameterizedThreadStart action, TimeSpan delay, object state)
    {
        if (action == null)
            throw new ArgumentNullException(nameof(action));

        return new DelayedOperation(() => action(state), delay);
    }
}
