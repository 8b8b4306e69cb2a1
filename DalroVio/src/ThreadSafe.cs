using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using DalroVio.Extensions;

namespace DalroVio;

/// <summary>
/// Offers a access to a value through a <see cref="ReaderWriterLockSlim"/>
/// </summary>
/// <typeparam name="T">Any type of the value</typeparam>
public sealed class ThreadSafe<T>
{
    /// <summary>
    /// Gets the reader/writer lock used to get thread synchronization.
    /// </summary>
    public ReaderWriterLockSlim Lock => m_lock;

    /// <summary>
    /// Creates a <see cref="ThreadSafe{T}"/> instance using a new <see cref="ReaderWriterLockSlim"/> and setting <see cref="Value"/>
    /// </summary>
    /// <param name="value">Initial value</param>
    public ThreadSafe(T value) :
        this(value, new ReaderWriterLockSlim())
    {
    }

    /// <summary>
    /// Creates a <see cref="ThreadSafe{T}"/> instance using the specified <see cref="ReaderWriterLockSlim"/> and setting <see cref="Value"/>
    /// </summary>
    /// <param name="value">Initial value</param>
    /// <param name="readWriteLock">Reader/writer lock used to get thread synchronization</param>
    public ThreadSafe(T value, ReaderWriterLockSlim readWriteLock)
    {
        // Set properties
        m_value = value;

        // Set default reader/writer lock variable
        m_lock = readWriteLock ?? throw new ArgumentNullException(nameof(readWriteLock));
    }


    /// <summary>
    /// Gets/sets the data.
    /// </summary>
    public T Value
    {
        get
        {
            // The read token lets several readers run at once while writers are kept out; disposal
            // releases the token when the getter returns.
            using var token = m_lock.CreateReadToken();
            token.Acquire();
            return m_value;
        }

        set
        {
            // The write lock holds off both readers and other writers while the reference or value
            // is replaced. It does not make changes inside a referenced object thread safe.
            using var token = m_lock.CreateWriteToken();
            token.Acquire();
            m_value = value;
        }
    }

    #region Backings

    /// <summary>
    /// Reader/writer lock used to get thread synchronization.
    /// </summary>
    private readonly ReaderWriterLockSlim m_lock;

    /// <summary>
    /// Data value
    /// </summary>
    private T m_value;

    #endregion

    /// <inheritdoc />
    public override string? ToString()
    {
        // The lock is held only while ToString runs on the stored value, so a slow ToString blocks
        // writers.
        using (var token = m_lock.CreateReadToken())
        {
            token.Acquire();
            return m_value?.ToString();
        }
    }
}
