using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Serialization;

namespace DalroVio;

/// <summary>
/// Helper class to work with the 3rd party library ICSharpCode.SharpZipLib
/// </summary>
public static class SharpZipLibHelper
{
    /// <summary>
    /// Compress files and save Zip archive to the specified file
    /// </summary>
    /// <param name="files">List of files to compress</param>
    /// <param name="zipFilename">Output Zip archive</param>
    /// <returns>true if the operation succeeds otherwise false</returns>
    public static bool CompressFiles(IList<string> files, string zipFilename)
    {
        // Every opened stream is collected here so the finally block can dispose it, even when a
        // later File.OpenRead throws part way through the list.
        List<StreamEntry> streams = new List<StreamEntry>();
        try
        {
            foreach (string file in files)
            {
                // Only the file name is kept, so the folder structure is dropped and two files
                // with the same name in different folders both get the same entry name.
                string name = Path.GetFileName(file);
                FileStream stream = File.OpenRead(file);
                streams.Add(new StreamEntry(name, stream));
            }
            // The streams must stay open until the archive is committed, which is why disposal
            // waits for the finally block rather than happening inside the loop.
            return CompressFiles(streams, zipFilename);
        }
        catch (Exception exception)
        {
            LogManager.WriteError(exception.GetLogMessage($"Can't compress files '{String.Join(" , ", files)}' in zip file {zipFilename}"));
            return false;    
        }
        finally
        {
            // This runs on success and on failure alike; the entry names are discarded here and
            // only the streams are disposed.
            foreach ((_, Stream data) in streams)
                data.Dispose();
        }
    }

    /// <summary>
    /// Compress files and save Zip archive to the specified file
    /// </summary>
    /// <param name="files">List of stream entries and filenames to compress</param>
    /// <param name="zipFilename">Output Zip archive</param>
    /// <returns>true if the operation succeeds otherwise false</returns>
    public static bool CompressFiles(IList<StreamEntry> files, string zipFilename)
    {
        // The archive file is created here and disposed in the finally block, so a failed
        // compression can leave behind an empty or partial zip file.
        FileStream? outputStream = null;
        try
        {
            outputStream = File.Create(zipFilename);
            return CompressFiles(files, outputStream);
        }
        catch (Exception exception)
        {
            // The entry names are joined only for the log message; the same names become the paths
            // inside the archive.
            LogManager.WriteError(exception.GetLogMessage($"Can't compress files '{String.Join(" , ", files.Select(x => x.Name))}' in zip file {zipFilename}"));
            return false;
        }
        finally
        {
            outputStream?.Dispose();
        }
    }

    /// <summary>
    /// Compress files and save Zip archive to a stream
    /// </summary>
    /// <param name="files">List of stream entries and filenames to compress</param>
    /// <param name="zipStream">Target Zip archive stream target</param>
    /// <returns>true if the operation succeeds otherwise false</returns>
    public static bool CompressFiles(IList<StreamEntry> files, Stream zipStream)
    {
        // The caller keeps ownership of zipStream, and this method neither disposes nor rewinds
        // it.
        ZipFile? zipFile = null;
        try
        {
            zipFile = ZipFile.Create(zipStream);
            // Without this, closing the ZipFile would also close the caller's stream.
            zipFile.IsStreamOwner = false;
            // Entries are staged between BeginUpdate and CommitUpdate; nothing is written to the
            // archive until the commit.
            zipFile.BeginUpdate();

            foreach (StreamEntry entry in files)
            {
                // Each StreamEntry is passed directly as the data source, with its Name used as
                // the entry path.
                zipFile.Add(entry, entry.Name);
            }

            zipFile.CommitUpdate();
            return true;
        }
        catch (Exception exception)
        {
            LogManager.WriteError(exception.GetLogMessage($"Can't compress files '{String.Join(" , ", files.Select(x => x.Name))}' in zip file"));
            return false;
        }
        finally
        {
            // This closes the zip but, because IsStreamOwner is false, leaves zipStream open.
            zipFile?.Close();
        }
    }


    /// <summary>
    /// Compress a folder and save Zip archive to the specified file.
    /// </summary>
    /// <param name="folder">Source folder to compress</param>
    /// <param name="zipFilename">Target Zip archive</param>
    /// <param name="recurse"></param>
    /// <returns>true if the operation succeeds otherwise false</returns>
    public static bool CompressFolder(string folder, string zipFilename, bool recurse = true)
    {
        FileStream? outputStream = null;
        try
        {
            // If the folder is missing, the archive file has still been created before the
            // exception is logged.
            outputStream = File.Create(zipFilename);
            return CompressFolder(folder, outputStream, recurse);
        }
        catch (Exception exception)
        {            
            exception.LogAsError($"Exception while compressing folder '{folder}' to file {zipFilename}");
            return false;
        }
        finally
        {
            outputStream?.Dispose();
        }
    }

    /// <summary>
    /// Compress a folder and save Zip archive to the specified stream
    /// </summary>
    /// <param name="folder">Source folder to compress</param>
    /// <param name="zipStream">Target Zip archive stream</param>
    /// <param name="recurse"></param>
    /// <returns>true if the operation succeeds otherwise false</returns>
    public static bool CompressFolder(string folder, Stream zipStream, bool recurse = true)
    {
        // Unlike the other overloads, this one catches nothing, so FastZip exceptions reach the
        // caller unless they are raised through the file-based overload.
        FastZip fastZip = new FastZip();
        // The final true leaves the caller's stream open.
        fastZip.CreateZip(zipStream, folder, recurse, fileFilter: (string)null, directoryFilter: null, true);
        return true;
    }


