/*
 * Converts between .NET strings and the fixed-size, NUL-terminated byte buffers that the interop
 * structs hold, encoding as ASCII on the way in and decoding as UTF-8 on the way out.
 */
using System.Text;

namespace DalroVio.Wrapper.Audinate.Internal
{
    internal static class NativeMarshalling
    {
        internal static byte[] ToFixedAnsi(string value, int size)
        {
            var raw = new byte[size];
            if (string.IsNullOrEmpty(value))
            {
                return raw;
            }
            
            // Copying at most size - 1 characters leaves the last byte zero as a terminator, so
            // "abcdef" with size 4 gives 61 62 63 00. ASCII encoding turns any non-ASCII character
            // into '?'.
            var length = Math.Min(value.Length, size - 1);
            Encoding.ASCII.GetBytes(value, 0, length, raw, 0);
            
            return raw;
        }

        internal static string ToUtf8String(this byte[] raw)
        {
            if (raw is null or { Length: 0 }) return string.Empty;

            // Find first NUL terminator
            int nullIndex = Array.IndexOf(raw, (byte)0);
            // When there is no NUL, the whole array is decoded, so a completely full buffer still
            // yields its text.
            if (nullIndex < 0)
            {
                nullIndex = raw.Length;
            }

            return Encoding.UTF8.GetString(raw, 0, nullIndex);
        }
    }
}
