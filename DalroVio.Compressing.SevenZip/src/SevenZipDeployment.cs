using System;
using System.IO;

namespace DalroVio.Compressing.SevenZip;

/// <summary>
/// Allows applications to declare where the 7-Zip binaries are redistributed next to them,
/// so this can always be unambiguously resolved at runtime even in location where it would fail
/// if executed directly (e.g. in a Windows ARM emulated x86 context)
/// </summary>
public static class SevenZipDeployment
{
    /// <summary>
    /// Subfolder of the application base directory that holds one folder per runtime identifier.
    /// The helper's missing-executable error names it too.
    /// </summary>
    public const string FOLDER_NAME = "7zip";

    /// <summary>
    /// Gets the path to the 7-Zip executable deployed next to the application for the given platform
    /// (runtime identifier) and executable name. The goal of this method is to provide a generic way for
    /// applications to define the path to 7-Zip when setting up the post-build process to redistribute
    /// the binaries for the targeted platforms
    /// </summary>
    /// <example><code>
    ///   SevenZipDeployment.GetExecutablePath("win-x64", OperatingSystem.IsWindows() ? "7z.exe" : "7za")
    /// </code></example>
    public static string GetExecutablePath(string runtimeIdentifier, string executableName)
    {
        // Example: base "/app/", "linux-x64" and "7za" give "/app/7zip/linux-x64/7za".
        // Path.Combine drops earlier parts when a later argument is rooted.
        return Path.Combine(AppContext.BaseDirectory, FOLDER_NAME, runtimeIdentifier, executableName);
    }
}
