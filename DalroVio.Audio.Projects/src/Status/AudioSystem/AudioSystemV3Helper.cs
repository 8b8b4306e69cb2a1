/*
 * Reads and writes the older single-stream status file. Its layout is a length-prefixed header
 * string, then an int32 format version, then the application version as ASCII with an int32 byte
 * count, then the encrypted payload with an int32 length, then the binary-serialized project info
 * with an int32 length. CreateAudioSystemStatus encrypts a source file and writes that layout. The
 * two Extract methods walk the same fields in the same order, skipping those a given format
 * version lacks. UpdatePawVersionId chains extract, unpack, info rewrite, repack and create to
 * rewrite a file in place.
 */
using System;
using System.IO;
using System.Text;
using DalroVio.Audio.Projects.Cloud;
using DalroVio.Compressing.SevenZip;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.PrivateSecurity;
using DalroVio.Serialization;
using DalroVio.Versioning;
using File = System.IO.File;
using Path = System.IO.Path;

namespace DalroVio.Audio.Projects.Status.AudioSystem;

public static class AudioSystemV3Helper
{
	/// <summary>
	/// Format version written by CreateAudioSystemStatus. Readers reject anything above it, and
	/// ExtractAudioSystemStatus reports a file as last version only when it carries exactly this
	/// value.
	/// </summary>
	private const int FILE_VERSION = 6;
	/// <summary>
	/// Written with BinaryWriter.Write(string), so it is stored with a 7-bit encoded length prefix
	/// and read back by ReadString; both extract methods refuse a file whose first string differs.
	/// </summary>
	private const string HEADER = "Garsalin s.r.l. System Status File - 2019";

    /// <summary>
    /// Unix epoch with Kind Unspecified; UpdatePawVersionId passes it to the Utc setters, so the
    /// file times become midnight 1970-01-01 UTC.
    /// </summary>
    public static readonly DateTime UTC0 = new (1970, 1, 1);

    public static bool CreateAudioSystemStatus(string sourcePath, string destinationPath, AudioSystemInfoStatus projectInfo)
	{
		FileStream? outStream = null;
		BinaryWriter? outStatus = null;
		try
		{
			// Encryption runs before the destination is opened, so a failure here returns false
			// without creating or truncating the target file.
			if (!Cypher.Encrypt(sourcePath, out byte[] encryptedData))
				return false;

			outStream = new FileStream(destinationPath, FileMode.Create);
			outStatus = new BinaryWriter(outStream);

			// Fields are written in the exact order both extract methods read them; reordering any
			// write breaks reading of existing files.
			outStatus.Write(HEADER);
			outStatus.Write(FILE_VERSION);

			// The running application version is stored as ASCII text; ExtractAudioSystemStatus
			// parses it back with Version.Parse.
			byte[] writeVersion = Encoding.ASCII.GetBytes(VersionHandler.GlobalVersion.ToString());
			outStatus.Write(writeVersion.Length);
			outStatus.Write(writeVersion);

			outStatus.Write(encryptedData.Length);
			outStatus.Write(encryptedData);

			var memStream = new MemoryStream();
			// The info is serialized to memory first because its byte length must precede it in
			// the file.
			Serializer<AudioSystemInfoStatus>.SaveBinary(projectInfo, memStream, VersionAgnosticSerializationBinder.Default);
			var infoData = memStream.ToArray();

			outStatus.Write(infoData.Length);
			outStatus.Write(infoData);

			return true;
		}
		catch (Exception e)
		{
			// Exceptions are printed and rethrown rather than turned into false, so callers such
			// as UpdatePawVersionId receive them.
			Console.WriteLine(e);
			throw;
		}
		finally
		{
			// The writer is disposed before the stream so its buffered data is flushed into the
			// still-open file.
			outStatus?.Dispose();
			outStream?.Dispose();
		}
	}

