using System;
using System.Threading.Tasks;

namespace DalroVio.Extensions;

public static class TaskExtensions
{
	/// <summary>
	/// Waits for the result of an asynchronous function from synchronous code. The function runs on
	/// the thread pool, so its continuations never need the caller's (blocked) synchronization
	/// context and cannot deadlock on it. Its exception, if any, is thrown as is.
	/// </summary>
	public static T SafeGetResult<T>(Func<Task<T>> function) {
		return Task.Run(function).GetAwaiter().GetResult();
	}
}
