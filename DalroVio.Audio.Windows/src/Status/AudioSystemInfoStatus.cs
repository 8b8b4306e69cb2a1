/*
 * Holds project metadata for a status file and serializes it in a versioned owned-data format.
 * Writing always stamps CURRENT_VERSION and every field. Reading keeps the stored version and
 * reads only the fields that version had, leaving later ones at their defaults.
 */
using System;
using System.Linq;

using DalroVio.FastSerialization;
using DalroVio.Serialization;

namespace DalroVio.Audio.Windows.Status;


[Serializable]
[VersionAgnosticSerializable]
public class AudioSystemInfoStatus : IOwnedDataSerializableAndRecreatable
{
	public const byte CURRENT_VERSION = 3;

	/// <summary>
	/// Holds the version read from data, which the newer file reader compares with CURRENT_VERSION.
	/// </summary>
	public byte Version { get; private set; }
	
	public string SystemName { get; set; }
	public string ProjectId { get; set; }

	/// <summary>
	/// Id of 'saved' version
	/// </summary>
	public string ProjectVersionId { get; set; }
	public bool IsInstallationMode { get; set; }

	public bool IsCloudProject { get; set; }

	public AudioSystemInfoStatus()
	{
		Version = CURRENT_VERSION;
	}

	public void SerializeOwnedData(SerializationWriter writer, object context)
	{
		// The constant is written, not Version, so re-saving data that was read at an older
		// version stores it as current.
		writer.Write(CURRENT_VERSION);
		writer.Write(this.ProjectId);
		writer.Write(this.SystemName);
		writer.Write(this.IsInstallationMode);
		writer.Write(this.ProjectVersionId); //just from v2
		writer.Write(IsCloudProject); // just from v3
	}

	public void DeserializeOwnedData(SerializationReader reader, object context)
	{
		this.Version = reader.ReadByte(); //can't be 0 if in a model, because think empty byte array
		this.ProjectId = reader.ReadString();
		this.SystemName = reader.ReadString();
		this.IsInstallationMode = reader.ReadBoolean();

		// For version 1 data, ProjectVersionId stays null and IsCloudProject stays false.
		if (this.Version >= 2)
		{
			this.ProjectVersionId = reader.ReadString();
			if (Version >= 3)
				IsCloudProject = reader.ReadBoolean();
		}
	}
}
