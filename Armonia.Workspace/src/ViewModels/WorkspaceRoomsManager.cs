using System.Collections.Generic;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Entities;
using DalroVio.Audio.Windows.Rooms;

namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// The rooms manager of one side of a workspace (DalroVio.Audio.Windows's <see cref="RoomsManager"/>: its folders and rooms, status
    /// and templates), with the desktop workspaces that show its rooms, as the rooms navigator's view lists them: the
    /// workspace whose rooms navigator made it.
    /// </summary>
    public class WorkspaceRoomsManager : RoomsManager
    {
        public WorkspaceRoomsManager(RoomType roomType, Workspace workspace)
            : base(roomType)
        {
            WorkspaceList = new[] { new WorkspaceListItem(workspace) };
        }

        public IReadOnlyList<WorkspaceListItem> WorkspaceList { get; }

        /// <summary>
        /// Stored as the rooms manager it is, so projects keep the same rooms status.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.SAVE)
        {
            var result = base.GetStatus(operation);

            result.Registry["Type"] = typeof(RoomsManager).ToString();

            return result;
        }
    }
}
