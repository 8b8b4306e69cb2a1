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


	/// <summary>
	/// Reads the value stored under the key converted to a T (a uint to an enum, a text to a
	/// number...): false (and the default of T) when the key is missing or the value cannot be
	/// converted.
	/// </summary>
	public static bool TryGetValueAndConvert<T>(this IDictionary<string, object> current, string key, out T value) {
		if (current.TryGetValue(key, out var stored) && stored.TryConvertTo(out value)) {
			return true;
		}

		value = default;
		return false;
	}

	/// <summary>
	/// Like the out form, but leaves the value as it was when the key is missing or the value
	/// cannot be converted, so the caller's starting value stands.
	/// </summary>
	public static bool TryGetValueAndConvert<TValue, T>(this IDictionary<string, TValue> current, string key, ref T value) {
		if (current.TryGetValue(key, out var stored) && stored.TryConvertTo(out T converted)) {
			value = converted;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Reads the text stored under the key converted to a T with the format provider (the
	/// current culture when null): false (and the default of T) when the key is missing or the
	/// text cannot be converted.
	/// </summary>
	public static bool TryGetValueAndConvert<T>(this IDictionary<string, string> current, string key, out T value, IFormatProvider formatProvider) {
		value = default;
		if (!current.TryGetValue(key, out var text)) {
			return false;
		}

		var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
		try {
			value = (T)(target.IsEnum ? Enum.Parse(target, text, true) : Convert.ChangeType(text, target, formatProvider));
			return true;
		}
		catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException) {
			value = default;
			return false;
		}
	}
}
