using System.Security.Cryptography;
using System.Text;

namespace DalroVio.PrivateSecurity;

/// <summary>
/// Encrypts short texts (stored tokens, user data) into Base64 strings, in the salted AES-256-CBC
/// format of <see cref="AesHelper" />.
/// </summary>
/// <remarks>
/// The passphrase is a placeholder: the one of the original program is not in the sources, so
/// texts written by it cannot be read with this one.
/// </remarks>
public class SimplerAES
{
    #region | Fields & Constants |

    private const string PASSPHRASE = "<simpleraes-passphrase>";

    private const string SALTED__ = "Salted__";

    private readonly byte[] m_passphrase = Encoding.UTF8.GetBytes(PASSPHRASE);

    #endregion

    #region | Methods |

    /// <summary>
    /// Returns the text encrypted with a new random salt, as Base64.
    /// </summary>
    public string Encrypt(string text)
    {
        var salt = AesHelper.GenerateSalt(null);
        AesHelper.DeriveKeyAndIv(m_passphrase, salt, out var key, out var iv);

        using var aes = Aes.Create();
        aes.Key = key;
        var encrypted = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv);

        return Convert.ToBase64String(Encoding.UTF8.GetBytes(SALTED__).Concat(salt).Concat(encrypted).ToArray());
    }

    /// <summary>
    /// Returns the text of a Base64 string made by <see cref="Encrypt" />.
    /// </summary>
    /// <exception cref="FormatException">The content is not Base64.</exception>
    /// <exception cref="CryptographicException">The content was not encrypted with this passphrase.</exception>
    public string Decrypt(string encryptedText)
    {
        var data = Convert.FromBase64String(encryptedText);
        if (data.Length < 2 * SALTED__.Length || !AesHelper.TryGetSalt(data, out var salt, out var encrypted))
        {
            throw new CryptographicException("The content is not salted encrypted data");
        }

        AesHelper.DeriveKeyAndIv(m_passphrase, salt, out var key, out var iv);

        using var aes = Aes.Create();
        aes.Key = key;
        return Encoding.UTF8.GetString(aes.DecryptCbc(encrypted, iv));
    }

    #endregion
}
