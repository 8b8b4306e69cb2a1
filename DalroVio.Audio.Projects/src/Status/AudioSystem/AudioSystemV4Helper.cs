/*
 * Reads and writes the newer status file through EncryptedFile, which stores a header string,
 * software info, a clear-data block and a payload. The clear block built here holds a major and a
 * minor format version followed by the project info fields, so the info can be read apart from the
 * payload. extractStatusFromFile is the single reader: the info-only path stops after the clear
 * block, while the full path also checks cloud permission and copies the payload to a temp file.
 * CreateAudioSystemStatus reads that payload back from a file, which lets UpdatePawVersionId reuse
 * it unchanged.
 */
using System;
using System.IO;
using System.Text;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.PrivateSecurity;
using DalroVio.PrivateSecurity.Serialization;
using DalroVio.Versioning;
using System.Diagnostics.CodeAnalysis;
using DalroVio.Audio.Projects.Cloud;
using DalroVio.Serialization;
using File = System.IO.File;
using Path = System.IO.Path;


namespace DalroVio.Audio.Projects.Status.AudioSystem;

public static class AudioSystemV4Helper
{
	/// <summary>
	/// A different major version is rejected; a newer minor version is read with a warning, and its
	/// extra fields are ignored.
	/// </summary>
	private const int FILE_VERSION_MAJOR = 1;
	private const int FILE_VERSION_MINOR = 0;

	// The header must remain constant. If we want to change its content, we need a new format version
	private const string HEADER = "Garsalin s.r.l. Armonia Status File - 2025";

	/// <summary>
	/// Returns false on a bad header, an unsupported major version, denied cloud access or any
	/// exception; projectInfo then still holds the defaults built from the file name. With
	/// extractOnlyProjectInfo true, the method returns after the clear block and leaves tempFile
	/// null.
	/// </summary>
	private static bool extractStatusFromFile(string path,
											  bool extractOnlyProjectInfo,
											  out string? tempFile,
											  out bool isFileLastVersion,
											  out AudioSystemInfoStatus? projectInfo,
											  [MaybeNullWhen(false)] out SoftwareInfoStatus softwareInfo)
	{
		tempFile = null;
		isFileLastVersion = false;
		string systemName = Path.GetFileNameWithoutExtension(path);

		projectInfo = new AudioSystemInfoStatus()
		{
			IsInstallationMode = false,
			SystemName = systemName,
			ProjectId = null,
			ProjectVersionId = null,
			IsCloudProject = false,
		};

		softwareInfo = null;

		//Read clear data from file
		try
		{
			if (!EncryptedFile.Deserialize(path, extractOnlyProjectInfo, out softwareInfo, out var header, out byte[] clearData, out byte[]? encryptedDataBytes, out isFileLastVersion))
				return false;

			if (header != HEADER)
			{
				LogManager.WriteError($"Invalid header for file {path}");
				return false;
			}

			using (BinaryReader clearDataReader = new (new MemoryStream(clearData), Encoding.UTF8, false))
			{
				int read_version_major = clearDataReader.ReadInt32();
				// isFileLastVersion starts as whatever EncryptedFile reported and can only be
				// ANDed down. It stays true only for major 1 with a minor of 0 or above. Example:
				// major 1 with minor 2 logs a warning but keeps the flag true.
				isFileLastVersion &= read_version_major == FILE_VERSION_MAJOR;

				if (read_version_major is <= 0 or > FILE_VERSION_MAJOR)
				{
					LogManager.WriteError($"Incompatible major version '{read_version_major}' for file {path}");
					return false;
				}

				int read_version_minor = clearDataReader.ReadInt32();

				if (read_version_minor > FILE_VERSION_MINOR)
				{
					LogManager.WriteWarning($"The file {path} was created with minor version {read_version_minor} but we handle {FILE_VERSION_MINOR}, so some fields will be ignored");
				}
				else
				{
					isFileLastVersion &= read_version_minor == FILE_VERSION_MINOR;
				}

				// Read project info
				projectInfo.ProjectId = clearDataReader.ReadStringWithInt32Length();
				// The read order matches the writes in CreateAudioSystemStatus; any fields a newer
				// minor version appends come after these and are never read.
				projectInfo.SystemName = clearDataReader.ReadStringWithInt32Length();
				projectInfo.IsInstallationMode = clearDataReader.ReadBoolean();
				projectInfo.ProjectVersionId = clearDataReader.ReadStringWithInt32Length();
				projectInfo.IsCloudProject = clearDataReader.ReadBoolean();


				if (string.IsNullOrWhiteSpace(projectInfo.SystemName))
					projectInfo.SystemName = systemName;
			}

			if (extractOnlyProjectInfo)
				return true;

			if (projectInfo.IsCloudProject)
			{
				// Guid.Parse throws on a missing or malformed ProjectId, which the catch turns
				// into false.
				var auth = CloudProjectsManager.Istance.CanOpenProject(Guid.Parse(projectInfo.ProjectId)).GetAwaiter().GetResult();

				if (!auth)
				{
					LogManager.WriteError($"User not allowed to open cloud project {projectInfo.ProjectId} v({projectInfo.ProjectVersionId})");
					return false;
				}
			}

			tempFile = TempManager.GetUniqueTempFileName(".tmp");
			// The payload bytes from EncryptedFile are written unchanged; CreateAudioSystemStatus
			// reads them back the same way.
			File.WriteAllBytes(tempFile, encryptedDataBytes);
			return true;
		}
		catch (Exception err)
		{
			LogManager.WriteError(err.GetLogMessage("Exception while extracting audio system status"));
			return false;
		}
	}

