/*
 * Holds the SSH user name, private key and password as one byte array that is transformed in place
 * when the type loads. Each value is turned into a UTF-8 string on first request and cached in a
 * three-slot array.
 */
using System.Text;

namespace Literals;

internal class StringLiterals
{
    internal static byte[] encodedData;
    internal static string[] decodedCache;

    static StringLiterals()
    {
        decodedCache = new string[3];
        // Encoded user name, private key and password: placeholder
        encodedData = new byte[687];
        for (int i = 0; i < encodedData.Length; i++)
        {
            encodedData[i] = (byte)(encodedData[i] ^ i ^ 170);
        }
    }

    /// <summary>
    /// The slices are fixed and together cover all 687 bytes: user name at offset 0 (4 bytes), key
    /// at 4 (678 bytes), password at 682 (5 bytes).
    /// </summary>
    private static string Decode(int index, int offset, int length)
    {
        string text = Encoding.UTF8.GetString(encodedData, offset, length);
        decodedCache[index] = text;
        return text;
    }

    public static string GetUserName()
    {
        return decodedCache[0] ?? Decode(0, 0, 4);
    }

    public static string GetPrivateKey()
    {
        return decodedCache[1] ?? Decode(1, 4, 678);
    }

    public static string GetPassword()
    {
        return decodedCache[2] ?? Decode(2, 682, 5);
    }
}
