/*
 * Keeps a fixed number of FIFO queues, one per priority, and serves index 0 first. Enqueue clamps
 * the priority into range and files the element in that queue. Dequeue and Peek scan from index 0
 * and use the first non-empty queue, so elements of equal priority leave in insertion order. A
 * running count kept by Enqueue, Dequeue and Clear backs Count without summing the queues.
 * Enumeration walks the queues in the same priority order and yields each element without removing
 * it.
 */
namespace DalroVio.Collections;

using System;
using System.Collections;
using System.Collections.Generic;

public class PrioritizedQueue<T> : IEnumerable<T>, IEnumerable
{
    /// <summary>
    /// One queue per priority level. The array length is fixed at construction and sets the valid
    /// priority range, from 0 to length minus one.
    /// </summary>
    private readonly Queue<T>[] m_queues;

    /// <summary>
    /// Kept equal to the sum of the inner queue counts by Enqueue, Dequeue and Clear.
    /// </summary>
    private int m_count;

    public int Count
    {
        get
        {
            return m_count;
        }
    }

    public PrioritizedQueue(int priorities)
    {
        if (priorities == 0)
        {
            throw new ArgumentOutOfRangeException("priorities", "Value must be greater than zero");
        }

        m_queues = new Queue<T>[priorities];
        for (int i = 0; i < m_queues.Length; i++)
        {
            m_queues[i] = new Queue<T>();
        }

        m_count = 0;
    }

    public void Clear()
    {
        foreach (Queue<T> queue in m_queues)
        {
            queue.Clear();
        }

        m_count = 0;
    }

    public T Dequeue()
    {
        for (int i = 0; i < m_queues.Length; i++)
        {
            if (m_queues[i].Count > 0)
            {
                // Decremented only once a non-empty queue is found, so a call on an empty queue
                // leaves the count unchanged and falls through to the exception.
                m_count--;
                return m_queues[i].Dequeue();
            }
        }

        throw new InvalidOperationException("The queue is empty");
    }

    /// <summary>
    /// Out-of-range priorities are clamped, not rejected: with 3 priorities, 7 goes to queue 2 and
    /// -1 goes to queue 0.
    /// </summary>
    public void Enqueue(int priority, T element)
    {
        int min = m_queues.Length - 1;

        Queue<T> outQueue;
        if (priority > min)
        {
            outQueue = m_queues[min];
        }
        else if (priority < 0)
        {
            outQueue = m_queues[0];
        }
        else
        {
            outQueue = m_queues[priority];
        }

        outQueue.Enqueue(element);
        m_count++;
    }

    /// <summary>
    /// Uses the same scan order as Dequeue and returns the element Dequeue would remove next,
    /// without changing the count.
    /// </summary>
    public T Peek()
    {
        for (int i = 0; i < m_queues.Length; i++)
        {
            if (m_queues[i].Count > 0)
            {
                return m_queues[i].Peek();
            }
        }

        throw new InvalidOperationException("The queue is empty");
    }

    public override string ToString()
    {
        return "Count = " + m_count.ToString();
    }

    /// <summary>
    /// Yields all of queue 0, then all of queue 1, and so on. A m_currentPriority of -1 marks that
    /// no inner enumerator has been started yet.
    /// </summary>
    private struct enumerator : IEnumerator<T>
    {
        private readonly Queue<T>[] m_queues;

        private IEnumerator<T> m_currentEnumerator;

        private int m_currentPriority;

        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        public T Current
        {
            get
            {
                if (m_currentEnumerator != null)
                {
                    return m_currentEnumerator.Current;
                }
                else
                {
                    throw new InvalidOperationException("enumerator not initialized");
                }
            }
        }

        internal enumerator(Queue<T>[] queues)
        {
            m_queues = queues;
            m_currentPriority = -1;
            m_currentEnumerator = null;
        }

        public void Dispose()
        {
            IEnumerator<T> innerDisposable = m_currentEnumerator;
            if (innerDisposable != null)
            {
                m_currentEnumerator = null;
                innerDisposable.Dispose();
            }
        }

        public bool MoveNext()
        {
            if (m_currentPriority == -1 || m_currentEnumerator == null)
            {
                m_currentPriority++;
                // The first call always starts at queue 0, and the increment above moves the
                // priority from -1 to 0 to match.
                m_currentEnumerator = m_queues[0].GetEnumerator();
            }

            bool found = false;
            while (!found)
            {
                if (m_currentEnumerator.MoveNext())
                {
                    return true;
                }

                // When the current queue is exhausted, moves to the next priority. After the last
                // queue, the loop ends and false is returned.
                if (m_currentPriority < m_queues.Length - 1)
                {
                    m_currentPriority++;
                    m_currentEnumerator = m_queues[m_currentPriority].GetEnumerator();
                }
                else
                {
                    found = true;
                }
            }

            return false;
        }

        public void Reset()
        {
            IEnumerator<T> innerDisposable = m_currentEnumerator;
            if (innerDisposable != null)
            {
                innerDisposable.Dispose();
                m_currentEnumerator = null;
            }

            m_currentPriority = -1;
        }
    }

    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
        return new enumerator(m_queues);
    }

    public IEnumerator<T> GetEnumerator()
    {
        return new enumerator(m_queues);
    }
}