    /// <summary>
    /// Extract Zip archive content to the specified directory on disk
    /// </summary>
    /// <param name="zipFileName">Source Zip archive file to extract from</param>
    /// <param name="targetDir">Destination directory</param>
    /// <param name="password"></param>
    public static void Extract(string zipFileName, string targetDir, string? password = null)
    {
        // This overload does not catch exceptions, so a missing archive or a bad password throws
        // to the caller.
        FileStream? zipStream = null;
        try
        {
            zipStream = File.OpenRead(zipFileName);

            Extract(zipStream, targetDir, password);
        }
        finally
        {
            zipStream?.Dispose();
        }
    }

    /// <summary>
    /// Extract Zip archive content to the specified directory on disk
    /// </summary>
    /// <param name="zipStream">Zip archive stream to extract from</param>
    /// <param name="targetDir">Destination directory</param>
    /// <param name="password"></param>
    public static void Extract(Stream zipStream, string targetDir, string? password = null)
    {
        FastZip fastZip = new FastZip();
        // A null password leaves FastZip's default in place, so an encrypted archive cannot be
        // read.
        if (password != null)
        {
            fastZip.Password = password;
        }

        // Overwrite.Always replaces existing files in targetDir without asking, so confirmDelegate
        // is not used.
        fastZip.ExtractZip(zipStream, targetDir, FastZip.Overwrite.Always, confirmDelegate: null, null, null, fastZip.RestoreDateTimeOnExtract, false, false);
    }


    /// <summary>
    /// Extract a file from a .zip archive
    /// </summary>
    /// <param name="zipFilename">Source Zip archive</param>
    /// <param name="fileToExtract">File to extract from Zip archive</param>
    /// <returns>true if the operation succeeds otherwise false</returns>
    public static bool ExtractFile(string zipFilename, string fileToExtract)
    {
        // A bare file name gives a null directory, which makes the output path relative to the
        // current directory.
        string? directory = Path.GetDirectoryName(zipFilename);
        // The entry name is appended to the archive's folder as is, so an entry path containing
        // folders requires those folders to exist already.
        return ExtractFile(zipFilename, fileToExtract, Path.Combine(directory ?? string.Empty, fileToExtract));
    }

    /// <summary>
    /// Extract a file from a .zip archive
    /// </summary>
    /// <param name="zipFilename">Source Zip archive</param>
    /// <param name="fileToExtract">File to extract from Zip archive</param>
    /// <param name="outputFile">Output filename</param>
    /// <returns>true if the operation succeeds otherwise false</returns>
    public static bool ExtractFile(string zipFilename, string fileToExtract, string outputFile)
    {
        FileStream? outputStream = null;
        try
        {
            // The output file is created before the entry is looked up, so a missing entry still
            // leaves an empty file behind.
            outputStream = File.Create(outputFile);
            return ExtractFile(zipFilename, fileToExtract, outputStream);
        }
        catch (Exception exception)
        {
            exception.LogAsError($"Can't extract file {fileToExtract} from Zip file {zipFilename}");
            return false;
        }
        finally
        {
            outputStream?.Dispose();
        }
    }

    /// <summary>
    /// Extract a file from a .zip archive
    /// </summary>
    /// <param name="zipFilename">Source Zip archive</param>
    /// <param name="fileToExtract">File to extract from Zip archive</param>
    /// <param name="outputFile">Output filename</param>
    /// <returns>true if the operation succeeds otherwise false</returns>
    public static bool ExtractFile(string zipFilename, string fileToExtract, Stream outputFile)
    {
        FileStream? zipStream = null;
        try
        {
            zipStream = File.OpenRead(zipFilename);
            return ExtractFile(zipStream, fileToExtract, outputFile);
        }
        catch (Exception exception)
        {
            exception.LogAsError($"Can't extract file {fileToExtract} from Zip file {zipFilename}");
            return false;
        }
        finally
        {
            zipStream?.Dispose();
        }
    }

    /// <summary>
    /// Extract a file from a .zip archive
    /// </summary>
    /// <param name="zipStream">Source Zip archive stream</param>
    /// <param name="fileToExtract">File to extract from Zip archive</param>
    /// <param name="outputFile">Output stream where to write extracted file</param>
    /// <returns>true if the operation succeeds otherwise false</returns>
    public static bool ExtractFile(Stream zipStream, string fileToExtract, Stream outputFile)
    {
        // Both objects are declared outside the try so the finally block can release them in
        // order: the entry stream first, then the zip.
        Stream? stream = null;
        ZipFile? zipFile = null;
        try
        {
            zipFile = new ZipFile(zipStream);
            // The caller's zipStream stays open after Close.
            zipFile.IsStreamOwner = false;
            ZipEntry? entry = zipFile.GetEntry(fileToExtract);
            // Directory entries and unknown names are both refused here, and the method returns
            // false rather than throwing.
            if (entry is not {IsFile: true})
            {
                LogManager.WriteError($"Can't extract file '{fileToExtract}' from zip file - entry is null or not a file");
                return false;
            }

            stream = zipFile.GetInputStream(entry);

            // This first holds the buffer size, and after that the number of bytes read on each
            // pass.
            int readBytes = 2048;
            Span<byte> buffer = stackalloc byte[readBytes];

            // Unzip in chunck of 2kb
            while ((readBytes = stream.Read(buffer)) > 0)
            {
                // Only the bytes actually read are written, so a short final chunk, for example
                // 500 of 2048, does not copy stale data.
                outputFile.Write(buffer[..readBytes]);
            }

            return true;
        }
        catch (Exception exception)
        {
            exception.LogAsError($"Can't extract file {fileToExtract} from Zip file");
            return false;
        }
        finally
        {
            stream?.Dispose();
            zipFile?.Close();
        }
    }
}
