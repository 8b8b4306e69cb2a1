/*
 * Encrypts and decrypts data with AES under a key and IV derived from a passphrase and a random
 * 8-byte salt, using a layout of the marker Salted__, then the salt, then the ciphertext. Encrypt
 * reads the whole input, gets a salt from GenerateSalt, derives key and IV with DeriveKeyAndIv,
 * writes the header and then the ciphertext. Decrypt splits the header off with TryGetSalt and
 * derives the same key and IV from the stored salt. The file overloads only open the streams and
 * hand them to the stream overloads.
 */
using DalroVio.Extensions;
using System.Text;
using System.Security.Cryptography;

namespace DalroVio.PrivateSecurity;

public static class AesHelper
{
    #region | Fields & Constants |

    /// <summary>
    /// Every encrypted output starts with these eight bytes; TryGetSalt also uses its length as the
    /// salt length, which matches the 8 bytes from GenerateSalt.
    /// </summary>
    private const string SALTED__ = "Salted__";

    #endregion

    #region | Methods |

    /// <summary>
    /// Decrypt from <paamref name="inputStream"/>, write to <paramref name="outputStream"/>.
    /// </summary>
    /// <param name="inputStream"></param>
    /// <param name="outputStream"></param>
    /// <param name="passphrase"></param>
    /// <param name="mode"></param>
    /// <returns></returns>
    /// <exception cref="NullReferenceException"></exception>
    public static bool Decrypt(Stream inputStream, Stream outputStream, byte[] passphrase, CipherMode mode = CipherMode.CBC)
    {
        // read remaining bytes and get salt
        TryGetSalt(inputStream.ToArray(), out var salt, out var encodedData);
        // The same passphrase and salt give the same key and IV that Encrypt used, so decryption
        // works only with the salt read from the header.
        DeriveKeyAndIv(passphrase, salt, out var key, out var iv);

        // These checks run before the try block, so their exceptions reach the caller instead of
        // becoming a false result; an input of exactly 16 bytes leaves encodedData empty and lands
        // here.
        if (encodedData == null || encodedData.Length == 0) {
            throw new NullReferenceException(nameof(encodedData));
        }
        if (key == null || key.Length == 0) {
            throw new NullReferenceException(nameof(key));
        }
        if (iv == null || iv.Length == 0) {
            throw new NullReferenceException(nameof(iv));
        }

        Aes? aes = null;
        ICryptoTransform? cryptoTransform = null;
        MemoryStream? memoryStream = null;
        CryptoStream? cryptoStream = null;

        try {
            aes = Aes.Create();
            aes.Mode = mode;
            aes.BlockSize = 128;
            aes.KeySize = 256;
            aes.Key = key;
            aes.IV = iv;

            cryptoTransform = aes.CreateDecryptor(aes.Key, aes.IV);
            memoryStream = new(encodedData);
            cryptoStream = new(memoryStream, cryptoTransform, CryptoStreamMode.Read);
            // Reading through the CryptoStream decrypts and strips the padding; a wrong passphrase
            // usually fails on the last block's padding, and the exception makes the method return
            // false, while blocks already copied stay in outputStream.
            cryptoStream.CopyTo(outputStream);
        }
        catch {
            return false;
        }
        finally {
            cryptoStream?.Dispose();
            memoryStream?.Dispose();
            cryptoTransform?.Dispose();
            aes?.Dispose();
        }
        return true;
    }

    /// <summary>
    /// Decrypt from <paamref name="inputFile"/>, write to <paramref name="outputFile"/>.
    /// </summary>
    /// <param name="inputFile"></param>
    /// <param name="outputFile"></param>
    public static bool Decrypt(string inputFile, string outputFile, byte[] passphrase, CipherMode mode = CipherMode.CBC)
    {
        FileStream? fileStream = null;
        Stream? outputStream = null;

        try {
            fileStream = new(inputFile, FileMode.Open, FileAccess.Read);
            // FileMode.Create truncates an existing output file before decryption starts, so a
            // failed run leaves it empty or partly written.
            outputStream = new FileStream(outputFile, FileMode.Create);
            return Decrypt(fileStream, outputStream, passphrase, mode);
        }
        catch (Exception ex) {
            // Unlike the file Encrypt overload, this overload logs errors to the console and
            // returns false instead of rethrowing.
            Console.WriteLine(ex);
            return false;
        }
        finally {
            fileStream?.Dispose();
            outputStream?.Dispose();
        }
    }

