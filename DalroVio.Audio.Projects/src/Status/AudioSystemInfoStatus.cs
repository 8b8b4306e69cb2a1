/*
 * Holds the project metadata saved inside status files, with an explicit version byte so that
 * older streams still load. Serialization always writes CURRENT_VERSION, while deserialization
 * keeps the version found in the stream.
 */
using DalroVio.FastSerialization;
using DalroVio.Serialization;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalroVio.Audio.Projects.Status;

[Serializable]
[VersionAgnosticSerializable]
[TypeMigratedFrom("DalroVio.Audio.Windows", "DalroVio.Audio.Windows.Status.AudioSystemInfoStatus")]
public class AudioSystemInfoStatus : IOwnedDataSerializableAndRecreatable
{
    public const byte CURRENT_VERSION = 3;

    public byte Version { get; private set; }
    public string SystemName { get; set; }
    public string ProjectId { get; set; }
    public string ProjectVersionId { get; set; }
    public bool IsInstallationMode { get; set; }
    public bool IsCloudProject { get; set; }

    public AudioSystemInfoStatus()
    {
        Version = CURRENT_VERSION;
    }

    public void SerializeOwnedData(SerializationWriter writer, object context)
    {
        // Because the constant is written rather than Version, re-saving an older loaded object
        // upgrades it to version 3.
        writer.Write(CURRENT_VERSION);
        writer.Write(ProjectId);
        writer.Write(SystemName);
        writer.Write(IsInstallationMode);
        writer.Write(ProjectVersionId);
        writer.Write(IsCloudProject);
    }

    /// <summary>
    /// Fields are read in write order and gated by the stored version: version 1 gives ProjectId,
    /// SystemName and IsInstallationMode, version 2 adds ProjectVersionId, and version 3 adds
    /// IsCloudProject. Fields absent from older data are left unset.
    /// </summary>
    public void DeserializeOwnedData(SerializationReader reader, object context)
    {
        Version = reader.ReadByte();
        ProjectId = reader.ReadString();
        SystemName = reader.ReadString();
        IsInstallationMode = reader.ReadBoolean();

        if (Version >= 2)
        {
            ProjectVersionId = reader.ReadString();

            if (Version >= 3)
            {
                IsCloudProject = reader.ReadBoolean();
            }
        }

    }
}
