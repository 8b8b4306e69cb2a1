namespace DalroVio.WebSDK.PackageManager.Enums;

/// <summary>
/// Kind of a package of the package store, as written in its manifest. The values are stored, so
/// they never change.
/// </summary>
public enum PackageType
{
    /// <summary>
    /// Not recognised: a manifest of this type is not installed.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// Plug-ins and files of the application.
    /// </summary>
    Package = 1,

    /// <summary>
    /// Automations for the plug-ins that support them.
    /// </summary>
    AutomationsPack = 2
}
