using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using DalroVio.Utilities;
using DalroVio.Versioning;

namespace DalroVio.Interfaces;

/// <summary>
/// Describes the running application: names, version, build type and its folders.
/// </summary>
public interface IApplicationInfo
{
    string AppDataDirectory { get; }

    string BasePath { get; }

    VersionType BuildType { get; }

    string CommonDocsDirectory { get; }

    string CompanyAppDataDirectory { get; }

    string CompanyName { get; }

    DateTime CopyrightEndDate { get; }

    DateTime CopyrightStartDate { get; }

    Version GlobalVersion { get; }

    MacAppBundleInfo MacOSBundleInfo { get; }

    Assembly MainAssembly { get; }

    string Name { get; }

    Version Version { get; }

    string VersionSuffix { get; }

    IEnumerable<CultureInfo> GetAvailableLocalizations();
}
