namespace DalroVio.WebSDK.CloudProjects.Enums;

/// <summary>
/// The role that a user will have on a project.
/// </summary>
public enum SharedRole
{
    /// <summary>
    /// Implicit values start at zero, so reordering changes each role's number.
    /// </summary>
    Owner,
    Editor,
    Technician
}
