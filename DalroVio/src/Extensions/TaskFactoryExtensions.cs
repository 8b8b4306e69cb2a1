using System;
using System.Threading.Tasks;

namespace DalroVio.Extensions;

public static class TaskFactoryExtensions
{
	/// <summary>
	/// Starts the action on the thread pool.
	/// </summary>
	public static Task StartNewSingle(this TaskFactory factory, Action action) {
		return factory.StartNew(action);
	}

	/// <summary>
	/// Starts the asynchronous function on the thread pool and returns one task that completes when
	/// the task the function returns completes (not the outer task that only started it).
	/// </summary>
	public static Task StartNewSingle(this TaskFactory factory, Func<Task> function) {
		return factory.StartNew(function).Unwrap();
	}

	/// <summary>
	/// Ends the recursive-start context of the key (see StartNewRecursive): a re-run asked while
	/// its work runs is dropped. Owners call it when they are disposed.
	/// </summary>
	public static void RemoveInvokeContexts(object contextKey) {
		TaskFactoryRecursiveExtensions.RemoveContext(contextKey);
	}
}
