using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DalroVio.Encryption;

/// <summary>
/// Stores a <see cref="DataSet" /> as encrypted XML (schema included). The file holds a random
/// 16-byte IV followed by the AES-256-CBC ciphertext; the key is the SHA-256 of the key text.
/// </summary>
public class XMLEncryptor
{
    private readonly byte[] m_key;

    public XMLEncryptor(string key)
    {
        if (string.IsNullOrEmpty(key)) throw new ArgumentException("The key cannot be null or empty", nameof(key));

        m_key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
    }

    /// <summary>
    /// Returns null when there is no file at <paramref name="path" />.
    /// </summary>
    /// <exception cref="CryptographicException">The file was not written with this key.</exception>
    public DataSet ReadEncryptedXML(string path)
    {
        if (!File.Exists(path))
            return null;

        using var file = File.OpenRead(path);
        var iv = new byte[16];
        file.ReadExactly(iv);

        using var aes = Aes.Create();
        using var decryptor = aes.CreateDecryptor(m_key, iv);
        using var crypto = new CryptoStream(file, decryptor, CryptoStreamMode.Read);

        var data = new DataSet();
        data.ReadXml(crypto, XmlReadMode.ReadSchema);
        return data;
    }

    public void WriteEncryptedXML(DataSet data, string path)
    {
        using var aes = Aes.Create();
        aes.Key = m_key;
        aes.GenerateIV();

        using var file = File.Create(path);
        file.Write(aes.IV);

        using var encryptor = aes.CreateEncryptor();
        using var crypto = new CryptoStream(file, encryptor, CryptoStreamMode.Write);
        data.WriteXml(crypto, XmlWriteMode.WriteSchema);
    }
}
