namespace DalroVio.Collections;

using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A prioritized queue (index 0 is the highest priority, FIFO within a level) that keeps lower
/// priority items from starving: an item waiting longer than the starvation threshold is served
/// as if it had a higher priority, as the <see cref="StarvationResolutionStrategy" /> says.
/// Between items served at the same priority the older one goes first.
/// </summary>
public class TimeAwarePrioritizedQueue<T>
{
    private readonly Queue<(DateTime Enqueued, T Item)>[] m_queues;
    private readonly TimeSpan m_starvationThreshold;
    private readonly StarvationResolutionStrategy m_strategy;
    private int m_count;

    public int Count => m_count;

    public TimeAwarePrioritizedQueue(int priorities, TimeSpan starvationThreshold, StarvationResolutionStrategy strategy)
    {
        if (priorities <= 0)
            throw new ArgumentOutOfRangeException(nameof(priorities), "Value must be greater than zero");
        if (starvationThreshold <= TimeSpan.Zero)
            throw new ArgumentOutOfRangeException(nameof(starvationThreshold), "Value must be greater than zero");

        m_queues = new Queue<(DateTime, T)>[priorities];
        for (int i = 0; i < m_queues.Length; i++)
            m_queues[i] = new Queue<(DateTime, T)>();

        m_starvationThreshold = starvationThreshold;
        m_strategy = strategy;
    }

    /// <summary>
    /// Out-of-range priorities are clamped to the lowest or highest level, as in <see cref="PrioritizedQueue{T}" />.
    /// </summary>
    public void Enqueue(int priority, T element)
    {
        m_queues[Math.Clamp(priority, 0, m_queues.Length - 1)].Enqueue((DateTime.UtcNow, element));
        m_count++;
    }

    public T Dequeue()
    {
        if (m_count == 0)
            throw new InvalidOperationException("The queue is empty");

        var now = DateTime.UtcNow;
        int best = -1;
        double bestPriority = double.MaxValue;
        DateTime bestEnqueued = DateTime.MaxValue;

        // Only the head of each level can win: it is the oldest item of its level.
        for (int level = 0; level < m_queues.Length; level++)
        {
            if (m_queues[level].Count == 0)
                continue;

            var enqueued = m_queues[level].Peek().Enqueued;
            double priority = effectivePriority(level, now - enqueued);

            if (priority < bestPriority || (priority == bestPriority && enqueued < bestEnqueued))
            {
                best = level;
                bestPriority = priority;
                bestEnqueued = enqueued;
            }
        }

        m_count--;
        return m_queues[best].Dequeue().Item;
    }

    public void Clear()
    {
        foreach (var queue in m_queues)
            queue.Clear();

        m_count = 0;
    }

    /// <summary>
    /// The items level by level, each level in arrival order.
    /// </summary>
    public T[] ToArray() => m_queues.SelectMany(queue => queue.Select(entry => entry.Item)).ToArray();

    private double effectivePriority(int level, TimeSpan age)
    {
        if (age <= m_starvationThreshold)
            return level;

        switch (m_strategy)
        {
            case StarvationResolutionStrategy.BubbleToHighestPriority:
                return 0;
            case StarvationResolutionStrategy.BubbleToHigherPriority:
                // The nearest higher level that holds items; none means it is served at its own level.
                for (int higher = level - 1; higher >= 0; higher--)
                    if (m_queues[higher].Count > 0)
                        return higher;
                return level;
            case StarvationResolutionStrategy.BubbleToNextPriority:
                return Math.Max(level - 1, 0);
            case StarvationResolutionStrategy.AgePenalty:
                return Math.Max(level - Math.Floor(age.Ticks / (double)m_starvationThreshold.Ticks), 0);
            default:
                return level;
        }
    }
}
