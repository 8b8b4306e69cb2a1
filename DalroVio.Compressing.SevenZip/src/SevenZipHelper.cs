using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using DalroVio.Diagnostics;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.Utilities;
using File = System.IO.File;
using Path = System.IO.Path;


namespace DalroVio.Compressing.SevenZip;

/// <summary>
/// A helper class to zip resources using 7zip
/// </summary>
///<remarks>This class will look for the required assemblies for each platform in seperate assemblies.<br/>
///This is required since MacOS and Linux have a different library that handles its 7z executables.<br/>
/// For the assembly loading to work the sub-assembly has to be one of the project references.<br/>
/// <br/>
/// For command line reference: <br/>
/// <see href="http://sevenzip.sourceforge.net/chm/cmdline/commands/add.htm">http://sevenzip.sourceforge.net/chm/cmdline/commands/add.htm</see><br/>
/// <see href="https://sevenzip.osdn.jp/chm/cmdline/commands/add.htm"/>
/// </remarks>
public static class SevenZipHelper
{
    /// <summary>
    /// Every archive is written as 7z with these fixed -mx, -mfb and -md switch values. No method
    /// takes them as parameters.
    /// </summary>
    private const string T = "7z";
    private const string MX = "3";
    private const string MFB = "64";
    private const string MD = "8m";

    /// <summary>
    /// Path of the 7-Zip executable.
    /// <br/>Compression options:<br/>
    ///      -t{Type}: Set type of archive Supported 7z,bzip2,gzip,tar,taz,tbz,tbz2,tgz,xz,zip
    ///      -mx{level}: Set compression level
    ///      -m{param}:{value}[ ,{param}:{value} ]: set parameters for Method
    /// </summary>
    private static readonly string m_z7SourcePath;

    /// <summary>
    /// Runs once, on first use of the class. Any exception thrown here surfaces as a
    /// TypeInitializationException on every later call, so a missing platform package makes the
    /// whole class unusable.
    /// </summary>
    static SevenZipHelper()
    {
        // Define the current assembly name which contains the Sub-Assemblies
        var assembly = Assembly.GetExecutingAssembly();

        // We need to os specific sub-assembly that has the required 7z assemblies
        string platform;

        // Only these three systems get a platform name. Anything else fails here, before any
        // assembly is loaded.
        if (OperatingSystem.IsWindows())
        {
            platform = "Win";
        }
        else if (OperatingSystem.IsMacOS())
        {
            platform = "Mac";
        }
        else if (OperatingSystem.IsLinux())
        {
            platform = "Linux";
        }
        else
        {
            // This would also throw now on iOS, however since 7z would not even be able to run there, this is fine to catch it early
            throw new NotSupportedException("Operating system not supported! " + EnvironmentInfo.GetOperatingSystemDescription());
        }

        // Create the full-qualified assembly name of the platform assembly
        var platformAssembly = $"{assembly.GetName().Name}.{platform}";

        // Try and load the assembly
        Assembly loadedAssembly;

        // Any load failure is rewrapped so the message names the package that has to be referenced
        // for this platform.
        try
        {
            loadedAssembly = AssemblyLoader.Load(platformAssembly);
        }
        catch (Exception exception)
        {
            throw new SevenZipPlatformNotFoundException($"Can't load assembly '{platformAssembly}', make sure to reference the NuGet package '{platformAssembly}' if you want to support the {platform} platform", exception);
        }

        // Get the Loader we will use from the loaded assembly
        var loaderType = loadedAssembly.GetType(platformAssembly + ".Loader");
        // The type name is fixed by convention: an assembly named "X" must provide "X.Win.Loader",
        // "X.Mac.Loader" or "X.Linux.Loader".
        if (loaderType == null)
        {
            throw new TypeLoadException("Can't find Loader type in assembly " + platformAssembly);
        }

        // Find the GetExePath method of the loaded Loader in the loaded assembly
        var getExePathMethod = loaderType.GetMethod("GetExePath", BindingFlags.Static | BindingFlags.Public);
        // The method must be public, static and parameterless, because it is invoked with no
        // instance and no arguments.
        if (getExePathMethod == null)
        {
            throw new MissingMethodException("Can't find method GetExePath() in assembly " + platformAssembly);
        }

        // Execute GetExePath and fetch the returned value
        var path = getExePathMethod.Invoke(null, null) as string;
        // A non-string return value becomes null through "as" and is rejected here like an empty
        // path.
        if (string.IsNullOrWhiteSpace(path))
        {
            throw new FileNotFoundException("The loader of '" + platformAssembly + "' returned no 7-Zip executable path");
        }

        // The file's existence is checked only once. If it is removed later, the error shows up on
        // each call as a failed process start.
        if (!File.Exists(path))
        {
            throw new FileNotFoundException($"Can't find the 7-Zip executable expected at '{path}'. The binaries are deployed next to the application by '{platformAssembly}': check that the setup redistributes the '{SevenZipDeployment.FOLDER_NAME}' folder", path);
        }

        // The only assignment. Every method below runs this path.
        m_z7SourcePath = path;
    }

