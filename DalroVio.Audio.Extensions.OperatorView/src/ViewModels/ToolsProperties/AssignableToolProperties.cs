/*
 * Lets the user assign one advanced group to every selected assignable tool. The constructor loads
 * all advanced groups from the host's audio system, sorted by name. It then subscribes to entity
 * additions and removals so that the list is rebuilt whenever a group appears or disappears. Each
 * group's PropertyChanged is watched so that a rename re-sorts the list. Setup preselects the
 * group that every selected tool already shares, or none when they differ.
 */
using DalroVio.Audio.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties
{
    [Export]
    public class AssignableToolProperties : GenericToolProperties, IConfigure<IAmAssegnable>
    {
        #region Private Fields

        private readonly IAudioPluginHost m_host;
        
        private ObservableCollection<IAdvancedGroup> m_groups;
        private IAdvancedGroup m_selectedGroup;

        #endregion

        #region Public Properties

        public bool CanAssignGroup
        {
            // False until RefreshGroups has produced at least one group; it is re-notified only
            // there, since a rename keeps the count.
            get { return Groups != null && Groups.Any(); }
        }

        public IEnumerable<IAmAssegnable> AssegnableTool
        {
            get { return SelectedTools.Select(s => (IAmAssegnable)s); }
        }

        public ObservableCollection<IAdvancedGroup> Groups
        {
            get { return m_groups; }
            set
            {
                m_groups = value;
                NotifyOfPropertyChange(() => Groups);
            }
        }

        public IAdvancedGroup SelectedGroup
        {
            get { return m_selectedGroup; }
            set
            {
                m_selectedGroup = value;
                NotifyOfPropertyChange(() => SelectedGroup);
            } 
        }
        #endregion

        #region Constructor        
        [ImportingConstructor]
        public AssignableToolProperties(IAudioPluginHost host)
        {
            m_host = host;
            // Runs before the event subscriptions, so Groups is still null and the unsubscribe
            // step in RefreshGroups is skipped.
            RefreshGroups();
            m_host.AudioSystem.EntityAdded += AudioSystem_EntityAdded;
            m_host.AudioSystem.EntityRemoved += AudioSystem_EntityRemoved;
        }
        #endregion

        #region Utils

        private void AdvancedGroupOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName != "Name")
            { return; }
            // A new sorted collection replaces the old one with the same group instances, so their
            // handlers stay attached and need no resubscription.
            Groups = new ObservableCollection<IAdvancedGroup>(Groups.OrderBy(o => o.Name));
        }

        private void AudioSystem_EntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            // Entity changes of other types are ignored, so the list is rebuilt only for advanced
            // groups.
            if (e.Entity is IAdvancedGroup)
            {
                RefreshGroups();
            }
        }

        private void AudioSystem_EntityAdded(object sender, EntityAddedEventArgs e)
        {
            if (e.Entity is IAdvancedGroup)
            {
                RefreshGroups();
            }
        }


        private void RefreshGroups()
        {
            if (Groups != null)
            {
                // Detaching from the old groups first keeps a group that survives the refresh from
                // receiving the handler twice.
                Groups.ForEach(f => f.PropertyChanged -= AdvancedGroupOnPropertyChanged);
            }
            var lis = m_host.AudioSystem.Entities.OfType<IAdvancedGroup>().OrderBy(o => o.Name).ToList();
            Groups = new ObservableCollection<IAdvancedGroup>(lis);
            Groups.ForEach(f => f.PropertyChanged += AdvancedGroupOnPropertyChanged);
            NotifyOfPropertyChange(() => CanAssignGroup);
        }

        public void AssignGroup()
        {
            // With no group chosen, the tools keep their current assignments.
            if (SelectedGroup == null)
            { return; }
            AssegnableTool.ForEach(f => f.AssignGroup(SelectedGroup));
        }
        #endregion
        public override void Setup()
        {
            // SelectedGroup becomes the shared group when every tool reports the same
            // AssignedGroup, otherwise null; First throws on an empty selection when the values
            // agree.
            SelectedGroup = AssegnableTool.Select(s => s.AssignedGroup).AllTheSame() ? AssegnableTool.First().AssignedGroup : null;
        } 
    }
}
