using System.Collections.ObjectModel;
using System.Text;

namespace DalroVio.Extensions;

public static class ArrayExtensions
{
	/// <summary>
	/// Returns a new array holding the same items (a shallow copy).
	/// </summary>
	public static T[] GetCopy<T>(this T[] current) {
		return (T[])current.Clone();
	}

	public static T[] ToSubArray<T>(this T[] current, int offset) {
		return current.ToSubArray(offset, current.Length - offset);
	}

	public static T[] ToSubArray<T>(this T[] current, int offset, int count) {
		var result = new T[count];
		Array.Copy(current, offset, result, 0, count);
		return result;
	}

	/// <summary>
	/// Sets every item of the array to the value.
	/// </summary>
	public static void Fill<T>(this T[] current, T value) {
		Array.Fill(current, value);
	}

	/// <summary>
	/// Copies count items from sourceIndex of this array into destination at destinationIndex; both ranges must hold count items.
	/// </summary>
	public static void CopyTo<T>(this T[] current, int sourceIndex, T[] destination, int destinationIndex, int count) {
		Array.Copy(current, sourceIndex, destination, destinationIndex, count);
	}

	/// <summary>
	/// Compares two byte arrays as big-endian unsigned numbers (a shorter array counts as padded
	/// with leading zeros): negative, zero or positive like <see cref="IComparable.CompareTo" />.
	/// </summary>
	public static int Compare(this byte[] current, byte[] other) {
		var length = Math.Max(current.Length, other.Length);

		for (var i = 0; i < length; i++) {
			int a = i < length - current.Length ? 0 : current[i - (length - current.Length)];
			int b = i < length - other.Length ? 0 : other[i - (length - other.Length)];

			if (a != b) {
				return a.CompareTo(b);
			}
		}

		return 0;
	}

	/// <summary>
	/// Adds the value to the big-endian number held by the bytes, in place; a carry out of the
	/// first byte is dropped, so the number wraps around.
	/// </summary>
	public static void SumWithWrapAround(this byte[] current, uint value) {
		ulong carry = value;

		for (var i = current.Length - 1; i >= 0 && carry != 0; i--) {
			carry += current[i];
			current[i] = (byte)carry;
			carry >>= 8;
		}
	}

	public static byte[] SumWithWrapAroundAsNew(this byte[] current, uint value) {
		var result = (byte[])current.Clone();
		result.SumWithWrapAround(value);
		return result;
	}

	/// <summary>
	/// Subtracts the value from the big-endian number held by the bytes, in place; going below
	/// zero wraps around.
	/// </summary>
	public static void SubtractWithWrapAround(this byte[] current, uint value) {
		long borrow = value;

		for (var i = current.Length - 1; i >= 0 && borrow != 0; i--) {
			var digit = current[i] - (borrow & 0xFF);
			borrow >>= 8;

			if (digit < 0) {
				digit += 256;
				borrow++;
			}

			current[i] = (byte)digit;
		}
	}

	/// <summary>
	/// The bytes as upper-case hexadecimal text, two digits each, e.g. "0AFF".
	/// </summary>
	public static string ToHexString(this byte[] current) {
		var builder = new StringBuilder(current.Length * 2);

		foreach (var b in current) {
			builder.Append(b.ToString("X2"));
		}

		return builder.ToString();
	}

	/// <summary>
	/// A read-only view of the array; later changes to the array show through it.
	/// </summary>
	public static ReadOnlyCollection<T> AsReadOnly<T>(this T[] current) {
		return Array.AsReadOnly(current);
	}

	/// <summary>
	/// Searches the sorted array for the value: its index, or the bitwise complement of the index
	/// of the first larger item when it is not found (Array.BinarySearch).
	/// </summary>
	public static int BinarySearch<T>(this T[] current, T value) {
		return Array.BinarySearch(current, value);
	}

	/// <summary>
	/// The values' bytes one after the other, each in the machine's byte order (4 bytes a value).
	/// </summary>
	public static byte[] ToByteArray(this float[] current) {
		var result = new byte[current.Length * sizeof(float)];
		Buffer.BlockCopy(current, 0, result, 0, result.Length);
		return result;
	}
}
