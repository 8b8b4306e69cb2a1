/*
 * Base for actions that carry no data beyond a version. Subclasses implement InstallInternal and
 * UninstallInternal, and the sealed overrides here wrap them so any exception is logged and turned
 * into InstallationResult.Failure, while a normal return means Success.
 */
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;

namespace DalroVio.PackageManager.Package.InstallActions;

public abstract class SimpleInstallAction : BaseInstallAction
{
    public const int CURRENT_VERSION = 1;

    public int ActionVersion { get; private set; }

    protected abstract void InstallInternal(string baseInstallDir, string dataDir, string workingDir);

    protected abstract void UninstallInternal(string baseInstallDir, string workingDir);

    /// <summary>
    /// Only the version is read; a value newer than CURRENT_VERSION, or a missing field that
    /// throws, yields false.
    /// </summary>
    public sealed override bool Deserialize(dynamic dynamicObject)
    {
        dynamic action = dynamicObject;
        try
        {
            ActionVersion = action.actionVersion;

            if (ActionVersion > CURRENT_VERSION)
                return false;
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage());
            return false;
        }
        return true;
    }

    public sealed override InstallationResult Install(string baseInstallDir, string dataDir, string workingDir)
    {
        try
        {
            InstallInternal(baseInstallDir, dataDir, workingDir);
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage());
            return InstallationResult.Failure;
        }
        return InstallationResult.Success;
    }

    /// <summary>
    /// Writes just the version, matching what Deserialize reads.
    /// </summary>
    public sealed override object Serialize()
    {
        return new { actionVersion = CURRENT_VERSION };
    }

    /// <summary>
    /// As with Install, success means only that UninstallInternal returned without throwing.
    /// </summary>
    public sealed override InstallationResult Uninstall(string baseInstallDir, string workingDir)
    {
        try
        {
            UninstallInternal(baseInstallDir, workingDir);
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage());
            return InstallationResult.Failure;
        }
        return InstallationResult.Success;
    }
}
