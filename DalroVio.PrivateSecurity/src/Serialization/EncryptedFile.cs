using System.Text;
using DalroVio.Versioning;

namespace DalroVio.PrivateSecurity.Serialization;

/// <summary>
/// A file of the program made of a header text, the software that wrote it, a block of clear data
/// (readable without decrypting) and a block of data encrypted with <see cref="Cypher" />.
/// </summary>
public static class EncryptedFile
{
    private const int FILE_VERSION = 1;

    public static bool Serialize(string path, SoftwareInfoStatus softwareInfo, string header, byte[] clearData, byte[] data)
    {
        string tmp = Path.GetTempFileName();
        try
        {
            if (!Cypher.Encrypt(data, tmp))
                return false;
            byte[] encrypted = File.ReadAllBytes(tmp);

            using var writer = new BinaryWriter(File.Create(path), Encoding.UTF8);
            writer.Write(header);
            writer.Write(FILE_VERSION);
            writer.Write(softwareInfo.Name ?? string.Empty);
            writer.Write(softwareInfo.Version.ToString());
            writer.Write((int)softwareInfo.VersionType);
            writer.Write(clearData.Length);
            writer.Write(clearData);
            writer.Write(encrypted.Length);
            writer.Write(encrypted);
            return true;
        }
        finally
        {
            File.Delete(tmp);
        }
    }

    /// <summary>
    /// Reads the file; with <paramref name="onlyInfo"/> the encrypted block is skipped and
    /// <paramref name="data"/> is null.
    /// </summary>
    public static bool Deserialize(string path, bool onlyInfo, out SoftwareInfoStatus softwareInfo, out string header,
                                   out byte[] clearData, out byte[] data, out bool isFileLastVersion)
    {
        softwareInfo = null;
        header = null;
        clearData = null;
        data = null;
        isFileLastVersion = false;

        using var reader = new BinaryReader(File.OpenRead(path), Encoding.UTF8);
        header = reader.ReadString();
        int version = reader.ReadInt32();
        if (version <= 0 || version > FILE_VERSION)
            return false;
        isFileLastVersion = version == FILE_VERSION;

        softwareInfo = new SoftwareInfoStatus(reader.ReadString(), Version.Parse(reader.ReadString()), (VersionType)reader.ReadInt32());
        clearData = reader.ReadBytes(reader.ReadInt32());
        if (onlyInfo)
            return true;

        using var encrypted = new MemoryStream(reader.ReadBytes(reader.ReadInt32()));
        using var output = new MemoryStream();
        if (!Cypher.Decrypt(encrypted, output))
            return false;
        data = output.ToArray();
        return true;
    }
}
