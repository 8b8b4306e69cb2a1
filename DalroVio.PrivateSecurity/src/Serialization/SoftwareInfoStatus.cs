using DalroVio.Versioning;

namespace DalroVio.PrivateSecurity.Serialization;

/// <summary>
/// The program that wrote an encrypted file: its name, version and kind of build.
/// </summary>
public class SoftwareInfoStatus
{
    public string Name { get; }

    public Version Version { get; }

    public VersionType VersionType { get; }

    public SoftwareInfoStatus(string name, Version version, VersionType versionType)
    {
        Name = name;
        Version = version;
        VersionType = versionType;
    }
}