	/// <summary>
	/// Reads only the project info, seeking past the encrypted payload instead of decrypting it.
	/// When false is returned, projectInfo still holds the defaults built from the file name.
	/// </summary>
	public static bool ExtractAudioSystemInfoStatus(string path, out AudioSystemInfoStatus? projectInfo)
	{
		string systemName = Path.GetFileNameWithoutExtension(path);

		projectInfo = new AudioSystemInfoStatus()
		{
			IsInstallationMode = false,
			SystemName = systemName,
			ProjectId = null,
			ProjectVersionId = null,
			IsCloudProject = false,
		};

		FileStream? inStream = null;
		BinaryReader? inFile = null;

		try
		{
			inStream = File.OpenRead(path);
			inFile = new BinaryReader(inStream);

			string header = inFile.ReadString();
			if (header != HEADER)
			{
                LogManager.WriteError($"Invalid header for file {path}");
                return false;
			}

			int version = inFile.ReadInt32();

			if (version > FILE_VERSION)
			{
                LogManager.WriteError($"Incompatible version '{version}' for file {path}");
                return false;
			}
			
			// Fields are gated by format version: 1 has only the payload, 2 adds the application
			// version, and 4 adds the info. Example: for a version 3 file the version string and
			// payload are skipped, and the method then falls through to the unsupported-version
			// error.
			if (version >= 2)
			{
				int writeVersionLength = inFile.ReadInt32();
				byte[] writeVersionBuf = new byte[writeVersionLength];
				inFile.Read(writeVersionBuf, 0, writeVersionLength);
			}

			if (version > 0)
			{
				int encDataLength = inFile.ReadInt32();
				// Moving the position skips the payload without loading it into memory.
				inFile.BaseStream.Position += encDataLength;
			}
			
			if (version > 3)
			{
				var infoLength = inFile.ReadInt32();
				var infoStream = new MemoryStream(inFile.ReadBytes(infoLength), false);
                projectInfo = Serializer<AudioSystemInfoStatus>.LoadBinary(infoStream);

                // Falls back to the file name when the stored name is blank.
                if (string.IsNullOrWhiteSpace(projectInfo.SystemName))
                {
                    projectInfo.SystemName = systemName;
                }

                return true;
            }

            LogManager.WriteError($"Version '{version}'  for file {path} does not support project info as header");
            return false;
        }
		catch (Exception e)
		{
            LogManager.WriteWarning(e.GetLogMessage($"Can't get project infos from file {path}"));
            return false;
		}
		finally
		{
			inFile?.Dispose();
			inStream?.Dispose();
		}
	}
	/// <summary>
	/// Decrypts the payload into a new temp file and returns its path. Before that it checks the
	/// header, the format version, the application version string and, for cloud projects, the
	/// user's permission. Unlike ExtractAudioSystemInfoStatus, this method rejects version 0. The
	/// caller owns tempFile and must delete it; it is assigned before Cypher.Decrypt runs, so it
	/// can be set even when false is returned.
	/// </summary>
	public static bool ExtractAudioSystemStatus(string path, out string? tempFile, out bool isFileLastVersion, out AudioSystemInfoStatus? projectInfo)
	{ 
		tempFile = null;
		isFileLastVersion = false;
		// Prepare PAW3 file name to put in project info
		string paw3Name = Path.GetFileNameWithoutExtension(path);

		projectInfo = new AudioSystemInfoStatus()
		{
			IsInstallationMode = false,
			SystemName = paw3Name,
			ProjectId = null,
			ProjectVersionId = null,
			IsCloudProject = false,
		};

		FileStream? inStream = null;
		BinaryReader? inFile = null;

		try
		{
			inStream = File.OpenRead(path);
			inFile = new BinaryReader(inStream);

			string header = inFile.ReadString();
			if (header != HEADER)
			{
                LogManager.WriteError($"Invalid header for file {path}");
                return false;
			}

			var version = inFile.ReadInt32();
            isFileLastVersion = version == FILE_VERSION;

            if (version is <= 0 or > FILE_VERSION)
            {
                LogManager.WriteError($"Incompatible version '{version}' for file {path}");
                return false;
            }

            

			if (version >= 2)
			{
				int writeVersionLength = inFile.ReadInt32();
				byte[] writeVersionBuf = new byte[writeVersionLength];
				inFile.Read(writeVersionBuf, 0, writeVersionLength);
                // The result is discarded: parsing only makes a malformed version string throw,
                // which the catch turns into false.
                _ = Version.Parse(Encoding.ASCII.GetString(writeVersionBuf));
            }

			var encDataLength = inFile.ReadInt32();
			var encData = new byte[encDataLength];
			inFile.Read(encData, 0, encDataLength);
			
			if (version >= 4)
			{
				var infoLength = inFile.ReadInt32();

				using (var infoStream = new MemoryStream(inFile.ReadBytes(infoLength), false))
					projectInfo = Serializer<AudioSystemInfoStatus>.LoadBinary(infoStream);

				// From format 5 on, the info object must be at least version 3, so that
				// IsCloudProject was actually stored.
				if (version >= 5)
				{
					if (projectInfo.Version < 3)
					{
                        LogManager.WriteError($"Impossible project info version in cloud project {projectInfo.ProjectId} v({projectInfo.ProjectVersionId})");
                        return false;
					}
						

					if (projectInfo.IsCloudProject)
					{
						// Guid.Parse throws on a missing or malformed ProjectId, ending in the
						// catch with false. The asynchronous permission check is waited on
						// synchronously.
						var auth = CloudProjectsManager.Istance.CanOpenProject(Guid.Parse(projectInfo.ProjectId)).GetAwaiter().GetResult();

						if (!auth)
						{
                            LogManager.WriteError($"User not allowed to open cloud project {projectInfo.ProjectId} v({projectInfo.ProjectVersionId})");
                            return false;
						}
                    }
				}
			}

			tempFile = TempManager.GetUniqueTempFileName(".tmp");
			return Cypher.Decrypt(encData, tempFile!);
		}
		catch (Exception err)
		{
			LogManager.WriteError(err.GetLogMessage("Exception while extracting audio system status"));
			return false;
		}
		finally
		{
			inFile?.Dispose();
			inStream?.Dispose();
		}
	}