    public static void DeriveKeyAndIv(byte[] data, byte[] salt, out byte[] key, out byte[] iv)
    {
        // A null hash makes the main overload use MD5 with a single round.
        DeriveKeyAndIv(data, salt, null, out key, out iv);
    }

    /// <summary>
    /// Builds 48 bytes by chaining hashes: the first block is Hash(data+salt), each later block is
    /// Hash(previous block+data+salt), and each block is rehashed count-1 more times. With MD5 (16
    /// bytes) and count 1 this gives D1, D2 and D3, so the key is D1 followed by D2 and the IV is
    /// D3; a 32-byte hash gives two blocks, and the IV is the first 16 bytes of the second.
    /// </summary>
    public static void DeriveKeyAndIv(byte[] data, byte[]? salt, int count, HashAlgorithm? hash, out byte[] key, out byte[] iv)
    {
        var concatenatedHashes = new List<byte>();
        var password = new byte[data.Length + (salt != null ? salt.Length : 0)];
        Buffer.BlockCopy(data, 0, password, 0, data.Length);
        if (salt != null) {
            Buffer.BlockCopy(salt, 0, password, data.Length, salt.Length);
        }

        hash ??= MD5.Create();
        var hashBytes = hash.ComputeHash(password);

        // A count of 1 or less keeps the single hash.
        for(var i = 1; i < count; i++) {
            hashBytes = hash.ComputeHash(hashBytes);
        }

        concatenatedHashes.AddRange(hashBytes);

        // 48 is the 32-byte key plus the 16-byte IV; bytes past 48 from the last block are
        // dropped.
        while (concatenatedHashes.Count < 48) {
            password = new byte[hashBytes.Length + data.Length + (salt != null ? salt.Length : 0)];
            Buffer.BlockCopy(hashBytes, 0, password, 0, hashBytes.Length);
            Buffer.BlockCopy(data, 0, password, hashBytes.Length, data.Length);
            if (salt != null) {
                Buffer.BlockCopy(salt, 0, password, hashBytes.Length + data.Length, salt.Length);
            }

            hashBytes = hash.ComputeHash(password);

            for (var i = 1; i < count; i++) {
                hashBytes = hash.ComputeHash(hashBytes);
            }

            concatenatedHashes.AddRange(hashBytes);
        }

        // Clear releases the hash object, including one passed in by the caller, so the caller
        // can't reuse it afterwards.
        hash.Clear();

        key = new byte[32];
        iv = new byte[16];
        concatenatedHashes.CopyTo(0, key, 0, 32);
        concatenatedHashes.CopyTo(32, iv, 0, 16);
    }

    public static void DeriveKeyAndIv(string passphrase, byte[] salt, out byte[] key, out byte[] iv)
    {
        // The passphrase is encoded as UTF-8, so this gives the same result as the byte overload
        // called with those UTF-8 bytes.
        DeriveKeyAndIv(Encoding.UTF8.GetBytes(passphrase), salt, out key, out iv);
    }

    public static void DeriveKeyAndIv(string passphrase, byte[] salt, HashAlgorithm hash, out byte[] key, out byte[] iv)
    {
        DeriveKeyAndIv(Encoding.UTF8.GetBytes(passphrase), salt, 1, hash, out key, out iv);
    }

    public static void DeriveKeyAndIv(byte[] data, byte[] salt, HashAlgorithm? hash, out byte[] key, out byte[] iv)
    {
        DeriveKeyAndIv(data, salt, 1, hash, out key, out iv);
    }

