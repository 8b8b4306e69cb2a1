namespace Armonia.UI.Workspace
{
    /// <summary>
    /// Marks the plug-in whose status holds the project's rooms, so a template's or import's rooms are loaded through it.
    /// </summary>
    public interface IManageRooms
    {
    }
}
