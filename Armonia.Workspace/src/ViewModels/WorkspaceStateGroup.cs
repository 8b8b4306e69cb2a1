/*
 * Holds a named, ordered set of workspace states for one tool bar group, with an IsInAlarm flag
 * that is true while any member state is in alarm. States enter and leave through
 * AddWorkspaceState and RemoveWorkspaceState, which attach or detach the member PropertyChanged
 * handler and recompute the flag. After that, every IsInAlarm change on a member recomputes the
 * flag again. Consumers see the states only through a read-only wrapper over the private
 * collection.
 */
using Caliburn.Micro;
using DalroVio.BaseImplementations;
using DalroVio.MVVM.Windows.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Armonia.Workspace.States;

namespace Armonia.Workspace.ViewModels
{
    public class WorkspaceStateGroup : DisposablePropertyChangedBase
    {
        private BindableCollection<BaseWorkspaceState> m_workspaceStates = null;

        public string Name { get; private set; }

        /// <summary>
        /// Remembered button position inside this group. The tool bar writes it when the group is
        /// left and reads it when the group is selected again; -1 means select mode was active.
        /// </summary>
        public int CurrentSelectedIndex { get; set; }

        public ReadOnlyCaliburnBindableCollection<BaseWorkspaceState> WorkspaceStates { get; private set; }

        private bool m_isInAlarm = false;

        public bool IsInAlarm
        {
            get { return m_isInAlarm; }
            private set
            {
                if (m_isInAlarm == value)
                    return;

                m_isInAlarm = value;
                OnPropertyChanged(nameof(IsInAlarm));
            }
        }

        public WorkspaceStateGroup(string name, IEnumerable<BaseWorkspaceState> workspaceStates)
        {
            this.Name = name;
            this.m_workspaceStates = new BindableCollection<BaseWorkspaceState>();
            this.WorkspaceStates = BindableCollectionExtensions.AsReadOnly(this.m_workspaceStates);

            // Notification suspension for bulk add.
            this.m_workspaceStates.IsNotifying = false;

            foreach (BaseWorkspaceState workspaceState in workspaceStates)
                this.AddWorkspaceState(workspaceState);

            // Re-routing notification and update the UI with refresh.
            this.m_workspaceStates.IsNotifying = true;
            // Refresh raises a single reset notification in place of the per-item ones that were
            // suppressed during the bulk add.
            this.m_workspaceStates.Refresh();

            this.UpdateIsInAlarm();
        }

        private void baseWorkspaceState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BaseWorkspaceState.IsInAlarm))
                this.UpdateIsInAlarm();
        }

        protected override void DisposeManagedResources()
        {
            // Only states still in the collection are detached here; RemoveWorkspaceState already
            // detached any state it removed.
            foreach (var workspaceState in this.WorkspaceStates)
                workspaceState.PropertyChanged -= baseWorkspaceState_PropertyChanged;
        }

        public void UpdateIsInAlarm()
        {
            this.IsInAlarm = this.WorkspaceStates.Any(x => x.IsInAlarm);
        }

        public void AddWorkspaceState(BaseWorkspaceState workspaceState, int index = -1)
        {
            // The default index of -1 appends; any other value inserts at that position.
            if (index == -1)
                this.m_workspaceStates.Add(workspaceState);
            else
                this.m_workspaceStates.Insert(index, workspaceState);

            workspaceState.PropertyChanged += baseWorkspaceState_PropertyChanged;
            this.UpdateIsInAlarm();
        }

        public void RemoveWorkspaceState(BaseWorkspaceState workspaceState)
        {
            this.m_workspaceStates.Remove(workspaceState);
            workspaceState.PropertyChanged -= baseWorkspaceState_PropertyChanged;
            this.UpdateIsInAlarm();
        }
    }
}
