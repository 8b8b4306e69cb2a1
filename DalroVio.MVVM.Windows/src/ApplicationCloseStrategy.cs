using Caliburn.Micro;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.MVVM.Windows
{
	/// <summary>
	/// Implementation of <see cref="Caliburn.Micro.ICloseStrategy{T}"/> that shuts down
	/// entire application in a structured way.
	/// </summary>
	public class ApplicationCloseStrategy<T> : Caliburn.Micro.ICloseStrategy<T>
    {
		#region Methods

		/// <summary>
		/// Evaluates a single yes/no shutdown request.
		/// </summary>
		private static void Evaluate(IEnumerator<T> enumerator, Action<Boolean, IEnumerable<T>> callback, Boolean result = true)
		{
			// Cancellation reports false with an empty list, and an exhausted sequence reports the
			// incoming result; either way the enumerator is disposed once here.
			if (!enumerator.MoveNext() || !result)
			{
				callback(result, new List<T>());
				enumerator.Dispose();
				return;
			}

			var item = enumerator.Current;

			if (item is IConductor conductor)
			{
				// The conductor's own shutdown task, if any, runs before those of its children.
				var shutdownTasks = conductor is IHaveShutdownTask task
					? new[] { task }.Union(conductor.GetChildren().OfType<IHaveShutdownTask>())
					: conductor.GetChildren().OfType<IHaveShutdownTask>();

				var collectionResults = shutdownTasks
					.Select(x => x.GetShutdownTask())
					.WhereNotNull();

				var tasksEnumerator = collectionResults.GetEnumerator();
				var sequential = new SequentialResult(tasksEnumerator);

				EventHandler<ResultCompletionEventArgs>? completed = null;
				completed = (s, e) =>
				{
					sequential.Completed -= completed;

					// On cancel the walk stops and the callback is never called.
					if (!e.WasCancelled)
						Evaluate(enumerator, callback);

					// Disposed only after the next item has been evaluated, which may happen
					// synchronously.
					tasksEnumerator.Dispose();

				};

				sequential.Completed += completed;
				sequential.Execute(new ActionExecutionContext());
			}
			else if (item is IHaveShutdownTask itemTask)
			{
				var task = itemTask.GetShutdownTask();

				if (task == null)
				{
					Evaluate(enumerator, callback);
					return;
				}

				EventHandler<ResultCompletionEventArgs>? completed = null;
				completed = (s, e) =>
				{
					task.Completed -= completed;

					if (!e.WasCancelled)
						Evaluate(enumerator, callback);
				};

				// The walk resumes when this task raises Completed.
				task.Completed += completed;
				task.Execute(new ActionExecutionContext());
			}
			else
			{
				// Items without shutdown work are skipped by recursing at once, so a long run of
				// them deepens the stack.
				Evaluate(enumerator, callback);
			}
		}

		/// <summary>
		/// Executes this strategy.
		/// </summary>
		/// <param name="toClose">Collection of objects that are attempting shutdown.</param>
		/// <param name="callback">The action to call when finished.</param>
		public void Execute(IEnumerable<T> toClose, Action<Boolean, IEnumerable<T>> callback)
			=> Evaluate(toClose.GetEnumerator(), callback);

		#endregion Methods
	}
}