	/// <summary>
	/// Builds the clear block in the layout extractStatusFromFile reads, then passes it to
	/// EncryptedFile.Serialize with the bytes of sourcePath as the payload. Exceptions are logged
	/// and turned into false.
	/// </summary>
	public static bool CreateAudioSystemStatus(string sourcePath, string destinationPath, AudioSystemInfoStatus projectInfo, SoftwareInfoStatus softwareInfo)
	{
		try
		{
			//Clear data
			byte[] clearData;
			using (MemoryStream clearDataStream = new ())
			{
				// Setting leaveOpen to true keeps clearDataStream usable after the writer is
				// disposed, and disposing the writer first flushes it before ToArray.
				using (BinaryWriter clearDataBinaryWriter = new (clearDataStream, Encoding.UTF8, true))
				{
					clearDataBinaryWriter.Write(FILE_VERSION_MAJOR);
					clearDataBinaryWriter.Write(FILE_VERSION_MINOR);

					// Dump project info
					clearDataBinaryWriter.WriteStringWithInt32Length(projectInfo.ProjectId);
					clearDataBinaryWriter.WriteStringWithInt32Length(projectInfo.SystemName);
					clearDataBinaryWriter.Write(projectInfo.IsInstallationMode);
					clearDataBinaryWriter.WriteStringWithInt32Length(projectInfo.ProjectVersionId);
					clearDataBinaryWriter.Write(projectInfo.IsCloudProject);
				}
				clearData = clearDataStream.ToArray();
			}

			//Encrypted data
			byte[] encryptedData = File.ReadAllBytes(sourcePath);


			//Create Status file
			return EncryptedFile.Serialize(destinationPath, softwareInfo, HEADER, clearData, encryptedData);
		}
		catch (Exception err)
		{
			err.LogAsError("Exception while creating audio system file");
			return false;
		}
	}

	public static bool ExtractAudioSystemInfoStatus(string path, out AudioSystemInfoStatus? projectInfo)
	{
		return extractStatusFromFile(path, true, out _, out _, out projectInfo, out _);
	}
	public static bool ExtractAudioSystemStatus(string path, [MaybeNullWhen(false)] out string? tempFile, out bool isFileLastVersion, out AudioSystemInfoStatus? projectInfo, [MaybeNullWhen(false)] out SoftwareInfoStatus softwareInfo)
	{
		// The extra null check means a true result always comes with a temp file path.
		return extractStatusFromFile(path, false, out tempFile, out isFileLastVersion, out projectInfo, out softwareInfo) && tempFile != null;
	}

	/// <summary>
	/// Copies the payload to a temp file, changes only ProjectVersionId to the 32-digit hex form,
	/// and rewrites filePath with the same software info and payload. The temp file is deleted
	/// whatever the outcome.
	/// </summary>
	public static bool UpdatePawVersionId(string filePath, Guid newVersionId)
	{
		string? tmp = null;

		try
		{
			if (!ExtractAudioSystemStatus(filePath, out tmp, out _, out var projectInfo, out var softwareInfo))
				return false;

			projectInfo!.ProjectVersionId = newVersionId.ToString("N");
			return CreateAudioSystemStatus(tmp, filePath, projectInfo, softwareInfo);
		}
		finally
		{
			if (tmp != null)
				DalroVio.IO.File.TryDelete(tmp);
		}
	}
}
