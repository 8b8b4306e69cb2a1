/*
 * Keeps the global groups and zones shown in the workspace's global bar, plus its scene list and
 * scene commands. The workspace drives it through OnGlobalEntityAdded, OnGlobalEntityRemoved and
 * OnSystemReset. These fill two private lists whose read-only views and wrapped content-control
 * collections are exposed for binding. Handlers are attached to each entity when it is added and
 * detached when it is removed or reset, so name changes can trigger A–Z re-indexing. Drag-and-drop
 * switching rewrites each entity's Index. Scene add and remove go to server commands when a server
 * is deployed and to the local manager otherwise.
 */
using Caliburn.Micro;

using Armonia.UI.OfflineObjFinder;
using Armonia.UI.ViewModels.StatusBar;

using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Windows.Scenes;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Controls;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using DalroVio.Windows.Grouping;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.MVVM.Windows.Collections.Advanced;

using System;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Armonia.UI.Workspace;
using Armonia.Workspace.Controls;
using DalroVio.Audio.Windows.InstallSys.Commands;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;

namespace Armonia.Workspace.ViewModels
{
    public class WorkspaceGlobalBar : LocalizableScreen
    {
        /// <summary>
        /// Backing list for groups, filled only by the IGroup branch of OnGlobalEntityAdded.
        /// GlobalGroupsEntities and GlobalGroupsItems both wrap this same instance, so a change
        /// here reaches both.
        /// </summary>
        private readonly ThreadSafeObservableCollection<IEntity> m_globalGroups;
        /// <summary>
        /// Backing list for zones, filled only by the IZone branch of OnGlobalEntityAdded and
        /// wrapped by GlobalZonesEntities and GlobalZonesItems.
        /// </summary>
        private readonly ThreadSafeObservableCollection<IEntity> m_globalZones;
        private string m_filterSearchGroups;
        private string m_filterSearchZones;
        private bool m_isDragging;

        /// <summary>
        /// While true, every group Name change renumbers all groups by name; the zone flag below
        /// does the same for zones.
        /// </summary>
        private bool m_sortGroupsAz;
        private bool m_sortZonesAz;

        /// <summary>
        /// The constructor sets this to an empty string, so it starts non-null; the setter raises a
        /// change notification only when the value differs.
        /// </summary>
        public string FilterSearchGroups
        {
            get
            {
                return m_filterSearchGroups;
            }
            set
            {
                if (m_filterSearchGroups == value) return;
                m_filterSearchGroups = value;
                NotifyOfPropertyChange(() => FilterSearchGroups);
            }
        }

        public string FilterSearchZones
        {
            get
            {
                return m_filterSearchZones;
            }
            set
            {
                if (m_filterSearchZones == value) return;
                m_filterSearchZones = value;
                NotifyOfPropertyChange(() => FilterSearchZones);
            }
        }

        /// <summary>
        /// Read-only view over m_globalGroups for internal callers, which cannot add or remove
        /// through it.
        /// </summary>
        internal IThreadSafeReadOnlyObservableCollection<IEntity> GlobalGroupsEntities { get; }

        /// <summary>
        /// Gets the list of the global content controls.
        /// </summary>
        public WrappedBindableCollection<IEntity, PositionAwareContentControl> GlobalGroupsItems { get; }

        internal IThreadSafeReadOnlyObservableCollection<IEntity> GlobalZonesEntities { get; }

        /// <summary>
        /// Gets the list of the global content controls.
        /// </summary>
        public WrappedBindableCollection<IEntity, PositionAwareContentControl> GlobalZonesItems { get; }

        /// <summary>
        /// True only while SwitchGroups or SwitchZones runs; their finally blocks reset it even on
        /// early return or exception.
        /// </summary>
        public bool IsDragging
        {
            get { return m_isDragging; }
            private set
            {
                if (m_isDragging == value) return;
                m_isDragging = value;
                NotifyOfPropertyChange(() => IsDragging);
            }
        }

        /// <summary>
        /// The workspace that receives the forwarded mouse events from the global entity controls.
        /// </summary>
        public Workspace Parent { get; }

        /// <summary>
        /// Gets the list of scenes.
        /// </summary>
        public IReadOnlyBindableCollection<Scene> Scenes { get; }

        /// <summary>
        /// Turning this on renumbers the groups by name right away. Turning it off leaves the
        /// current Index values as they are, because sortGroupsAz does nothing while the flag is
        /// false.
        /// </summary>
        public bool SortGroupsAz
        {
            get { return m_sortGroupsAz; }
            set
            {
                if (m_sortGroupsAz == value) return;
                m_sortGroupsAz = value;
                // The field is assigned first because sortGroupsAz reads m_sortGroupsAz, not the
                // value being set.
                sortGroupsAz();
                NotifyOfPropertyChange(() => SortGroupsAz);
            }
        }

