using System.Collections;
using System.Collections.Generic;
using DalroVio.Threading;

namespace DalroVio.Collections.Threading;

/// <summary>
/// Defines a thread safe enumerable item
/// </summary>
/// <typeparam name="T">The generic type param</typeparam>
public interface IThreadSafeEnumerable<out T> : IEnumerable<T>, IThreadSafeEnumerable
{
	/// <summary>
	/// Gets the unsafe enumerator to use with a lock template, using GetUnsafeEnumerator.
	/// </summary>
	new IEnumerator<T> GetUnsafeEnumerator();
}
/// <summary>
/// Defines an object that supports thread safe operations
/// </summary>
public interface IThreadSafeEnumerable : IThreadSafe, IEnumerable
{
	/// <summary>
	/// Gets the unsafe enumerator to use with a lock template, using GetUnsafeEnumerator.
	/// </summary>
	IEnumerator GetUnsafeEnumerator();
}