    /// <summary>
    /// Read bytes from <paramref name="inputStream"/>, write encrypted bytes to <paramref name="outputStream"/>.
    /// </summary>
    /// <param name="inputStream"></param>
    /// <param name="outputStream"></param>
    /// <param name="passphrase"></param>
    /// <param name="mode"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="NullReferenceException"></exception>
    public static bool Encrypt(Stream inputStream, Stream outputStream, byte[] passphrase, CipherMode mode = CipherMode.CBC)
    {
        // The whole input is held in memory; empty input throws instead of producing an output
        // that has only a header.
        var data = inputStream.ToArray();

        if (data == null || data.Length == 0) {
            throw new ArgumentNullException(nameof(data));
        }

        // A fresh random salt per call means encrypting the same data twice gives different
        // outputs.
        var salt = GenerateSalt(data);

        DeriveKeyAndIv(passphrase, salt, out var key, out var iv);

        if (key == null || key.Length == 0) {
            throw new NullReferenceException(nameof(key));
        }

        if (iv == null || iv.Length == 0) {
            throw new NullReferenceException(nameof(iv));
        }

        Aes? aes = null;
        ICryptoTransform? cryptoTransform = null;
        MemoryStream? memoryStream = null;
        CryptoStream? cryptoStream = null;

        try {
            aes = Aes.Create();
            aes.Mode = mode;
            aes.BlockSize = 128;
            aes.KeySize = 256;
            aes.Key = key;
            aes.IV = iv;

            cryptoTransform = aes.CreateEncryptor(aes.Key, aes.IV);

            // write salted__ and salt
            foreach(var b in Encoding.UTF8.GetBytes(SALTED__).Merge(salt)) {
                outputStream.WriteByte(b);
            }

            memoryStream = new(data);
            cryptoStream = new(memoryStream, cryptoTransform, CryptoStreamMode.Read);
            // Reading the CryptoStream pads and encrypts; with AES's default PKCS7 padding in CBC
            // mode, a 20-byte input becomes 32 bytes of ciphertext, so the output is 16 + 32 = 48
            // bytes.
            cryptoStream.CopyTo(outputStream);
        }
        catch {
            return false;
        }
        finally {
            cryptoStream?.Dispose();
            memoryStream?.Dispose();
            cryptoTransform?.Dispose();
            aes?.Dispose();
        }
        return true;
    }

    /// <summary>
    /// Read bytes from <paramref name="inputFile"/>, encrypt them, and write bytes to <paramref name="outputFile"/>.
    /// </summary>
    /// <param name="inputFile"></param>
    /// <param name="outputFile"></param>
    /// <exception cref="Exception"></exception>
    public static bool Encrypt(string inputFile, string outputFile, byte[] passphrase, CipherMode mode = CipherMode.CBC)
    {
        FileStream? inputStream = null, outputStream = null;

        try {
            inputStream = new FileStream(inputFile, FileMode.Open, FileAccess.Read);
            outputStream = new FileStream(outputFile, FileMode.Create);
            return Encrypt(inputStream, outputStream, passphrase, mode);
        }
        catch (Exception ex) {
            Console.WriteLine(ex);
            // File-opening errors and the empty-input exception are logged and rethrown, but
            // failures inside the cipher still come back as false from the stream overload.
            throw;
        }
        finally {
            inputStream?.Dispose();
            outputStream?.Dispose();
        }
    }

    public static byte[] GenerateSalt(byte[] data)
    {
        // The salt is always 8 bytes from RandomNumberGenerator, whatever data holds.
        return RandomNumberGenerator.GetBytes(8);
    }

    /// <summary>
    /// Splits data into the marker, 8 salt bytes and the rest; for a 40-byte input the salt is
    /// bytes 8 to 15 and unsaltedData is the last 24 bytes. Input shorter than 16 bytes gives a
    /// negative array length and throws, and a wrong marker returns false with salt and
    /// unsaltedData left as newly allocated arrays that were never filled.
    /// </summary>
    public static bool TryGetSalt(byte[] data, out byte[] salt, out byte[] unsaltedData)
    {
        var saltedBytes = new byte[SALTED__.Length];
        salt = new byte[SALTED__.Length];
        unsaltedData = new byte[data.Length - salt.Length - saltedBytes.Length];

        Buffer.BlockCopy(data, 0, saltedBytes, 0, saltedBytes.Length);

        // The marker is compared as decoded UTF-8 text, not byte by byte.
        if (Encoding.UTF8.GetString(saltedBytes) != SALTED__) {
            return false;
        }

        Buffer.BlockCopy(data, saltedBytes.Length, salt, 0, salt.Length);
        Buffer.BlockCopy(data, salt.Length + saltedBytes.Length, unsaltedData, 0, unsaltedData.Length);
        return true;
    }

    #endregion

}
