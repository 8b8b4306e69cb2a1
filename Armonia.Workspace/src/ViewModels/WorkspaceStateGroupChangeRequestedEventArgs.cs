using DalroVio.ComponentModel;

namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// Asks the listeners whether the tool bar may move to another <see cref="WorkspaceStateGroup"/>; a listener
    /// that sets <see cref="Cancel"/> keeps the old group.
    /// </summary>
    public class WorkspaceStateGroupChangeRequestedEventArgs : ValueChangedEventArgs<WorkspaceStateGroup>
    {
        public bool Cancel { get; set; }

        public WorkspaceStateGroupChangeRequestedEventArgs(WorkspaceStateGroup oldValue, WorkspaceStateGroup newValue)
            : base(oldValue, newValue)
        {
        }
    }
}
