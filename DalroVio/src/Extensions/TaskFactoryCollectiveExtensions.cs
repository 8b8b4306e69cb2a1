using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalroVio.Extensions;

/// <summary>
/// Starts work on a worker thread after a delay, once for all the starts that come while it waits:
/// a burst of starts for one context key runs the action a single time.
/// </summary>
public static class TaskFactoryCollectiveExtensions
{
	private sealed class Pending
	{
		public DateTime Due;
		public Task Task;
	}

	private static readonly Dictionary<object, Pending> m_pending = new Dictionary<object, Pending>();

	/// <summary>
	/// Runs the action <paramref name="delay" /> ms from now unless a run for the same key (the
	/// action itself when <paramref name="contextKey" /> is null) is already waiting: then this start
	/// joins it and, when <paramref name="restartDelay" /> is true, pushes it back by the delay.
	/// </summary>
	public static Task StartNewCollective(this TaskFactory factory, Action action, int delay, bool restartDelay = true, object contextKey = null) {
		if (action == null) {
			throw new ArgumentNullException(nameof(action));
		}

		object key = contextKey ?? action;
		lock (m_pending) {
			if (m_pending.TryGetValue(key, out var waiting)) {
				if (restartDelay) {
					waiting.Due = DateTime.UtcNow.AddMilliseconds(delay);
				}
				return waiting.Task;
			}

			var pending = new Pending { Due = DateTime.UtcNow.AddMilliseconds(delay) };
			m_pending.Add(key, pending);
			pending.Task = factory.StartNew(async () => {
				while (true) {
					TimeSpan wait;
					lock (m_pending) {
						wait = pending.Due - DateTime.UtcNow;
						if (wait <= TimeSpan.Zero) {
							m_pending.Remove(key);
							break;
						}
					}
					await Task.Delay(wait);
				}
				action();
			}).Unwrap();
			return pending.Task;
		}
	}
}
