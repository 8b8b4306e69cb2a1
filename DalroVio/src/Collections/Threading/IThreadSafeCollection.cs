using System.Collections;
using System.Collections.Generic;

namespace DalroVio.Collections.Threading;

/// <summary>
/// Defines a collection whose operations are guarded by its lock; hold Lock to run several calls
/// as one unit.
/// </summary>
/// <typeparam name="T">The type of the items</typeparam>
public interface IThreadSafeCollection<T> : ICollection<T>, IThreadSafeEnumerable<T>
{
}

/// <summary>
/// Defines a non-generic collection whose operations are guarded by its lock.
/// </summary>
public interface IThreadSafeCollection : ICollection, IThreadSafeEnumerable
{
}
