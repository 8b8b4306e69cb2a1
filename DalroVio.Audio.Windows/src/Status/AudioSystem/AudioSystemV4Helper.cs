/*
 * Writes and reads the newer audio system status format through EncryptedFile. EncryptedFile
 * carries the header, software info, a plain metadata block and the files data. The metadata block
 * holds the major and minor format numbers followed by project info fields in a fixed order, and
 * the writer and reader must keep that order. Both public extractors go through
 * extractStatusFromFile. The info-only mode stops after the metadata, without a permission check
 * or a temp file. UpdatePawVersionId passes the extracted files data and software info back
 * unchanged, with only the version id replaced.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

using DalroVio.IO;
using Path = System.IO.Path;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.PrivateSecurity;
using DalroVio.PrivateSecurity.Serialization;
using DalroVio.Compressing.SevenZip;


namespace DalroVio.Audio.Windows.Status.AudioSystem;

/// <summary>
/// Handle Audio System File with filename .paw
/// since 2025 it has Major version 1 Minor version 0
/// </summary>
public static class AudioSystemV4Helper
{
    /// <summary>
    /// The reader refuses any major above this value, and any value of zero or below.
    /// </summary>
    private const Int32 FILE_VERSION_MAJOR = 1; //it must be increased on every file structure adds that not change file major version
    private const Int32 FILE_VERSION_MINOR = 0; //it must be increased on every file structure adds that not change file minor version
    private const String HEADER = "Garsalin s.r.l. Armonia Status File - 2025";

    /// <summary>
    /// Returns true with tempFile left null when extractOnlyProjectInfo is set. Otherwise a true
    /// result means the files data was written to a new temp file.
    /// </summary>
    private static Boolean extractStatusFromFile(String path, Boolean extractOnlyProjectInfo, out String tempFile, out Boolean isFileLastVersion, out AudioSystemInfoStatus projectInfo, [System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out SoftwareInfoStatus softwareInfo)
    {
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

        softwareInfo = null;

        try
        {
            //EncryptedFile has the software info even if is extractOnlyProjectInfo and in that case it does not extract the unencrypted data
            if (EncryptedFile.Deserialize(path, extractOnlyProjectInfo, out softwareInfo, out String header, out byte[] unencryptedData, out byte[] filesData, out isFileLastVersion) == false)
                return false;

            // The header is compared only after EncryptedFile has parsed the container, so a
            // foreign file may fail earlier, inside Deserialize.
            if (header != HEADER)
            {
                LogManager.WriteError("Invalid header for file " + path);
                return false;
            }

            #region read unencrypted data

            using (BinaryReader br = new BinaryReader(new MemoryStream(unencryptedData), Encoding.UTF8, false))
            {
                Int32 fileVersion = br.ReadInt32();
                // Combines EncryptedFile's own last-version flag with the major check, so both
                // must hold.
                isFileLastVersion = isFileLastVersion && fileVersion == FILE_VERSION_MAJOR;

                if (fileVersion <= 0 || fileVersion > FILE_VERSION_MAJOR)
                {
                    LogManager.WriteError($"Incompatible major version '{fileVersion}' for file {path}");
                    return false;
                }

                // A newer minor number is accepted with a warning, and any fields after the known
                // ones are never read. In that case isFileLastVersion keeps the value left by the
                // major check, while a negative minor makes it false.
                Int32 minorVersion = br.ReadInt32();
                if (minorVersion > 0)
                    LogManager.WriteWarning($"The file {path} was created with minor version {minorVersion} but we handle {FILE_VERSION_MINOR}, so some fields will be ignored");
                else
                    isFileLastVersion = isFileLastVersion && minorVersion == FILE_VERSION_MINOR;

                // The read order must match CreateAudioSystemStatus: id, name, installation flag,
                // version id, cloud flag.
                projectInfo.ProjectId = br.ReadStringWithInt32Length();
                projectInfo.SystemName = br.ReadStringWithInt32Length();
                projectInfo.IsInstallationMode = br.ReadBoolean();
                projectInfo.ProjectVersionId = br.ReadStringWithInt32Length();
                projectInfo.IsCloudProject = br.ReadBoolean();

                if (String.IsNullOrWhiteSpace(projectInfo.SystemName))
                    projectInfo.SystemName = filename;
            }

            #endregion

            // This return comes before the cloud permission check and before any temp file is
            // written.
            if (extractOnlyProjectInfo)
                return true;

            if (projectInfo.IsCloudProject)
            {
                // This blocks on the asynchronous permission query. An unparsable ProjectId
                // throws, and the catch turns that into false.
                if (Projects.Cloud.CloudProjectsManager.Istance.CanOpenProject(Guid.Parse(projectInfo.ProjectId)).GetAwaiter().GetResult() == false)
                {
                    LogManager.WriteError($"User not allowed to open cloud project {projectInfo.ProjectId} v({projectInfo.ProjectVersionId})");
                    return false;
                }
            }

            // The files data is written as received from EncryptedFile. The caller owns and
            // deletes the temp file.
            tempFile = TempManager.GetUniqueTempFileName(".tmp");
            System.IO.File.WriteAllBytes(tempFile, filesData);
            return true;
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage("Exception while extracting audio system status"));
            return false;
        }
    }
    /// <summary>
    /// Builds the metadata block in memory, reads the whole source file into memory, and hands both
    /// to EncryptedFile. Exceptions are logged and become false rather than propagating.
    /// </summary>
    public static bool CreateAudioSystemStatus(String sourcePath, String destinationPath, AudioSystemInfoStatus projectInfo, SoftwareInfoStatus softwareInfo)
    {
        try
        {
            byte[] unencryptedData;

            using (MemoryStream ms = new MemoryStream())
            {
                // leaveOpen is true and the inner using ends before ToArray, so the writer has
                // flushed into ms while ms stays open for the outer using.
                using (BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8, true))
                {
                    bw.Write(FILE_VERSION_MAJOR);
                    bw.Write(FILE_VERSION_MINOR);

                    bw.WriteStringWithInt32Length(projectInfo.ProjectId);
                    bw.WriteStringWithInt32Length(projectInfo.SystemName);
                    bw.Write(projectInfo.IsInstallationMode);
                    bw.WriteStringWithInt32Length(projectInfo.ProjectVersionId);
                    bw.Write(projectInfo.IsCloudProject);
                }

                unencryptedData = ms.ToArray();
            }

            byte[] filesData = System.IO.File.ReadAllBytes(sourcePath);

            return EncryptedFile.Serialize(destinationPath, softwareInfo, HEADER, unencryptedData, filesData);
        }
        catch (Exception ex)
        {
            ex.LogAsError("Exception while creating audio system file");
            return false;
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
        // This uses the info-only mode, so no permission check runs and no temp file is created.
        return extractStatusFromFile(path, true, out _, out _, out projectInfo, out _);
    }

    /// <summary>
    /// The file is considered the last file version.
    /// </summary>
    /// <param name="path"></param>
    /// <param name="tempFile">Decrypt file of path at this path</param>
    /// <param name="projectInfo"></param>
    /// <returns></returns>
    public static Boolean ExtractAudioSystemStatus(String path, [System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out String tempFile, out Boolean isFileLastVersion, out AudioSystemInfoStatus projectInfo, [System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out SoftwareInfoStatus softwareInfo)
    {
        // The extra null check guarantees that a true result always comes with a temp file path.
        return extractStatusFromFile(path, false, out tempFile, out isFileLastVersion, out projectInfo, out softwareInfo) && tempFile != null;
    }

    /// <summary>
    /// There is no archive unpacking step: the extracted files are written back as they are,
    /// together with the original software info. The only change is the version id in the metadata.
    /// </summary>
    public static bool UpdatePawVersionId(string filePath, Guid newVersionId)
    {
        String statusFilePath = null;

        try
        {
            if (ExtractAudioSystemStatus(filePath, out statusFilePath, out _, out AudioSystemInfoStatus actualInfo, out SoftwareInfoStatus softwareInfo) == false)
                return false;

            actualInfo.ProjectVersionId = newVersionId.ToString("N");

            // This writes over the source path itself. The finally block then deletes the temp
            // copy whether or not the write succeeded.
            return CreateAudioSystemStatus(statusFilePath, filePath, actualInfo, softwareInfo);
        }
        finally
        {
            if (statusFilePath != null)
                DalroVio.IO.File.TryDelete(statusFilePath);
        }
    }
}
