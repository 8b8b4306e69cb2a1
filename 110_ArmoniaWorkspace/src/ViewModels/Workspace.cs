using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Armonia.Workspace.Enums;
using Armonia.Workspace.States;
using Caliburn.Micro;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// The workspace main view model: the amplifier and speaker columns the states and rubber bands work on.
    /// It holds the view mode (which columns are shown) and whether the active state may choose it.
    /// </summary>
    public class Workspace : Screen
    {
        private WorkspaceViewMode m_viewMode = WorkspaceViewMode.DualView;
        private bool m_isAutomaticViewModeEnabled;
        private BaseWorkspaceState m_workspaceState;

        /// <summary>
        /// The entities placed in the amplifier column.
        /// </summary>
        public BindableCollection<IEntity> AmplifiersEntities { get; } = new BindableCollection<IEntity>();

        /// <summary>
        /// The entities placed in the speaker column.
        /// </summary>
        public BindableCollection<IEntity> SpeakersEntities { get; } = new BindableCollection<IEntity>();

        /// <summary>
        /// The selected items of the active state that stand in the amplifier column.
        /// </summary>
        public BindableCollection<object> SelectedAmplifiers { get; } = new BindableCollection<object>();

        /// <summary>
        /// The selected items of the active state that stand in the speaker column.
        /// </summary>
        public BindableCollection<object> SelectedSpeakers { get; } = new BindableCollection<object>();

        /// <summary>
        /// The selected items of the active state that stand in neither column (groups, zones...).
        /// </summary>
        public BindableCollection<object> SelectedGlobal { get; } = new BindableCollection<object>();

        /// <summary>
        /// The active mode; the previous one is deactivated, the new one activated, and the selection
        /// lists follow the new one's selection.
        /// </summary>
        public BaseWorkspaceState WorkspaceState
        {
            get { return m_workspaceState; }
            set
            {
                if (m_workspaceState == value)
                    return;
                if (m_workspaceState != null)
                {
                    m_workspaceState.SelectedItemsChanged -= WorkspaceState_SelectedItemsChanged;
                    m_workspaceState.Deactivate(false);
                }
                m_workspaceState = value;
                if (m_workspaceState != null)
                {
                    m_workspaceState.SelectedItemsChanged += WorkspaceState_SelectedItemsChanged;
                    m_workspaceState.Activate();
                }
                UpdateSelections();
                NotifyOfPropertyChange(nameof(WorkspaceState));
            }
        }

        /// <summary>
        /// True when the active state has a selection.
        /// </summary>
        public bool IsSelectedItems
        {
            get { return m_workspaceState != null && m_workspaceState.SelectedItems.Count > 0; }
        }

        /// <summary>
        /// Every entity of both columns.
        /// </summary>
        public IEnumerable<IEntity> GetAllEntities()
        {
            return AmplifiersEntities.Merge(SpeakersEntities);
        }

        /// <summary>
        /// Clears the selection of the active state.
        /// </summary>
        public void ClearAllSelections()
        {
            m_workspaceState?.ClearSelectedItems();
        }

        private void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateSelections();
        }

        /// <summary>
        /// Sorts the active state's selection into the amplifier, speaker and global lists.
        /// </summary>
        private void UpdateSelections()
        {
            var selected = m_workspaceState?.SelectedItems.ToList() ?? new List<object>();
            var amplifiers = selected.Where(x => x is IEntity entity && AmplifiersEntities.Contains(entity)).ToList();
            var speakers = selected.Where(x => x is IEntity entity && SpeakersEntities.Contains(entity)).ToList();
            var global = selected.Except(amplifiers).Except(speakers).ToList();
            Refill(SelectedAmplifiers, amplifiers);
            Refill(SelectedSpeakers, speakers);
            Refill(SelectedGlobal, global);
            NotifyOfPropertyChange(nameof(IsSelectedItems));
        }

        private static void Refill(BindableCollection<object> target, List<object> items)
        {
            if (target.SequenceEqual(items))
                return;
            target.Clear();
            target.AddRange(items);
        }

        /// <summary>
        /// The columns shown: amplifiers, speakers or both side by side.
        /// </summary>
        public WorkspaceViewMode ViewMode
        {
            get { return m_viewMode; }
            set
            {
                if (m_viewMode == value)
                    return;
                m_viewMode = value;
                NotifyOfPropertyChange(nameof(ViewMode));
            }
        }

        /// <summary>
        /// True when the active workspace state may set <see cref="ViewMode"/> by itself.
        /// </summary>
        public bool IsAutomaticViewModeEnabled
        {
            get { return m_isAutomaticViewModeEnabled; }
            set
            {
                if (m_isAutomaticViewModeEnabled == value)
                    return;
                m_isAutomaticViewModeEnabled = value;
                NotifyOfPropertyChange(nameof(IsAutomaticViewModeEnabled));
            }
        }
    }
}
