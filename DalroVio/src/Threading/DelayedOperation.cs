using System;
using System.Threading;

namespace DalroVio.Threading;

/// <summary>
/// A call scheduled by <see cref="DelayedCall" />; it runs once on a thread-pool thread when its
/// delay has passed, unless aborted first.
/// </summary>
public sealed class DelayedOperation
{
    private readonly Action m_Action;
    private Timer m_Timer;
    private int m_State; // 0 pending, 1 run, 2 aborted

    internal DelayedOperation(Action action, TimeSpan delay)
    {
        m_Action = action ?? throw new ArgumentNullException(nameof(action));
        m_Timer = new Timer(_ => run(), null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        m_Timer.Change(delay < TimeSpan.Zero ? TimeSpan.Zero : delay, Timeout.InfiniteTimeSpan);
    }

    public bool IsPending => Volatile.Read(ref m_State) == 0;

    /// <summary>
    /// Cancels the call; false when it has already run or been aborted.
    /// </summary>
    public bool Abort()
    {
        if (Interlocked.CompareExchange(ref m_State, 2, 0) != 0)
            return false;

        Interlocked.Exchange(ref m_Timer, null)?.Dispose();
        return true;
    }

    private void run()
    {
        if (Interlocked.CompareExchange(ref m_State, 1, 0) != 0)
            return;

        Interlocked.Exchange(ref m_Timer, null)?.Dispose();
        m_Action();
    }
}