        public bool SortZonesAz
        {
            get { return m_sortZonesAz; }
            set
            {
                if (m_sortZonesAz == value) return;
                m_sortZonesAz = value;
                sortZonesAz();
                NotifyOfPropertyChange(() => SortZonesAz);
            }
        }

        /// <summary>
        /// Both item collections wrap the private lists with the same shared wrapper instance,
        /// which turns each entity into a PositionAwareContentControl for display.
        /// </summary>
        public WorkspaceGlobalBar(Workspace parent)
        {
            Scenes = InstallationSystemManager.Instance.Scenes.AsBindable();

            Parent = parent;
            m_globalGroups = new ThreadSafeObservableCollection<IEntity>();
            m_globalZones = new ThreadSafeObservableCollection<IEntity>();

            GlobalGroupsEntities = m_globalGroups.AsReadOnly();
            GlobalZonesEntities = m_globalZones.AsReadOnly();
            GlobalGroupsItems = new WrappedBindableCollection<IEntity, PositionAwareContentControl>(
                m_globalGroups,
                WorkspaceContentControlsWrapper.Instance);
            GlobalZonesItems = new WrappedBindableCollection<IEntity, PositionAwareContentControl>(
                m_globalZones,
                WorkspaceContentControlsWrapper.Instance);

            m_filterSearchGroups = "";
            m_filterSearchZones = "";
        }

        /// <summary>
        /// Reacts only to Name and Index. On a Name change it re-sorts with notification
        /// suppressed, so each event raises exactly one GlobalGroupsItems notification.
        /// </summary>
        private void groupOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name" || e.PropertyName == "Index")
            {
                if (e.PropertyName == "Name")
                {
                    sortGroupsAz(false);
                }
                NotifyOfPropertyChange(() => GlobalGroupsItems);
            }
        }

