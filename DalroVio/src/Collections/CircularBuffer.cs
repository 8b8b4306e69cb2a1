namespace DalroVio.Collections;

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fixed-capacity first-in first-out buffer of values. Enqueueing into a full buffer overwrites the
/// oldest values, so the buffer always keeps the latest <see cref="Capacity" /> values.
/// </summary>
public class CircularBuffer<T> : IEnumerable<T>
    where T : struct
{
    private readonly T[] m_buffer;
    private int m_head;
    private int m_count;

    public int Capacity => m_buffer.Length;

    public virtual int Count => m_count;

    public CircularBuffer(int size)
    {
        if (size <= 0) throw new ArgumentOutOfRangeException(nameof(size), "The size must be greater than zero");
        m_buffer = new T[size];
    }

    public virtual void Clear()
    {
        m_head = 0;
        m_count = 0;
    }

    /// <summary>
    /// Appends count values from buffer; when the buffer overflows the oldest values are dropped.
    /// </summary>
    public virtual void Enqueue(T[] buffer, int offset, int count)
    {
        if (buffer == null) throw new ArgumentNullException(nameof(buffer));
        if (offset < 0 || count < 0 || offset + count > buffer.Length) throw new ArgumentOutOfRangeException(nameof(count));

        for (var i = 0; i < count; i++)
        {
            m_buffer[(m_head + m_count) % m_buffer.Length] = buffer[offset + i];

            if (m_count < m_buffer.Length)
            {
                m_count++;
            }
            else
            {
                m_head = (m_head + 1) % m_buffer.Length;
            }
        }
    }

    /// <summary>
    /// Moves up to count of the oldest values into buffer and returns how many were moved.
    /// </summary>
    public virtual int Dequeue(T[] buffer, int offset, int count)
    {
        if (buffer == null) throw new ArgumentNullException(nameof(buffer));
        if (offset < 0 || count < 0 || offset + count > buffer.Length) throw new ArgumentOutOfRangeException(nameof(count));

        var read = Math.Min(count, m_count);

        for (var i = 0; i < read; i++)
        {
            buffer[offset + i] = m_buffer[(m_head + i) % m_buffer.Length];
        }

        return Discard(read);
    }

    /// <summary>
    /// Drops up to count of the oldest values and returns how many were dropped.
    /// </summary>
    public virtual int Discard(int count)
    {
        var dropped = Math.Max(0, Math.Min(count, m_count));

        m_head = (m_head + dropped) % m_buffer.Length;
        m_count -= dropped;

        return dropped;
    }

    /// <summary>
    /// Returns up to count of the oldest values without removing them.
    /// </summary>
    public virtual T[] Peek(int count)
    {
        var result = new T[Math.Max(0, Math.Min(count, m_count))];

        for (var i = 0; i < result.Length; i++)
        {
            result[i] = m_buffer[(m_head + i) % m_buffer.Length];
        }

        return result;
    }

    public virtual IEnumerator<T> GetEnumerator()
    {
        for (var i = 0; i < m_count; i++)
        {
            yield return m_buffer[(m_head + i) % m_buffer.Length];
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
