using System.Threading;

namespace DalroVio.Threading;

/// <summary>
/// Defines an object whose operations are guarded by a reader/writer lock that callers can also
/// hold across several calls.
/// </summary>
public interface IThreadSafe
{
    /// <summary>
    /// Gets the lock that guards the object.
    /// </summary>
    ReaderWriterLockSlim Lock { get; }
}
