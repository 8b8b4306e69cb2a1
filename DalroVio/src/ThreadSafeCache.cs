using System.Diagnostics.CodeAnalysis;
using System.Threading;
using DalroVio.Extensions;

namespace DalroVio;

/// <summary>
/// Generic thread safe storage.
/// </summary>
[SuppressMessage("ReSharper", "MemberCanBeProtected.Global")]
public class ThreadSafeCache<TKey, TData> : GenericCache<TKey, TData>
{
    /// <summary>
    /// Gets the reader/writer lock used to get thread synchronization.
    /// </summary>
    public ReaderWriterLockSlim Lock { get; }

    /// <summary>
    /// Creates a thread safe cache
    /// </summary>
    /// <param name="limit">Gets/sets how many entries should exists</param> 
    public ThreadSafeCache(int limit =0) : base(limit)
    {
        // The lock covers only the overrides in this class; any other member inherited from
        // GenericCache is not guarded by it.
        Lock = new ReaderWriterLockSlim();
    }

    /// <inheritdoc />
    public override void Add(TKey key, TData data)
    {
        // A write lock is needed because the base Add may evict entries once the limit is reached.
        using var token = Lock.CreateWriteToken();
        token.Acquire();

        base.Add(key, data);
    }

    /// <inheritdoc />
    public override bool TryGet(TKey key, [MaybeNullWhen(false)] out TData? data)
    {
        // A read lock is enough only if the base TryGet does not change the cache's state.
        using var token = Lock.CreateReadToken();
        token.Acquire();

        return base.TryGet(key, out data);
    }
}
