/*
 * Installs a nested package file carried in the data directory by handing it to PackageManager,
 * and uninstalls it by package id. PackagePath is relative to dataDir and PackageId names the
 * installed package; both come from the constructor or Deserialize, and Serialize writes them back
 * with the current version.
 */
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;

namespace DalroVio.PackageManager.Package.InstallActions;

public class InstallPackageAction(string packagePath, string packageId) : BaseInstallAction
{
    public const string ACTION_ID = "INSTALL_PACKAGE";

    public const int CURRENT_VERSION = 1;

    public int ActionVersion { get; private set; }

    public string PackagePath { get; private set; } = packagePath;

    public string PackageId { get; private set; } = packageId;

    public InstallPackageAction() : this(string.Empty, string.Empty)
    {
    }

    /// <summary>
    /// Same containment test as in CopyAction: the relative path from the full base to the full
    /// path must not climb out through ".." or be rooted; empty inputs fall back to a prefix test.
    /// </summary>
    private static bool isInsideDir(string path, string baseDir)
    {
        if (string.IsNullOrEmpty(baseDir) || string.IsNullOrEmpty(path))
            return path.StartsWith(baseDir);

        string relativePath = Path.GetRelativePath(Path.GetFullPath(baseDir), Path.GetFullPath(path));
        return relativePath != ".."
            && !relativePath.StartsWith(".." + Path.DirectorySeparatorChar)
            && !relativePath.StartsWith(".." + Path.AltDirectorySeparatorChar)
            && !Path.IsPathRooted(relativePath);
    }

    public override bool Deserialize(dynamic dynamicObject)
    {
        dynamic action = dynamicObject;
        try
        {
            ActionVersion = action.actionVersion;

            // A newer version returns false before PackagePath or PackageId is read.
            if (ActionVersion > CURRENT_VERSION)
                return false;

            PackagePath = action.packagePath;
            PackageId = action.packageId;
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage());
            return false;
        }
        return true;
    }

    public override InstallationResult Install(string baseInstallDir, string dataDir, string workingDir)
    {
        try
        {
            string packagePath = Path.Combine(dataDir, PackagePath);
            if (!isInsideDir(packagePath, dataDir))
            {
                // Thrown so the catch below logs it and reports failure instead of installing from
                // outside dataDir.
                throw new System.AccessViolationException($"Invalid package path {packagePath}");
            }
            if (!File.Exists(packagePath))
                return InstallationResult.Failure;

            // The nested install runs with this action's workingDir; baseInstallDir is not passed
            // on.
            return PackageManager.Instance.InstallPackage(packagePath, workingDir);
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage());
            return InstallationResult.Failure;
        }
    }

    public override object Serialize()
    {
        return new { actionVersion = CURRENT_VERSION, packagePath = PackagePath, packageId = PackageId };
    }

    public override InstallationResult Uninstall(string baseInstallDir, string workingDir)
    {
        try
        {
            // Only PackageId is used here; the package file under dataDir is not needed.
            return PackageManager.Instance.UninstallPackage(PackageId);
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage());
            return InstallationResult.Failure;
        }
    }
}
