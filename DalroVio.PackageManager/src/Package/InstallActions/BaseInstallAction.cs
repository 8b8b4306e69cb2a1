/*
 * Defines the contract every install action follows and converts actions to and from a plain
 * object shaped { actionId, value }. Export pairs the action's id with its Serialize output, and
 * Import hands that id and value to InstallActionManager to rebuild a concrete action.
 */
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;

namespace DalroVio.PackageManager.Package.InstallActions;

public abstract class BaseInstallAction
{
    public static object Export(BaseInstallAction action)
    {
        return new { actionId = action.ToString(), value = action.Serialize() };
    }

    public static BaseInstallAction Import(dynamic action)
    {
        return Import(action, out string _);
    }

    public static BaseInstallAction Import(dynamic action, out string actionId)
    {
        // Reads the key "actionId" that Export writes.
        actionId = action.actionId;
        return InstallActionManager.Instance.InitInstallAction(actionId, action.value);
    }

    /// <summary>
    /// Reads the subclass's public ACTION_ID constant by reflection, e.g. "COPY" for CopyAction; a
    /// type without one falls back to the default type name, which Export then writes as its id.
    /// </summary>
    public override string ToString()
    {
        System.Reflection.FieldInfo? field = GetType().GetField("ACTION_ID");
        if (field == null)
            return base.ToString();
        return field.GetRawConstantValue()?.ToString();
    }

    public abstract bool Deserialize(dynamic dynamicObject);

    public abstract InstallationResult Install(string baseInstallDir, string dataDir, string workingDir);

    public abstract object Serialize();

    public abstract InstallationResult Uninstall(string baseInstallDir, string workingDir);
}