	/// <summary>
	/// Rewrites filePath with a new ProjectVersionId. It decrypts the payload to a temp archive,
	/// unpacks it, overwrites SystemInfos.bin inside it, recompresses it, and re-encrypts it into
	/// filePath with the updated info in the header. There is no catch, so exceptions from
	/// unpacking, compressing or CreateAudioSystemStatus propagate after the finally block deletes
	/// the temp archive and folder.
	/// </summary>
	public static bool UpdatePawVersionId(string filePath, Guid newVersionId)
	{
		string? paw3file = null;
		string? unpackFolder = null;

		try
		{
			if (!ExtractAudioSystemStatus(filePath, out paw3file, out _, out var projectInfo))
				return false;

			unpackFolder = TempManager.GetUniqueTempFolder();
			SevenZipHelper.Extract(paw3file!, unpackFolder);
			// The "N" format yields 32 hex digits without hyphens.
			projectInfo!.ProjectVersionId = newVersionId.ToString("N");

			using (var file = File.Create(Path.Combine(unpackFolder, "SystemInfos.bin")))
			{
				Serializer<AudioSystemInfoStatus>.SaveBinary(projectInfo, file, VersionAgnosticSerializationBinder.Default);
				file.Flush();
				file.Close();
			}

            // The timestamps are reset to the epoch before the file is rewritten.
            File.SetCreationTimeUtc(filePath, UTC0);
            File.SetLastAccessTimeUtc(filePath, UTC0);
            File.SetLastWriteTimeUtc(filePath, UTC0);

			string unEncryptedPaw = TempManager.GetUniqueTempFileName(".tmp");
			SevenZipHelper.CompressFolder(unpackFolder, unEncryptedPaw, false);
			DalroVio.IO.Directory.TryDelete(unpackFolder, true);
			
			return CreateAudioSystemStatus(unEncryptedPaw, filePath, projectInfo);
		}
		finally
		{
			if (paw3file != null)
				DalroVio.IO.File.TryDelete(paw3file);

			if (unpackFolder != null)
				DalroVio.IO.Directory.TryDelete(unpackFolder);
		}
	}
}