        /// <summary>
        /// Raises the GlobalGroupsItems notification on a task instead of on the thread that raised
        /// the member change.
        /// </summary>
        private void Members_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Task.Factory.StartNew(() => NotifyOfPropertyChange(() => GlobalGroupsItems));
        }

        /// <summary>
        /// Runs when a zone's Zoned collection changes; like the members handler, it notifies on a
        /// task.
        /// </summary>
        private void Zoned_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Task.Factory.StartNew(() => NotifyOfPropertyChange(() => GlobalZonesItems));
        }

        private void zoneOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if ((e.PropertyName == "Name" || e.PropertyName == "Index"))
            {
                if (e.PropertyName == "Name")
                {
                    sortZonesAz(false);
                }
                NotifyOfPropertyChange(() => GlobalZonesItems);
            }
        }

        /// <summary>
        /// Orders the groups by Name and rewrites Index from 0 upward. For example, "Bar", "Alpha",
        /// "Cafe" become Alpha 0, Bar 1, Cafe 2. Entries that are not IGroup are skipped by OfType,
        /// and nothing happens while the flag is off.
        /// </summary>
        private void sortGroupsAz(bool notifyChanged = true)
        {
            if (m_sortGroupsAz)
            {
                var sortedItemsList = m_globalGroups
                    .OfType<IGroup>()
                    .OrderBy(z => z.Name)
                    .ToList();
                uint newIndex = 0;
                foreach (var item in sortedItemsList)
                {
                    item.Index = newIndex;
                    newIndex++;
                }
                if (notifyChanged) NotifyOfPropertyChange(() => GlobalGroupsItems);
            }
        }

        /// <summary>
        /// Zone counterpart of sortGroupsAz, with the same 0-based numbering by Name.
        /// </summary>
        private void sortZonesAz(bool notifyChanged = true)
        {
            if (m_sortZonesAz)
            {
                var sortedItemsList = m_globalZones
                    .OfType<IZone>()
                    .OrderBy(z => z.Name)
                    .ToList();
                uint newIndex = 0;
                foreach (var item in sortedItemsList)
                {
                    item.Index = newIndex;
                    newIndex++;
                }
                if (notifyChanged) NotifyOfPropertyChange(() => GlobalZonesItems);
            }
        }

        /// <summary>
        /// IZone is tested before IGroup, so an entity implementing both is treated only as a zone,
        /// and an entity matching neither is ignored. Passing the same entity twice adds it twice
        /// and attaches a second set of handlers.
        /// </summary>
        internal void OnGlobalEntityAdded(IEntity entity)
        {
            switch (entity)
            {
                case IZone zone:
                    zone.Zoned.CollectionChanged += Zoned_CollectionChanged;
                    zone.PropertyChanged += zoneOnPropertyChanged;
                    m_globalZones.Add(zone);
                    break;

                // The cast to INotifyPropertyChanged throws InvalidCastException if the group's
                // Members does not implement it.
                case IGroup group:
                    ((System.ComponentModel.INotifyPropertyChanged)group.Members).PropertyChanged += Members_PropertyChanged;
                    group.PropertyChanged += groupOnPropertyChanged;
                    m_globalGroups.Add(entity);
                    break;
            }
        }

        /// <summary>
        /// Mirrors OnGlobalEntityAdded with the same type-test order, so an entity leaves through
        /// the same branch it came in by.
        /// </summary>
        internal void OnGlobalEntityRemoved(IEntity entity)
        {
            switch (entity)
            {
                case IZone zone:
                    zone.Zoned.CollectionChanged -= Zoned_CollectionChanged;
                    zone.PropertyChanged -= zoneOnPropertyChanged;
                    m_globalZones.Remove(zone);
                    break;

                case IGroup group:
                    ((System.ComponentModel.INotifyPropertyChanged)group.Members).PropertyChanged -= Members_PropertyChanged;
                    group.PropertyChanged -= groupOnPropertyChanged;
                    m_globalGroups.Remove(entity);
                    break;
            }
        }

        /// <summary>
        /// Detaches handlers from every listed group and zone before clearing each list, because
        /// after Clear the entities are no longer reachable from here to unsubscribe.
        /// </summary>
        internal void OnSystemReset()
        {
            foreach (var group in m_globalGroups.OfType<IGroup>())
            {
                ((System.ComponentModel.INotifyPropertyChanged)group.Members).PropertyChanged -= Members_PropertyChanged;
                group.PropertyChanged -= groupOnPropertyChanged;
            }
            m_globalGroups.Clear();

            foreach (var zone in m_globalZones.OfType<IZone>())
            {
                zone.Zoned.CollectionChanged -= Zoned_CollectionChanged;
                zone.PropertyChanged -= zoneOnPropertyChanged;
            }
            m_globalZones.Clear();
        }        

        /// <summary>
        /// Resolves the offline object finder from the Caliburn.Micro IoC container on each call
        /// and asks it for an advanced group; nothing is added to m_globalGroups here.
        /// </summary>
        public void AddGlobalAdvancedGroup()
        {
            var offlineObjectFinder = IoC.Get<IOfflineObjectFinder>();
            offlineObjectFinder.AddGroup(GroupModelType.Advanced, true);
        }

        public void AddGlobalBasicGroup()
        {
            var offlineObjectFinder = IoC.Get<IOfflineObjectFinder>();
            offlineObjectFinder.AddGroup(GroupModelType.Basic, true);
        }

        public void AddGlobalZone()
        {
            var offlineObjectFinder = IoC.Get<IOfflineObjectFinder>();
            offlineObjectFinder.AddZone(true);
        }

        /// <summary>
        /// Returns null, without logging, when ten scenes already exist. With a deployed server, it
        /// saves the current scene on the server and, unless scenes are blocked, makes that scene
        /// active. Without one, it adds the scene locally.
        /// </summary>
        public async Task<Scene> AddScene()
        {
            if (Scenes.Count == 10)
            {
                return null;
            }

            LogManager.WriteTrace("WsGlobalBar: Start add scene");

            var iSysManager = InstallationSystemManager.Instance;
            // Both conditions are required; a deployed system with no server falls through to the
            // local add.
            if (iSysManager.IsDeployed && iSysManager.DeployedServer != null)
            {
                LogManager.WriteTrace("WsGlobalBar: system is deployed add from server");
                var status = await InstallationSystemCommandsHelper
                    .SaveServerCurrentScene(0u);

                if (status != null)
                {
                    // When scenes are blocked, the new scene is returned without being activated.
                    if (iSysManager.AreScenesBlocked)
                    {
                        LogManager.WriteTrace($"WsGlobalBar: server scene ({status.Id}) added");
                        // The result is looked up in the local scene list by the server-assigned
                        // id; FirstOrDefault yields null if no scene has that id yet.
                        return InstallationSystemManager.Instance.Scenes.FirstOrDefault(x => x.SceneId == status.Id);
                    }
                    else
                    {
                        LogManager.WriteTrace($"WsGlobalBar: server scene ({status.Id}) added, setting as active");
                        var setSceneResult = await InstallationSystemCommandsHelper.SetActiveScene(status.Id);
                        if (setSceneResult)
                        {
                            LogManager.WriteTrace($"WsGlobalBar: active scene ({status.Id}) set done");
                            return InstallationSystemManager.Instance.Scenes.FirstOrDefault(x => x.SceneId == status.Id);
                        }
                        else
                        {
                            LogManager.WriteWarning($"WsGlobalBar: active scene ({status.Id}) set failed");
                            return null;
                        }
                    }
                }
                else
                {
                    LogManager.WriteWarning("WsGlobalBar: server scene save failed");
                    return null;
                }
            }
            else
            {
                LogManager.WriteTrace("WsGlobalBar: System is not deployed, use local add");
                return InstallationSystemManager.Instance.AddScene(true);
            }
        }

        public void FixScenes()
        {
            InstallationSystemManager.Instance.EnsureScenesCoherence();
        }

        /// <summary>
        /// A double click made while the right button is held is marked handled and never reaches
        /// the parent workspace.
        /// </summary>
        public void OnGlobalEntityMouseDoubleClick(ContentControl contentControl, MouseButtonEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Pressed)
            {
                e.Handled = true;
                return;
            }

            Parent.OnEntityMouseDoubleClick(contentControl, e);
        }

        public void OnGlobalEntityPreviewMouseLeftButtonDown(ContentControl contentControl, MouseButtonEventArgs e)
        {
            Parent.OnEntityPreviewMouseLeftButtonDown(contentControl, e);
        }

        public void OnGlobalEntityPreviewMouseWheel(ContentControl contentControl, MouseWheelEventArgs e)
        {
            Parent.OnEntityPreviewMouseWheel(contentControl, e);
        }

        /// <summary>
        /// On a deployed server, it does nothing while scenes are blocked. Otherwise a background
        /// task blocks on the server delete, with IsActivating set to true during the call, and
        /// removes the scene locally only if the delete succeeds. The method returns before the
        /// deletion finishes. Without a server, the scene is removed locally at once.
        /// </summary>
        public void RemoveScene(Scene scene)
        {
            var instance = InstallationSystemManager.Instance;
            if (instance.IsDeployed && (instance.DeployedServer != null))
            {
                if (instance.AreScenesBlocked) return;
                Task.Factory.StartNew(() =>
                {
                    scene.IsActivating = true;
                    bool result = InstallationSystemCommandsHelper.DeleteScene(scene.SceneId)
                        .GetAwaiter()
                        .GetResult();
                    if (result)
                    {
                        scene.IsActivating = false;
                        InstallationSystemManager.Instance.RemoveScene(scene);
                    }
                    scene.IsActivating = false;
                });
            }
            else
            {
                InstallationSystemManager.Instance.RemoveScene(scene);
            }
        }

        /// <summary>
        /// Moves the dragged group into the target's slot and renumbers all groups from 1. With A1
        /// B2 C3 D4, dropping D on B gives A1 D2 B3 C4. Dropping A on C gives B1 C2 A3 D4, because
        /// the target position is taken before the source is removed.
        /// </summary>
        public void SwitchGroups(EntityContext source, EntityContext target)
        {
            var sourceItem = source.AsIGroup;
            var targetItem = target.AsIGroup;

            // Returns before IsDragging is touched if either context is not a group.
            if (sourceItem == null || targetItem == null)
            {
                return;
            }

            IsDragging = true;
            try
            {
                // Equal indices mean no move is needed; the finally block still clears IsDragging.
                if (sourceItem.Index == targetItem.Index) return;
                var orderedList = m_globalGroups
                    .OfType<IGroup>()
                    .OrderBy(z => z.Index)
                    .ToList();
                var existingIndex = orderedList.IndexOf(targetItem);
                // A target that is not among the listed groups leaves all indices unchanged.
                if (existingIndex < 0) return;
                orderedList.Remove(sourceItem);
                orderedList.Insert(existingIndex, sourceItem);
                for (int i = 0; i < orderedList.Count; i++)
                {
                    orderedList[i].Index = (uint)(i + 1);
                }
                // Refreshes the wrapped collection once, after every Index has been rewritten,
                // rather than once per item.
                GlobalGroupsItems.Refresh();
            }
            finally
            {
                IsDragging = false;
            }
        }

        /// <summary>
        /// Zone counterpart of SwitchGroups, with the same ordering rules and 1-based renumbering.
        /// </summary>
        public void SwitchZones(EntityContext source, EntityContext target)
        {
            var sourceItem = source.AsIZone;
            var targetItem = target.AsIZone;

            if (sourceItem == null || targetItem == null)
            {
                return;
            }

            IsDragging = true;
            try
            {
                if (sourceItem.Index == targetItem.Index) return;
                var orderedList = m_globalZones
                    .OfType<IZone>()
                    .OrderBy(z => z.Index)
                    .ToList();
                var existingIndex = orderedList.IndexOf(targetItem);
                if (existingIndex < 0) return;
                orderedList.Remove(sourceItem);
                orderedList.Insert(existingIndex, sourceItem);
                for (int i = 0; i < orderedList.Count; i++)
                {
                    orderedList[i].Index = (uint)(i + 1);
                }
                GlobalZonesItems.Refresh();
            }
            finally
            {
                IsDragging = false;
            }
        }
    }
}