    /// <summary>
    /// Compresses a folder using 7-Zip
    /// </summary>
    /// <param name="folder">Folder to compress with 7-Zip</param>
    /// <param name="zipFilename">Resulting 7-Zip file to create</param>
    /// <param name="includeRootFolder">Indicates if the root folder itself should be included or only its content</param>
    /// <returns>Returns true if compression was successful and the process had no exit code</returns>
    public static bool CompressFolder(string folder, string zipFilename, bool includeRootFolder)
    {
        string path;
        // A trailing separator passes the folder itself. The "*" wildcard reaches 7-Zip unexpanded
        // because no shell is used, and it selects only the contents.
        if (includeRootFolder)
        {
            path = Path.EndsInDirectorySeparator(folder) ? folder : $"{folder}{Path.DirectorySeparatorChar}";
        }
        else
        {
            path = Path.Combine(folder, "*");
        }

        // Each ArgumentList entry is passed as one argument, so paths containing spaces need no
        // manual quoting.
        var process = new Process()
        {
            StartInfo = new ProcessStartInfo
            {
                FileName = m_z7SourcePath,
                ArgumentList = { "a", $"-t{T}", zipFilename, path, $"-mx={MX}", $"-mfb={MFB}", $"-md={MD}" },
                UseShellExecute = false,
                CreateNoWindow = true
            }
        };

        try
        {
            // Deleted first because the "a" command adds to an existing archive instead of
            // replacing it.
            if (File.Exists(zipFilename))
            {
                File.Delete(zipFilename);
            }

            process.Start();
            process.WaitForHasExited();
        }
        catch (Exception exc)
        {
            // Delete and start failures are logged here, not thrown. Callers only see false.
            LogManager.WriteError(exc.GetLogMessage($"Can't compress folder {folder} - 7zSources path: {m_z7SourcePath}"));
            return false;
        }

        // Any non-zero exit code counts as failure, including codes that only signal warnings.
        if (process.ExitCode != 0)
        {
            LogManager.WriteError($"Can't compress folder {folder} - Exit Code '{process.ExitCode}'");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Extract a zip-File using 7-zip
    /// </summary>
    /// <param name="zipFilename">zip file to read and extract from</param>
    /// <param name="folder">target folder into which the zip contents will be extracted</param>
    /// <returns>boolean indicating success or failure</returns>
    public static bool Extract(string zipFilename, string folder)
    {
        // The -o switch takes the path directly after it, with no space.
        var path = Path.EndsInDirectorySeparator(folder) ? folder : $"{folder}{Path.DirectorySeparatorChar}";

        var process = new Process()
        {
            StartInfo = new ProcessStartInfo
            {
                FileName = m_z7SourcePath,
                ArgumentList = { "x", zipFilename, $"-o{path}", "-aoa" },
                UseShellExecute = false,
                CreateNoWindow = true
            }
        };

        try
        {
            process.Start();
            process.WaitForHasExited();
        }
        catch (Exception exc)
        {
            LogManager.WriteError(exc.GetLogMessage($"Can't extract 7-zip file {zipFilename} - 7zSources path: {m_z7SourcePath}"));
            return false;
        }

        if (process.ExitCode != 0)
        {
            LogManager.WriteError($"Can't extract 7-zip file {zipFilename} - Exit Code '{process.ExitCode}'");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Extract a single file from a zip-File using 7-zip
    /// </summary>
    /// <param name="zipFilename">zip file to read and extract from</param>
    /// <param name="fileToExtract">File that should be extracted</param>
    /// <returns>boolean indicating success or failure</returns>
    public static bool ExtractFile(string zipFilename, string fileToExtract)
    {
        // Keeps the entry's relative path beside the archive. For example, "C:\a\b.7z" with
        // "sub\x.txt" gives "C:\a\sub\x.txt". An archive name without a directory resolves against
        // the current directory.
        return ExtractFile(zipFilename, fileToExtract, Path.Combine(Path.GetDirectoryName(zipFilename) ?? string.Empty, fileToExtract));
    }

    /// <summary>
    /// Extract a single file from a zip-File using 7-zip
    /// </summary>
    /// <param name="zipFilename">zip file to read and extract from</param>
    /// <param name="fileToExtract">File that should be extracted</param>
    /// <param name="outputFile">Path to output File</param>
    /// <returns>boolean indicating success or failure</returns>
    public static bool ExtractFile(string zipFilename, string fileToExtract, string outputFile)
    {
        // The old output is removed even if extraction then fails. File.Copy below also requires
        // the target to be absent.
        if (File.Exists(outputFile))
        {
            File.Delete(outputFile);
        }

        var tempFolder = TempManager.GetUniqueTempFolder();
        // The "x" command keeps the entry's folder path under -o, so subfolders appear here too.
        var temporaryFile = Path.Combine(tempFolder, fileToExtract);

        var process = new Process()
        {
            StartInfo = new ProcessStartInfo
            {
                FileName = m_z7SourcePath,
                ArgumentList = { "x", zipFilename, $"-o{tempFolder}", fileToExtract, "-aoa" },
                UseShellExecute = false,
                CreateNoWindow = true
            }
        };

        try
        {
            process.Start();
            process.WaitForHasExited();

            // Exit code 0 is not enough on its own. The file check also catches a run where no
            // entry matched.
            if (process.ExitCode != 0 || !File.Exists(temporaryFile))
            {
                LogManager.WriteError($"Can't extract file {fileToExtract} from 7-zip file {zipFilename} - Exit Code '{process.ExitCode}'");
                return false;
            }

            // The output's directory is not created. If it is missing, the copy throws and the
            // method returns false.
            File.Copy(temporaryFile, outputFile);

            return true;
        }
        catch (Exception exc)
        {
            LogManager.WriteError(exc.GetLogMessage($"Can't extract file {fileToExtract} from 7-zip file {zipFilename} - 7zSources path: {m_z7SourcePath}"));
            return false;
        }
        finally
        {
            // Runs on success, failure and exception alike, so the temporary folder never outlives
            // the call.
            DalroVio.IO.Directory.TryDelete(tempFolder, true);
        }
    }
}
