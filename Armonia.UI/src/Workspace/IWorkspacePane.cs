using System;
using Caliburn.Micro;

namespace Armonia.UI.Workspace
{
    /// <summary>
    /// A pane that the audio workspace (<see cref="IWorkspace"/>) conducts beside its surface.
    /// </summary>
    public interface IWorkspacePane : IScreen
    {
        /// <summary>
        /// Identifies the pane (an entity's details pane carries the entity's id).
        /// </summary>
        Guid Guid { get; }

        /// <summary>
        /// Where the pane stands in the workspace.
        /// </summary>
        WorkspacePanePosition Position { get; }

        /// <summary>
        /// Whether the pane is shown.
        /// </summary>
        bool IsVisible { get; set; }
    }
}
