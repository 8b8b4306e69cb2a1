namespace DalroVio.Extensions;
public static class IntPtrExtensions
{
	/// <summary>
	/// Retrieves the high-order word from the specified 32-bit value.
	/// </summary>
	/// <param name="ptr"></param>
	/// <returns></returns>
	public static short GetHighWord(this nint ptr) {
		// The result is bits 16 to 31 of the value, reinterpreted as a signed short; for example,
		// 0x8001_0000 gives -32767.
		return (short)((ptr.ToInteger() >> 16) & 0xffff);
	}

	/// <summary>
	/// Retrieves the low-order word from the specified 32-bit value.
	/// </summary>
	/// <param name="ptr"></param>
	/// <returns></returns>
	public static short GetLowWord(this nint ptr) {
		return (short)(ptr.ToInteger() & 0xffff);
	}

	/// <summary>
	/// Converts this <see cref="IntPtr"/> to an <see cref="Int32"/> if on a 32-bit OS and an <see cref="Int64"/> if on a 64-bit OS.  64-bit reading won't work properly inside a 32-bit process.
	/// </summary>
	/// <param name="ptr"></param>
	/// <returns></returns>
	public static long ToInteger(this nint ptr) {
		// In a 32-bit process the pointer is read as Int32, so the value is sign-extended to long.
		return Environment.Is64BitProcess ? ptr.ToInt64() : ptr.ToInt32();
	}
}
