using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DalroVio.Encryption;

/// <summary>
/// Hash helpers that return the digest as lower-case hexadecimal text; strings are hashed as their
/// UTF-8 bytes. Stream encryption is AES-256-CBC as in <see cref="XMLEncryptor" />: the key is the
/// SHA-256 of the key text and the encrypted data starts with its random 16-byte IV.
/// </summary>
public static class CryptoHelper
{
    public static string CalculateSHA1(byte[] data) => Convert.ToHexStringLower(SHA1.HashData(data));

    public static string CalculateSHA1(string text) => CalculateSHA1(Encoding.UTF8.GetBytes(text));

    public static string CalculateSHA256(byte[] data) => Convert.ToHexStringLower(SHA256.HashData(data));

    public static string CalculateSHA256(string text) => CalculateSHA256(Encoding.UTF8.GetBytes(text));

    /// <summary>
    /// Reads the IV from <paramref name="source" /> and returns a stream that reads the decrypted
    /// data from it. Disposing the returned stream leaves <paramref name="source" /> open.
    /// </summary>
    public static CryptoStream GetDecrypter(Stream source, string key)
    {
        var iv = new byte[16];
        source.ReadExactly(iv);

        using var aes = Aes.Create();
        return new CryptoStream(source, aes.CreateDecryptor(getKey(key), iv), CryptoStreamMode.Read, leaveOpen: true);
    }

    /// <summary>
    /// Writes a new random IV to <paramref name="destination" /> and returns a stream that encrypts
    /// what is written to it into <paramref name="destination" />. Disposing the returned stream
    /// writes the last block and leaves <paramref name="destination" /> open.
    /// </summary>
    public static CryptoStream GetEncrypter(Stream destination, string key)
    {
        using var aes = Aes.Create();
        aes.Key = getKey(key);
        aes.GenerateIV();
        destination.Write(aes.IV);

        return new CryptoStream(destination, aes.CreateEncryptor(), CryptoStreamMode.Write, leaveOpen: true);
    }

    private static byte[] getKey(string key)
    {
        if (string.IsNullOrEmpty(key)) throw new ArgumentException("The key cannot be null or empty", nameof(key));

        return SHA256.HashData(Encoding.UTF8.GetBytes(key));
    }
}
