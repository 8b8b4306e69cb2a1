/*
 * Writes and reads the older audio system status file as a chain of blocks written with
 * BinaryWriter. The header string comes first, then an Int32 format version, then length-prefixed
 * blocks: the application version text, the encrypted payload and the serialized project info. The
 * readers gate each block on the stored format version, so files from older versions are still
 * accepted. ExtractAudioSystemInfoStatus skips the payload to reach the trailing info block.
 * ExtractAudioSystemStatus decrypts the payload into a temp file that the caller must delete.
 * UpdatePawVersionId chains extraction, archive rewrite and CreateAudioSystemStatus to change only
 * the stored version id.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Serialization;
using DalroVio.Versioning;
using DalroVio.PrivateSecurity;
using DalroVio.Compressing.SevenZip;
using DalroVio.IO;
using Path = System.IO.Path;


namespace DalroVio.Audio.Windows.Status.AudioSystem;

/// <summary>
/// Handle Audio System File with filename .paw
/// </summary>
public static class AudioSystemV3Helper
{
    /// <summary>
    /// CreateAudioSystemStatus always writes this number. Both readers refuse any higher number, so
    /// raising it makes builds with a lower value reject newly written files.
    /// </summary>
    private const Int32 FILE_VERSION = 6; //dalla versione 6 compresso con 7z e crittografato
    /// <summary>
    /// BinaryWriter.Write(string) stores this with a length prefix. The readers read it back with
    /// ReadString and stop at once on any mismatch.
    /// </summary>
    private const String HEADER = "Garsalin s.r.l. System Status File - 2019";

    /// <summary>
    /// Encrypt sourcePath contents into an audio system status file as last file version
    /// </summary>
    /// <param name="sourcePath"></param>
    /// <param name="destinationPath"></param>
    /// <param name="projectInfo"></param>
    /// <returns></returns>
    public static Boolean CreateAudioSystemStatus(String sourcePath, String destinationPath, AudioSystemInfoStatus projectInfo)
    {
        FileStream fs = null;
        BinaryWriter bw = null;
        try
        {
            //crypt actual document path contents
            byte[] encData;
            // Encrypted before the destination is opened, so a failure leaves the existing file
            // untouched.
            if (Cypher.Encrypt(sourcePath, out encData) == false)
                return false;

            // FileMode.Create truncates an existing destination, so no bytes of a longer earlier
            // file remain after the new, shorter content.
            fs = new FileStream(destinationPath, FileMode.Create);
            bw = new BinaryWriter(fs);

            // The order written here is header, format version, version text, encrypted payload,
            // project info. Both readers depend on that exact order, and every block after the
            // version number carries an Int32 length prefix.
            bw.Write(HEADER);
            bw.Write(FILE_VERSION);

            byte[] v = Encoding.ASCII.GetBytes(VersionHandler.GlobalVersion.ToString());
            bw.Write(v.Length);
            bw.Write(v);

            bw.Write(encData.Length);
            bw.Write(encData);

            //serialize project informations as last. So you can get project infos without have to uncrypt all file
            MemoryStream stream = new MemoryStream();
            // The info block goes after the payload. ExtractAudioSystemInfoStatus therefore needs
            // the payload length to jump over it.
            Serializer<AudioSystemInfoStatus>.SaveBinary(projectInfo, stream, VersionAgnosticSerializationBinder.Default);
            byte[] projectInfoData = stream.ToArray();
            bw.Write(projectInfoData.Length);
            bw.Write(projectInfoData);

            return true;
        }
        catch (Exception ex)
        {
            // Exceptions are printed and rethrown, so callers see I/O failures as exceptions. A
            // false return means only that encryption failed.
            Console.WriteLine(ex);
            throw;
        }
        finally
        {
            bw?.Dispose();
            fs?.Dispose();
        }
    }

    /// <summary>
    /// The file is considered the last file version.
    /// </summary>
    /// <param name="path"></param>
    /// <param name="projectInfo"></param>
    /// <returns></returns>
    public static Boolean ExtractAudioSystemInfoStatus(String path, out AudioSystemInfoStatus projectInfo)
    {
        // This is the fallback system name. For a path ending in "Hall.paw" it is "Hall", and it
        // stays when the file has no info block or the stored name is blank.
        String filename = Path.GetFileNameWithoutExtension(path);

        projectInfo = new AudioSystemInfoStatus()
        {
            IsInstallationMode = false,
            SystemName = filename,
            ProjectId = null,
            ProjectVersionId = null,
            IsCloudProject = false
        };

        FileStream fs = null;
        BinaryReader br = null;

        try
        {
            fs = System.IO.File.OpenRead(path);
            br = new BinaryReader(fs);
            String head = br.ReadString();
            if (head != HEADER)
            {
                LogManager.WriteError("Invalid header for file " + path);
                return false;
            }

            // Only numbers above FILE_VERSION are refused here. A zero or negative number skips
            // every block below and ends at the final error.
            Int32 fileVersion = br.ReadInt32();
            if (fileVersion > FILE_VERSION)
            {
                LogManager.WriteError($"Incompatible version '{fileVersion}' for file {path}");
                return false;
            }

            // From version 2 on, the version text block is read to advance the reader and then
            // discarded.
            if (fileVersion >= 2)
            {
                Int32 dataLenVersion = br.ReadInt32();
                byte[] bufferVersion = new byte[dataLenVersion];
                br.Read(bufferVersion, 0, dataLenVersion);
            }

            if (fileVersion > 0)
            {
                Int32 dataLen = br.ReadInt32();
                // The encrypted payload is skipped by moving the stream position, so no decryption
                // is done just to read project info.
                br.BaseStream.Position += dataLen;
            }


            // Only version 4 and later files carry the info block. A version 3 file returns false
            // while projectInfo still holds the defaults built from the file name.
            if (fileVersion > 3)
            {
                Int32 dataLen = br.ReadInt32();
                projectInfo = Serializer<AudioSystemInfoStatus>.LoadBinary(new MemoryStream(br.ReadBytes(dataLen), false));

                if (String.IsNullOrWhiteSpace(projectInfo.SystemName))
                    projectInfo.SystemName = filename;

                return true;
            }

            LogManager.WriteError($"Version '{fileVersion}'  for file {path} does not support project info as header");
            return false;
        }
        catch (Exception ex)
        {
            // Any exception, such as a truncated file or bad serialized data, is logged as a
            // warning and turned into false.
            LogManager.WriteWarning(ex.GetLogMessage("Can't get project infos from file " + path));
            return false;
        }
        finally
        {
            br?.Dispose();
            fs?.Dispose();
        }
    }

    /// <summary>
    /// The file is considered the last file version.
    /// </summary>
    /// <param name="path"></param>
    /// <param name="tempFile">Decrypt file of path at this path</param>
    /// <param name="projectInfo"></param>
    /// <returns></returns>
    public static Boolean ExtractAudioSystemStatus(String path, out String tempFile, out Boolean isFileLastVersion, out AudioSystemInfoStatus projectInfo)
    {
        // The outputs are assigned before the try, so every return path, including the catch,
        // leaves them defined.
        tempFile = null;
        isFileLastVersion = false;

        String filename = Path.GetFileNameWithoutExtension(path);

        projectInfo = new AudioSystemInfoStatus()
        {
            IsInstallationMode = false,
            SystemName = filename,
            ProjectId = null,
            ProjectVersionId = null,
            IsCloudProject = false
        };

        FileStream fs = null;
        BinaryReader br = null;

        try
        {
            fs = System.IO.File.OpenRead(path);
            br = new BinaryReader(fs);
            String head = br.ReadString();
            if (head != HEADER)
            {
                LogManager.WriteError("Invalid header for file " + path);
                return false;
            }

            Int32 fileVersion = br.ReadInt32();
            // This is set before the range check. It is true only for exactly FILE_VERSION, even
            // if a later step fails.
            isFileLastVersion = fileVersion == FILE_VERSION;

            // Unlike the info-only reader, this one refuses zero and negative versions, because
            // the payload length below is read unconditionally.
            if (fileVersion <= 0 || fileVersion > FILE_VERSION)
            {
                LogManager.WriteError($"Incompatible version '{fileVersion}' for file {path}");
                return false;
            }

            if (fileVersion >= 2)
            {
                Int32 dataLenVersion = br.ReadInt32();
                byte[] bufferVersion = new byte[dataLenVersion];
                br.Read(bufferVersion, 0, dataLenVersion);

                // A malformed version text makes Version.Parse throw. The catch turns that into
                // false, though the parsed value is never used.
                Version version = Version.Parse(Encoding.ASCII.GetString(bufferVersion)); //for future use
            }

            Int32 dataLen = br.ReadInt32();
            byte[] buffer = new byte[dataLen];
            // The payload is kept in memory because it is decrypted only after the metadata checks
            // below have passed.
            br.Read(buffer, 0, dataLen);

            if (fileVersion >= 4)
            {
                Int32 dataLenInfos = br.ReadInt32();
                using (MemoryStream ms = new MemoryStream(br.ReadBytes(dataLenInfos), false))
                {
                    projectInfo = Serializer<AudioSystemInfoStatus>.LoadBinary(ms);
                }

                // Format version 5 adds two checks. The info object must be at least
                // CURRENT_VERSION, so a stored info version of 2 is rejected. A cloud project must
                // also pass the permission query.
                if (fileVersion >= 5)
                {
                    if (projectInfo.Version < AudioSystemInfoStatus.CURRENT_VERSION)
                    {
                        LogManager.WriteError($"Impossible project info version in cloud project {projectInfo.ProjectId} v({projectInfo.ProjectVersionId})");
                        return false;
                    }

                    if (projectInfo.IsCloudProject)
                    {
                        // This waits synchronously for the asynchronous permission query. A
                        // ProjectId that is not a valid Guid makes Guid.Parse throw, which ends in
                        // the catch and returns false.
                        if (Projects.Cloud.CloudProjectsManager.Istance.CanOpenProject(Guid.Parse(projectInfo.ProjectId)).GetAwaiter().GetResult() == false)
                        {
                            LogManager.WriteError($"User not allowed to open cloud project {projectInfo.ProjectId} v({projectInfo.ProjectVersionId})");
                            return false;
                        }
                    }
                }
            }

            // The temp name is assigned before decryption, so it is returned even when Decrypt
            // reports false. Deleting it is up to the caller.
            tempFile = TempManager.GetUniqueTempFileName(".tmp");
            return Cypher.Decrypt(buffer, tempFile);
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage("Exception while extracting audio system status"));
            return false;
        }
        finally
        {
            br?.Dispose();
            fs?.Dispose();
        }
    }

    /// <summary>
    /// Replaces only the stored project version id. The steps are: decrypt the payload, unpack it
    /// as a 7z archive into a temp folder, overwrite SystemInfos.bin, repack, then rewrite the
    /// original path with the updated info also in the trailing block. There is no catch, so
    /// exceptions reach the caller, but the finally block still removes the temp items.
    /// </summary>
    public static Boolean UpdatePawVersionId(String filePath, Guid newVersionId)
    {
        String statusFilePath = null;
        String tempDir = null;
        Boolean result;

        try
        {
            // The decrypted payload is treated as a 7z archive by the extraction that follows.
            if (ExtractAudioSystemStatus(filePath, out statusFilePath, out _, out AudioSystemInfoStatus actualInfo) == false)
                return false;

            tempDir = TempManager.GetUniqueTempFolder();
            SevenZipHelper.Extract(statusFilePath, tempDir);

            // Format "N" gives 32 hex digits without hyphens, the same text that is stored in both
            // SystemInfos.bin and the trailing info block.
            actualInfo.ProjectVersionId = newVersionId.ToString("N");

            // Create truncates an existing file, so no bytes of a longer previous content remain.
            using (Stream stream = System.IO.File.Create(Path.Combine(tempDir, "SystemInfos.bin")))
            {
                Serializer<AudioSystemInfoStatus>.SaveBinary(actualInfo, stream, VersionAgnosticSerializationBinder.Default);
                stream.Flush();
                stream.Close();
            }

            System.IO.File.SetCreationTimeUtc(filePath, UTC0); //with this file.md5 not change on update
            System.IO.File.SetLastAccessTimeUtc(filePath, UTC0); //with this file.md5 not change on update
            System.IO.File.SetLastWriteTimeUtc(filePath, UTC0); //with this file.md5 not change on update

            //crypt update data
            String updatedTempFilePath = TempManager.GetUniqueTempFileName(".tmp");
            SevenZipHelper.CompressFolder(tempDir, updatedTempFilePath, false);

            // The finally block also attempts this deletion, which covers the case where an
            // earlier step throws.
            DalroVio.IO.Directory.TryDelete(tempDir, true);

            // CreateAudioSystemStatus overwrites filePath in place and rethrows I/O errors, which
            // propagate from here.
            result = CreateAudioSystemStatus(updatedTempFilePath, filePath, actualInfo);
        }
        finally
        {
            if (statusFilePath != null)
                DalroVio.IO.File.TryDelete(statusFilePath);

            if (tempDir != null)
                DalroVio.IO.Directory.TryDelete(tempDir);
        }

        return result;
    }


    #region members

    /// <summary>
    /// DateTimeKind is unspecified here, so the SetXxxTimeUtc calls above take the value as a UTC
    /// time.
    /// </summary>
    public static readonly DateTime UTC0 = new DateTime(1970, 01, 01);

    #endregion
}
