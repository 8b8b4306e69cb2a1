/*
 * Links a selector position block to one source, one scene and a set of zones, and marks each
 * linked zone's active source as blocked. GetStatus and SetStatus carry these links through the
 * status registry under the keys "AssociatedSource", "AssociatedScene" and "AssociatedZone". When
 * SetStatus names an entity that is not loaded yet, it stores the id in a waiting field and
 * subscribes a handler to EntityAdded or to the scenes' CollectionChanged. That handler links the
 * entity when it appears and then unsubscribes. A zone's blocked flag is shared with the other
 * positions of the root SelectorEntity, so removing a zone from one position leaves it blocked if
 * a sibling position still lists it.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.SourceEntities;
using DalroVio.Audio.Common.Zones;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Windows.PhysicalEntities;
using DalroVio.Audio.Windows.Scenes;
using DalroVio.Utilities;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.PhysicalControls
{
	public class SelectorPosition : BlockBase, ISelectorPosition
    {
        /// <summary>
        /// Backing list for AssociatedZones; outside code gets only the read-only view and changes
        /// it through the Add, Clear and Remove methods.
        /// </summary>
        private readonly SimpleObservableCollection<IZone> m_associatedZones;
        private Scene m_associatedScene;
        private ISourceEntity m_associatedSource;
        /// <summary>
        /// Pending ids from SetStatus; each is read by the matching handler while that handler is
        /// subscribed.
        /// </summary>
        private uint m_waitingScene;
        private Guid m_waitingSource;
        /// <summary>
        /// Starts as an empty list, becomes null once every pending zone has arrived, and is
        /// recreated on demand by SetStatus.
        /// </summary>
        private IThreadSafeCollection<Guid> m_waitingZones;

        public IReadOnlyObservableList<IZone> AssociatedZones { get; }

        public ISourceEntity AssociatedSource
        {
            get => m_associatedSource;
            set
            {
                // Equality guard so that PropertyChanged is raised only on a real change.
                if (m_associatedSource == value) return;
                m_associatedSource = value;
                OnPropertyChanged();
            }
        }

        public Scene AssociatedScene
        {
            get => m_associatedScene;
            set
            {
                if (m_associatedScene == value) return;
                m_associatedScene = value;
                OnPropertyChanged();
            }
        }

        public SelectorPosition(string blockId, IComponentContainer parent) : base(blockId, parent)
        {
            m_waitingZones = new ThreadSafeList<Guid>();
            m_associatedZones = new SimpleObservableCollection<IZone>();
            AssociatedZones = m_associatedZones.AsReadOnlyObservable();
        }

        private void audioOnZoneAdded(object sender, EntityAddedEventArgs e)
        {
            // The "!= true" test makes a null waiting list count as no match.
            if (m_waitingZones?.Contains(e.Entity.Id) != true) return;
            AddAssociatedZone(e.Entity as IZone);
            m_waitingZones?.Remove(e.Entity.Id);
            // After the last pending zone arrives, the handler unsubscribes and drops the list, so
            // later EntityAdded events cost nothing.
            if (m_waitingZones?.Count == 0)
            {
                PIoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded -= audioOnZoneAdded;
                m_waitingZones = null;
            }
        }

        private void scenesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null) return;
            // Only added items are checked; if several added scenes match the id, the last one
            // stays associated.
            foreach (Scene scene in e.NewItems.OfType<Scene>().Where(scene => scene.SceneId == m_waitingScene))
            {
                AssociatedScene = scene;
                InstallationSystemManager.Instance.Scenes.CollectionChanged -= scenesOnCollectionChanged;
            }
        }

        private void audioOnSourceAdded(object sender, EntityAddedEventArgs e)
        {
            // Any other added entity is ignored, and the handler stays subscribed until the
            // awaited source appears.
            if (e.Entity.Id != m_waitingSource) return;
            AssociatedSource = e.Entity as ISourceEntity;

            PIoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded -= audioOnSourceAdded;
        }

        protected override void DisposeReferences()
        {
            AssociatedScene = null;
            ClearAssociatedZones();
            AssociatedSource = null;

            base.DisposeReferences();
        }

        public void ClearAssociatedZones()
        {
            // Iterates over a snapshot; for each zone the flag stays true only if another position
            // of the same selector still lists the zone. The hard cast requires RootEntity to be a
            // SelectorEntity.
            foreach (IZone associatedZone in m_associatedZones.ToList())
            {
                associatedZone.IsActiveSourceBlocked = ((SelectorEntity) RootEntity).Positions.Any(x => x != this && x.AssociatedZones.Contains(associatedZone));
            }
				
            m_associatedZones.Clear();
        }

        public void AddAssociatedZones(IEnumerable<IZone> zones)
        {
            foreach (IZone zone in zones)
            {
                AddAssociatedZone(zone);
            }
        }

        public void AddAssociatedZone(IZone zone)
        {
            // Blocks the zone unconditionally; unblocking is left to ClearAssociatedZones and
            // RemoveAssociatedZone, which check sibling positions.
            zone.IsActiveSourceBlocked = true;
            m_associatedZones.Add(zone);
        }

        /// <summary>
        /// Writes each key only when there is something to store, so a position with no links adds
        /// nothing beyond the base status.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.Both)
        {
            BaseStatus status = base.GetStatus(operation);
            if (AssociatedSource != null)
            {
                status.Registry["AssociatedSource"] = AssociatedSource.Id;
            }
            if (AssociatedScene != null)
            {
                status.Registry["AssociatedScene"] = AssociatedScene.SceneId;
            }
            if (AssociatedZones.Count > 0)
            {
                status.Registry["AssociatedZone"] = AssociatedZones.Select(z => z.Id).ToList();
            }
            return status;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Both)
        {
            // Base state is restored first; the casts below expect a Guid, a uint and an
            // IList<Guid>, which is what GetStatus writes.
            base.SetStatus(status, operation);

            if (status.Registry.ContainsKey("AssociatedSource"))
            {
                var sourceId = (Guid) status.Registry["AssociatedSource"];
                AudioSystem system = PIoC.Get<IAudioPluginHost>().AudioSystem;
                var source = system.Entities.FirstOrDefault(x => x.Id == sourceId);
                if (source != null)
                {
                    AssociatedSource = source as ISourceEntity;
                }
                else
                {
                    m_waitingSource = sourceId;
                    system.EntityAdded += audioOnSourceAdded;
                }
            }

            if (status.Registry.ContainsKey("AssociatedScene"))
            {
                var sceneId = (uint) status.Registry["AssociatedScene"];
                var scenes = InstallationSystemManager.Instance.Scenes;
                Scene scene = scenes.FirstOrDefault(s => s.SceneId == sceneId);
                if (scene != null)
                {
                    AssociatedScene = scene;
                }
                else
                {
                    m_waitingScene = sceneId;
                    scenes.CollectionChanged += scenesOnCollectionChanged;
                }
            }

            if (status.Registry.ContainsKey("AssociatedZone"))
            {
                // Existing zones are released first, so the stored list replaces the current
                // associations instead of being merged with them.
                ClearAssociatedZones();
                AudioSystem system = PIoC.Get<IAudioPluginHost>().AudioSystem;
                foreach (var zoneId in (IList<Guid>)status.Registry["AssociatedZone"])
                {
                    var zone = system.Entities.FirstOrDefault(x => x.Id == zoneId);
                    if (zone != null)
                    {
                        AddAssociatedZone(zone as IZone);
                    }
                    else
                    {
                        (m_waitingZones ??= new ThreadSafeList<Guid>()).Add(zoneId);
                    }
                }
                // Subscribes only when at least one zone id could not be resolved. For example,
                // with three ids of which one is missing, two zones are linked now and the third
                // when it is added.
                if (m_waitingZones?.Count > 0)
                {
                    system.EntityAdded += audioOnZoneAdded;
                }
            }
        }

        public void RemoveAssociatedZone(IZone zone)
        {
            m_associatedZones.Remove(zone);
            // Unlike ClearAssociatedZones, this uses a type test, so when the root is not a
            // SelectorEntity the zone's flag is left unchanged.
            if (RootEntity is SelectorEntity selector)
            {
                zone.IsActiveSourceBlocked = selector.Positions.Any(x => x != this && x.AssociatedZones.Contains(zone));
            }
            if (m_associatedZones.Count == 0)
            {
                // Writes the field directly, so removing the last zone clears the source without
                // raising PropertyChanged.
                m_associatedSource = null;
            }
        }
    }
}
