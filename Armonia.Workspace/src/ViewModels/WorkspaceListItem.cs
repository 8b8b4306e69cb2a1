namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// An entry of a rooms manager's <see cref="WorkspaceRoomsManager.WorkspaceList"/>: the desktop workspace (this
    /// machine's workspace view model) that shows the rooms.
    /// </summary>
    public class WorkspaceListItem
    {
        public WorkspaceListItem(Workspace localDesktopWorkspace)
        {
            LocalDesktopWorkspace = localDesktopWorkspace;
        }

        public Workspace LocalDesktopWorkspace { get; }
    }
}
