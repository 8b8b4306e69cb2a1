namespace DalroVio.WebSDK.CloudProjects.Enums;

/// <summary>
/// The role that a user will have on a project.
/// </summary>
/// <remarks>
/// A lower value gives more rights: the program compares roles by value (at most Editor may invite,
/// at most Reader may open). The web API sends the numbers, so Owner, Editor and Technician keep theirs.
/// </remarks>
public enum SharedRole
{
    /// <summary>
    /// The user who holds the project in their own tree; above every shared role.
    /// </summary>
    Admin = -1,

    /// <summary>
    /// Implicit values start at zero, so reordering changes each role's number.
    /// </summary>
    Owner,
    Editor,
    Technician,

    /// <summary>
    /// May only open the project.
    /// </summary>
    Reader
}
