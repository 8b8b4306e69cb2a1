using System.Collections;
using System.Collections.Generic;

namespace DalroVio.Collections.Threading;

/// <summary>
/// Defines a list whose operations are guarded by its lock.
/// </summary>
/// <typeparam name="T">The type of the items</typeparam>
public interface IThreadSafeList<T> : IList<T>, IThreadSafeCollection<T>
{
}

/// <summary>
/// Defines a non-generic list whose operations are guarded by its lock.
/// </summary>
public interface IThreadSafeList : IList, IThreadSafeCollection
{
}
