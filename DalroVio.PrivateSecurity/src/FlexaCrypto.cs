/*
 * Passes data through the decrypting and encrypting streams that CryptoHelper returns, always with
 * StringTable.Text14() as the key argument so that both directions match.
 */
using Localization;
using DalroVio.Encryption;
using System.Security.Cryptography;

namespace DalroVio.PrivateSecurity;

public static class FlexaCrypto
{
    #region | Methods |

    /// <summary>
    /// Decrypt and write to <paramref name="destination"/>.
    /// </summary>
    /// <param name="source"></param>
    /// <param name="destination"></param>
    public static void Decrypt(Stream source, Stream destination)
    {
        using (var decryptor = CryptoHelper.GetDecrypter(source, StringTable.Text14()))
        {
            decryptor.CopyTo(destination);
        }
    }

    /// <summary>
    /// Encrypt <paramref name="source"/> and write to <paramref name="destination"/>.
    /// </summary>
    /// <param name="source"></param>
    /// <param name="destination"></param>
    public static void Encrypt(Stream source, Stream destination)
    {
        using (var encryptor = CryptoHelper.GetEncrypter(destination, StringTable.Text14()))
        {
            source.CopyTo(encryptor);

            // FlushFinalBlock may run only once per stream, so it is skipped when the final block
            // is already flushed; otherwise it writes the last padded block to destination before
            // disposal.
            if (encryptor.HasFlushedFinalBlock)
            {
                encryptor.Flush();
                return;
            }

            encryptor.FlushFinalBlock();
        }
    }

    #endregion

}
