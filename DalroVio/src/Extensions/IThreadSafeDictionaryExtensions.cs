/*
 * Adds check-then-act operations to thread-safe dictionaries. Each runs under one upgradeable read
 * hold, so no other upgradeable or write holder gets between the lookup and the change that
 * follows.
 */
using DalroVio.Collections.Threading;
using System.Diagnostics.CodeAnalysis;

namespace DalroVio.Extensions;
public static class IThreadSafeDictionaryExtensions
{
	public static bool AddIfNotExist<TK, TV>(this IThreadSafeDictionary<TK, TV> me, TK key, TV value) {
		using (var writeToken = me.Lock.CreateUpgradeableReadToken()) {
			writeToken.Acquire();
			if (me.ContainsKey(key)) {
				return false;
			}

			me.Add(key, value);
		}

		return true;
	}

	public static bool Remove<TKey, TValue>(this IThreadSafeDictionary<TKey, TValue> dictionary, TKey key, [MaybeNullWhen(false)] out TValue value) {
		using (var writeToken = dictionary.Lock.CreateUpgradeableReadToken()) {
			writeToken.Acquire();
			// The caller receives the value found by TryGetValue, read before the entry is
			// removed.
			if (dictionary.TryGetValue(key, out value)) {
				dictionary.Remove(key);
				return true;
			}
		}

		value = default;
		return false;
	}
}
