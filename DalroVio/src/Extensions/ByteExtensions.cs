namespace DalroVio.Extensions;

public static class ByteExtensions
{
	/// <summary>
	/// True for any non-zero byte.
	/// </summary>
	public static bool ToBoolean(this byte value) {
		return value != 0;
	}

	public static string ToHexString(this byte value) {
		return value.ToString("X2");
	}

	public static string ToHexString(this byte value, int count) {
		return value.ToString("X" + count);
	}
}
