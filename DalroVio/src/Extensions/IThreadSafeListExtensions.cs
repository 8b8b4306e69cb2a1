/*
 * Runs duplicate-skipping adds under one upgradeable read hold, keeping each Contains check
 * together with its Add; the casts select the plain IList<T> overloads instead of these.
 */
using DalroVio.Collections.Threading;

namespace DalroVio.Extensions;
public static class IThreadSafeListExtensions
{
	public static bool AddIfNotExist<T>(this IThreadSafeList<T> current, T newItem) {
		using (var token = current.Lock.CreateUpgradeableReadToken()) {
			token.Acquire();
			return ((IList<T>)current).AddIfNotExist(newItem);
		}
	}

	public static void AddRangeIfNotExist<T>(this IThreadSafeList<T> current, IEnumerable<T> newItems) {
		using (var token = current.Lock.CreateUpgradeableReadToken()) {
			token.Acquire();
			foreach (T newItem in newItems) {
				((IList<T>)current).AddIfNotExist(newItem);
			}
		}
	}
}
