/*
 * Copies one file from a package's data directory into the install directory and removes it again
 * on uninstall. From and To are relative paths set by the constructor or Deserialize. Install
 * resolves them against dataDir and baseInstallDir, rejects any that escape those roots, and
 * copies with overwrite. Uninstall deletes the copied file, then prunes the directories it leaves
 * empty.
 */
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;

namespace DalroVio.PackageManager.Package.InstallActions;

public class CopyAction(string from, string to) : BaseInstallAction
{
    public const string ACTION_ID = "COPY";

    public const int CURRENT_VERSION = 1;

    public int ActionVersion { get; private set; }

    public string From { get; private set; } = from;

    public string To { get; private set; } = to;

    public CopyAction() : this(string.Empty, string.Empty)
    {
    }

    /// <summary>
    /// Resolves both paths to full form and takes the relative path from base to target; a result
    /// of "..", one starting with ".." plus a separator, or a rooted one means the target lies
    /// outside. E.g. base /srv/app and target /srv/app/../etc/x give ../etc/x and are rejected.
    /// When either argument is empty, only a string prefix test decides.
    /// </summary>
    private static bool isValidCopyPath(string targetPath, string baseInstallDir)
    {
        if (string.IsNullOrEmpty(baseInstallDir) || string.IsNullOrEmpty(targetPath))
            return targetPath.StartsWith(baseInstallDir);

        string relativePath = Path.GetRelativePath(Path.GetFullPath(baseInstallDir), Path.GetFullPath(targetPath));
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

            // Data written by a newer action version is refused before any path is read.
            if (ActionVersion > CURRENT_VERSION)
                return false;

            From = IO.Path.NormalizeSeparators((string)action.from);
            To = IO.Path.NormalizeSeparators((string)action.to);
            return true;
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage());
            return false;
        }
    }

    public override InstallationResult Install(string baseInstallDir, string dataDir, string workingDir)
    {
        try
        {
            string sourcePath = Path.Combine(dataDir, From);
            if (!isValidCopyPath(sourcePath, dataDir))
            {
                // The containment check runs before File.Exists, so no path outside dataDir is
                // probed; the throw is caught below, logged and reported as failure.
                throw new System.AccessViolationException($"Invalid source path {sourcePath}");
            }
            if (!File.Exists(sourcePath))
                return InstallationResult.Failure;

            string targetPath = Path.Combine(baseInstallDir, To);
            if (!isValidCopyPath(targetPath, baseInstallDir))
            {
                throw new System.AccessViolationException($"Invalid target path {targetPath}");
            }
            // Parent folders of the target are created first so File.Copy can write into nested
            // paths.
            IO.Directory.Ensure(Path.GetDirectoryName(targetPath) ?? throw new Exception($"Invalid target dir name {targetPath}"));

            File.Copy(sourcePath, targetPath, true);

            return File.Exists(targetPath) ? InstallationResult.Success : InstallationResult.Failure;
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage());
            return InstallationResult.Failure;
        }
    }

    public override object Serialize()
    {
        return new { actionVersion = 1, from = From, to = To };
    }

    public override InstallationResult Uninstall(string baseInstallDir, string workingDir)
    {
        try
        {
            string targetPath = Path.Combine(baseInstallDir, To);
            if (!isValidCopyPath(targetPath, baseInstallDir))
            {
                throw new System.AccessViolationException($"Invalid target path {targetPath}");
            }

            // A target that is already gone counts as uninstalled, so repeating Uninstall still
            // succeeds.
            if (!File.Exists(targetPath))
                return InstallationResult.Success;

            File.Delete(targetPath);
            if (File.Exists(targetPath))
                return InstallationResult.Failure;

            // Walks upward deleting each empty parent, stopping at the first non-empty directory
            // or at the one whose full name equals baseInstallDir, which is never removed.
            DirectoryInfo? parentInfo = new FileInfo(targetPath).Directory;
            while (parentInfo != null && parentInfo.FullName != baseInstallDir)
            {
                if (parentInfo.EnumerateFileSystemInfos().Any())
                    break;

                parentInfo.Delete();
                parentInfo = parentInfo.Parent;
            }
            return InstallationResult.Success;
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage());
            return InstallationResult.Failure;
        }
    }
}
