using DalroVio.Collections.ObjectModel;

namespace DalroVio.Extensions;

public static class DictionaryExtensions
{
	/// <summary>
	/// A read-only view over the dictionary; later changes of the dictionary show through it.
	/// </summary>
	public static ReadOnlyDictionary<TKey, TValue> AsReadOnly<TKey, TValue>(this Dictionary<TKey, TValue> current) {
		return new ReadOnlyDictionary<TKey, TValue>(current);
	}

	/// <summary>
	/// Adds each item under its key into this dictionary and returns it; a later item replaces an earlier one.
	/// </summary>
	public static Dictionary<TKey, TValue> Concat<TKey, TValue, TItem>(this Dictionary<TKey, TValue> current, IEnumerable<TItem> items, Func<TItem, TKey> keySelector, Func<TItem, TValue> valueSelector) {
		foreach (var item in items)
			current[keySelector(item)] = valueSelector(item);
		return current;
	}

	/// <summary>
	/// Adds the value under the key unless the key is there already; true when it was added.
	/// </summary>
	public static bool AddIfNotExist<TKey, TValue>(this IDictionary<TKey, TValue> current, TKey key, TValue value) {
		if (current.ContainsKey(key)) {
			return false;
		}

		current.Add(key, value);
		return true;
	}

	/// <summary>
	/// Sets <paramref name="key" /> to <paramref name="value" />; true when the key was added, false when its value was replaced.
	/// </summary>
	public static bool TryAddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> current, TKey key, TValue value) {
		var added = !current.ContainsKey(key);
		current[key] = value;
		return added;
	}
}
