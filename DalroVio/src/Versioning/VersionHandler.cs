using System;
using System.Linq;

namespace DalroVio.Versioning;

/// <summary>
/// Process-wide version details of the running application; the application info sets them at
/// start-up and the rest of the program reads them.
/// </summary>
public static class VersionHandler
{
    /// <summary>
    /// Gets or sets the version of the main assembly.
    /// </summary>
    public static Version Version { get; set; } = new Version(1, 0, 0, 0);

    /// <summary>
    /// Gets or sets the version shown to the user, which may differ from the assembly version.
    /// </summary>
    public static Version GlobalVersion { get; set; } = new Version(1, 0, 0, 0);

    /// <summary>
    /// Gets or sets the build type.
    /// </summary>
    public static VersionType Type { get; set; }

    /// <summary>
    /// Gets whether this is a debug or development build.
    /// </summary>
    public static bool IsDebug => IsAny(VersionType.Debug, VersionType.Development);

    /// <summary>
    /// Gets whether the build type is one of <paramref name="types" />.
    /// </summary>
    public static bool IsAny(params VersionType[] types) => types != null && types.Contains(Type);

    /// <summary>
    /// Returns the suffix of the current build type (empty for a release build).
    /// </summary>
    public static string GetVersionSuffix() => Type.ToSuffix();

    /// <summary>
    /// Returns the global version followed by the build type suffix and, when they differ, the
    /// assembly version, e.g. "4.2.0.0 Beta (4.2.0.17)".
    /// </summary>
    public static string GetDetailedVersionString()
    {
        var text = $"{GlobalVersion} {GetVersionSuffix()}".TrimEnd();

        return GlobalVersion == Version ? text : $"{text} ({Version})";
    }
}
