using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace DalroVio.Extensions;

public static class ObjectExtensions
{
	public static T ConvertTo<T>(this object value) {
		return (T)value.ConvertTo(typeof(T));
	}

	/// <summary>
	/// Converts the value to the type: the value itself when it already is one, enums from their
	/// name or number, IConvertible values with the invariant culture, others through their type
	/// converters.
	/// </summary>
	/// <exception cref="InvalidCastException">The value cannot be converted.</exception>
	public static object ConvertTo(this object value, Type type) {
		if (value.TryConvertTo(type, out var result)) {
			return result;
		}
		throw new InvalidCastException($"Unable to convert '{value}' to {type}");
	}

	public static bool TryConvertTo<T>(this object value, [MaybeNullWhen(false)] out T result) {
		if (value.TryConvertTo(typeof(T), out var converted)) {
			result = (T)converted;
			return true;
		}
		result = default;
		return false;
	}

	public static bool TryConvertTo(this object value, Type type, out object result) {
		result = null;

		if (value == null) {
			return type.AcceptsNullAsValidValue();
		}

		if (type.IsInstanceOfType(value)) {
			result = value;
			return true;
		}

		var target = Nullable.GetUnderlyingType(type) ?? type;

		try {
			if (target.IsEnum) {
				if (value is string text) {
					if (Enum.TryParse(target, text, true, out var parsed)) {
						result = parsed;
						return true;
					}
					return false;
				}
				result = Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
				return true;
			}

			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target)) {
				result = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
				return true;
			}

			var converter = TypeDescriptor.GetConverter(target);
			if (converter.CanConvertFrom(value.GetType())) {
				result = converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
				return result != null;
			}

			converter = TypeDescriptor.GetConverter(value.GetType());
			if (converter.CanConvertTo(target)) {
				result = converter.ConvertTo(null, CultureInfo.InvariantCulture, value, target);
				return result != null;
			}
		}
		catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException || ex is ArgumentException || ex is NotSupportedException) {
			result = null;
		}

		return false;
	}

	/// <summary>
	/// Disposes the object when it is disposable.
	/// </summary>
	public static void TryDisposeIfPossible(this object value) {
		(value as IDisposable)?.Dispose();
	}

	/// <summary>
	/// Disposes the object when it is disposable, ignoring any failure; used in clean-up code
	/// that must go on. Returns whether the object was disposed.
	/// </summary>
	public static bool TryDispose(this object value) {
		try {
			if (value is IDisposable disposable) {
				disposable.Dispose();
				return true;
			}
		}
		catch (Exception) {
			// Clean-up must not throw.
		}
		return false;
	}

	/// <summary>
	/// True when the value equals any of the values given.
	/// </summary>
	public static bool IsAny<T>(this T value, params T[] values) {
		return values != null && values.Contains(value);
	}
}
