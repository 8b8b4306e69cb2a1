using System;
using System.IO;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.PackageManager.Package;

namespace DalroVio.PackageManager.Helpers;

/// <summary>
/// Reads package files (.apkg): zip archives holding the package manifest at their root, the files the
/// install actions use and, in the "dependencies" folder, the packages it depends on.
/// </summary>
public static class PackageHelper
{
    public const string MANIFEST_FILE_NAME = "manifest.json";

    /// <summary>
    /// Reads only the manifest of a package file. Null when the file is no package or its manifest
    /// cannot be used. The manifest's SourceFilePath is the package file.
    /// </summary>
    public static PackageManifest? ExtractManifest(string packageFile)
    {
        string manifestFile = System.IO.Path.GetTempFileName();
        try
        {
            if (!SharpZipLibHelper.ExtractFile(packageFile, MANIFEST_FILE_NAME, manifestFile))
            {
                LogManager.WriteWarning("Can't read the manifest of package {0}", packageFile);
                return null;
            }

            PackageManifest? manifest = PackageManifest.Import(manifestFile);
            if (manifest != null)
            {
                manifest.SourceFilePath = packageFile;
            }

            return manifest;
        }
        catch (Exception e)
        {
            LogManager.WriteWarning(e.GetLogMessage());
            return null;
        }
        finally
        {
            DalroVio.IO.File.TryDelete(manifestFile);
        }
    }

    /// <summary>
    /// Extracts the whole package into a new temporary folder (destDir, which the caller deletes once
    /// installed) and reads its manifest. False, with nothing left on disk, when either fails.
    /// </summary>
    public static bool GetInstallationData(string packageFile, out string destDir, out PackageManifest manifest)
    {
        manifest = null;
        destDir = DalroVio.IO.Directory.CreateTemporaryDirectory();
        try
        {
            SharpZipLibHelper.Extract(packageFile, destDir);
            manifest = PackageManifest.Import(System.IO.Path.Combine(destDir, MANIFEST_FILE_NAME));
        }
        catch (Exception e)
        {
            LogManager.WriteWarning(e.GetLogMessage());
            manifest = null;
        }

        if (manifest == null)
        {
            LogManager.WriteError("Invalid package {0}", packageFile);
            DalroVio.IO.Directory.TryDelete(destDir, true);
            return false;
        }

        manifest.SourceFilePath = packageFile;
        return true;
    }
}
