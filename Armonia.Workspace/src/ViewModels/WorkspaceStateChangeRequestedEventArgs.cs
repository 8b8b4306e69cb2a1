using Armonia.Workspace.States;
using DalroVio.ComponentModel;

namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// Asks the listeners whether the workspace may move from <see cref="ValueChangedEventArgs{T}.OldValue"/> to
    /// <see cref="ValueChangedEventArgs{T}.NewValue"/>; a listener that sets <see cref="Cancel"/> keeps the old state.
    /// </summary>
    public class WorkspaceStateChangeRequestedEventArgs : ValueChangedEventArgs<BaseWorkspaceState>
    {
        public bool Cancel { get; set; }

        public WorkspaceStateChangeRequestedEventArgs(BaseWorkspaceState oldValue, BaseWorkspaceState newValue)
            : base(oldValue, newValue)
        {
        }
    }
}
