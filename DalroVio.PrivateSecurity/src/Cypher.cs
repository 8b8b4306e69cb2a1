using System.Security.Cryptography;
using System.Text;

namespace DalroVio.PrivateSecurity;

/// <summary>
/// Encryption of the program's own files (audio system files, cloud sync data, update feeds,
/// firmware images), in the salted AES-256-CBC format of <see cref="AesHelper" />.
/// </summary>
/// <remarks>
/// The passphrases are placeholders: the ones of the original program are not in the sources, so
/// files written by it cannot be read with these.
/// </remarks>
public static class Cypher
{
    #region | Fields & Constants |

    private const string PASSPHRASE = "<cypher-passphrase>";

    /// <summary>
    /// Firmware images are encrypted per model; {0} is the model.
    /// </summary>
    private const string FIRMWARE_PASSPHRASE_FORMAT = "<firmware-passphrase:{0}>";

    #endregion

    #region | Methods |

    /// <summary>
    /// Decrypts the rest of <paramref name="input"/> into <paramref name="output"/>.
    /// </summary>
    public static bool Decrypt(Stream input, Stream output)
    {
        return AesHelper.Decrypt(input, output, Encoding.UTF8.GetBytes(PASSPHRASE));
    }

    /// <summary>
    /// Decrypts <paramref name="input"/> into <paramref name="output"/>, which the caller reads from
    /// the start afterwards.
    /// </summary>
    public static bool Decrypt(Stream input, ref Stream output)
    {
        return Decrypt(input, output);
    }

    public static bool Decrypt(string inputFile, Stream output)
    {
        using var input = File.OpenRead(inputFile);
        return Decrypt(input, output);
    }

    public static bool Decrypt(string inputFile, out byte[] data)
    {
        using var output = new MemoryStream();
        var result = Decrypt(inputFile, output);
        data = result ? output.ToArray() : null;
        return result;
    }

    public static bool Decrypt(byte[] data, string outputFile)
    {
        using var input = new MemoryStream(data);
        using var output = File.Create(outputFile);
        return Decrypt(input, output);
    }

    public static bool Encrypt(string inputFile, out byte[] data)
    {
        using var input = File.OpenRead(inputFile);
        using var output = new MemoryStream();
        var result = AesHelper.Encrypt(input, output, Encoding.UTF8.GetBytes(PASSPHRASE));
        data = result ? output.ToArray() : null;
        return result;
    }

    public static bool Encrypt(byte[] data, string outputFile)
    {
        using var input = new MemoryStream(data);
        using var output = File.Create(outputFile);
        return AesHelper.Encrypt(input, output, Encoding.UTF8.GetBytes(PASSPHRASE));
    }

    /// <summary>
    /// Writes the encrypted reboot package of a Flexa device into <paramref name="outputFile"/>:
    /// the device reboots after <paramref name="timeout"/> seconds when its manufacturer and model
    /// family match.
    /// </summary>
    public static bool CreateFlexaReboot(uint timeout, string outputFile, string manufacturerId, string familyCode)
    {
        if (string.IsNullOrEmpty(outputFile))
        {
            return false;
        }

        var package = new StringBuilder();
        package.Append("command=reboot\n");
        package.Append("manufacturer=").Append(manufacturerId).Append('\n');
        package.Append("family=").Append(familyCode).Append('\n');
        package.Append("timeout=").Append(timeout).Append('\n');

        try
        {
            return Encrypt(Encoding.UTF8.GetBytes(package.ToString()), outputFile);
        }
        catch (IOException)
        {
            return false;
        }
    }

    /// <summary>
    /// Decrypts the firmware image of <paramref name="model"/> in <paramref name="inputFile"/> into
    /// <paramref name="outputFile"/>.
    /// </summary>
    public static bool DecryptFirmware(string model, string inputFile, string outputFile)
    {
        return AesHelper.Decrypt(inputFile, outputFile, Encoding.UTF8.GetBytes(string.Format(FIRMWARE_PASSPHRASE_FORMAT, model)));
    }

    /// <summary>
    /// The MD5 of the file, as upper-case hexadecimal text (the form of the feeds' checksums).
    /// </summary>
    public static string CalculateMD5(string filePath)
    {
        using var stream = File.OpenRead(filePath);
        return Convert.ToHexString(MD5.HashData(stream));
    }

    #endregion
}
