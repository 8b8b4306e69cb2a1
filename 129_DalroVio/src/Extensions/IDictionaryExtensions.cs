namespace DalroVio.Extensions;

public static class IDictionaryExtensions
{
	/// <summary>
	/// Reads the value stored under the key as a T: false (and the default of T) when the key is
	/// missing or its value is not a T.
	/// </summary>
	public static bool TryGetValue<T>(this IDictionary<string, object> current, string key, out T value) {
		return current.TryGetValue<string, object, T>(key, out value);
	}

	/// <summary>
	/// Reads the value stored under the key as a T: false (and the default of T) when the key is
	/// missing or its value is not a T.
	/// </summary>
	public static bool TryGetValue<TKey, TValue, T>(this IDictionary<TKey, TValue> current, TKey key, out T value) {
		if (current.TryGetValue(key, out TValue stored) && stored is T typed) {
			value = typed;
			return true;
		}

		value = default;
		return false;
	}
}
