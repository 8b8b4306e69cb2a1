namespace DalroVio.Extensions;

public static class BooleanExtensions
{
	/// <summary>
	/// 1 for true, 0 for false.
	/// </summary>
	public static byte ToByte(this bool value) {
		return value ? (byte)1 : (byte)0;
	}

	public static string ToHexString(this bool value) {
		return value.ToByte().ToHexString();
	}

	/// <summary>
	/// 1 for true, 0 for false.
	/// </summary>
	public static ushort ToUInt16(this bool value) {
		return value ? (ushort)1 : (ushort)0;
	}

	/// <summary>
	/// 1 for true, 0 for false.
	/// </summary>
	public static short ToInt16(this bool value) {
		return value ? (short)1 : (short)0;
	}

	public static string ToHexString(this bool value, int count) {
		return value.ToByte().ToHexString(count);
	}
}
