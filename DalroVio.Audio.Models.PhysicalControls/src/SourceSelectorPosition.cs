/*
 * Single selector position that links one source to a list of zones and exposes both through
 * change notifications and a read-only observable view. Adding a zone can mark it as blocking its
 * active source. Clearing or removing a zone recomputes that flag from the other positions of the
 * owning SourceSelectorEntity. When restored from status, source and zone IDs not yet in the audio
 * system are kept pending, and EntityAdded handlers attach each one as it appears, then
 * unsubscribe once nothing is pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Common.Windows.PhysicalEntities;
using DalroVio.Audio.Windows.PhysicalEntities;
using DalroVio.Audio.Common.Windows.SourceEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.Utilities;
using ISourceEntity = DalroVio.Audio.Entities.SourceEntities.ISourceEntity;

namespace DalroVio.Audio.Models.PhysicalControls {
    public class SourceSelectorPosition : BlockBase, ISourceSelectorPosition {
        private readonly ThreadSafeObservableCollection<IZone> m_associatedZones;
        private ISourceEntity? m_associatedSource;
        /// <summary>
        /// Source ID awaited by audioOnSourceAdded; set only when SetStatus cannot find that
        /// source.
        /// </summary>
        private System.Guid m_waitingSource;
        /// <summary>
        /// Zone IDs from a restored status that were not yet present in the audio system.
        /// </summary>
        private readonly IThreadSafeCollection<Guid> m_waitingZones;
        public bool IsPatched => AssociatedSource != null;
        public ISourceEntity? AssociatedSource {
            get => m_associatedSource;
            set {
                // Comparing references means a repeated assignment raises no change notifications.
                if (m_associatedSource == value) return;
                m_associatedSource = value;
                OnPropertyChanged(nameof(AssociatedSource));
                OnPropertyChanged(nameof(IsPatched));
            }
        }

        public IReadOnlyObservableList<IZone> AssociatedZones { get; }
        /// <summary>
        /// Whether associated zones get their active source blocked; subclasses may turn this off.
        /// </summary>
        protected virtual bool BlockZoneActiveSource => true;

        public SourceSelectorPosition(string blockId, IComponentContainer parent) : base(blockId, parent) {
            m_waitingZones = new ThreadSafeList<Guid>();
            m_associatedZones = new ThreadSafeObservableCollection<IZone>();
            AssociatedZones = m_associatedZones.AsReadOnlyObservable();
        }

        private void audioOnSourceAdded(object sender, EntityAddedEventArgs e) {
            // Any other entity is ignored, and the handler detaches itself after the first match.
            if (e.Entity.Id != m_waitingSource) return;
            AssociatedSource = e.Entity as ISourceEntity;
            PIoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded -= audioOnSourceAdded;
        }

        private void audioOnZoneAdded(object sender, EntityAddedEventArgs e) {
            // Remove returns false for IDs that are not pending, which also filters out unrelated
            // entities.
            if (!m_waitingZones.Remove(e.Entity.Id)) return;
            AddAssociatedZone(e.Entity as IZone);
            // Detaches once the last pending zone has arrived.
            if (m_waitingZones?.Count == 0) PIoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded -= audioOnZoneAdded;
        }

        protected override void DisposeReferences() {
            ClearAssociatedZones();
            AssociatedSource = null;

            AudioSystem audio = PIoC.Get<IAudioPluginHost>().AudioSystem;
            audio.EntityAdded -= audioOnSourceAdded;
            audio.EntityAdded -= audioOnZoneAdded;
            base.DisposeReferences();
        }
        public void AddAssociatedZone(IZone? zone) {
            if (zone == null) return;
            if (BlockZoneActiveSource)
                zone.IsActiveSourceBlocked = true;
            m_associatedZones.Add(zone);
        }
        public void AddAssociatedZones(IEnumerable<IZone> zones) {
            foreach (IZone zone in zones)
                AddAssociatedZone(zone);
        }
        public void ClearAssociatedZones() {
            if (BlockZoneActiveSource)
            {
                // Without a SourceSelectorEntity as root, the blocking flags are left untouched.
                if (RootEntity is SourceSelectorEntity parent)
                {
                    // A zone stays blocked only if another position of the same parent still lists
                    // it. ToList takes a snapshot before the collection is cleared. Example: a
                    // zone shared with another position stays blocked, while a zone held only here
                    // is unblocked.
                    foreach (IZone associatedZone in m_associatedZones.ToList().Where(x => x != null))
                    {
                        associatedZone.IsActiveSourceBlocked = parent.Positions.Any(
                            x => x != this
                                && x != null
                                && x.AssociatedZones.Contains(associatedZone));
                    }
                }
            }

            m_associatedZones.Clear();
        }
        public void RemoveAssociatedZone(IZone? zone) {
            if (zone == null) return;
            m_associatedZones.Remove(zone);

            if (BlockZoneActiveSource)
            {
                if (RootEntity is SourceSelectorEntity parent)
                {
                    zone.IsActiveSourceBlocked = parent.Positions.Any(x => x != this && x.AssociatedZones.Contains(zone));
                }
            }

            // Removing the last zone also unpatches the position. The field is set directly, so no
            // AssociatedSource or IsPatched notification is raised.
            if (m_associatedZones.Count == 0) m_associatedSource = null;
        }
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.FILE) {
            BaseStatus status = base.GetStatus(operation);
            // Only IDs are saved, so SetStatus must resolve them against the audio system's
            // entities.
            var sourceId = AssociatedSource?.Id;
            if (sourceId != null) 
                status.Registry[nameof(AssociatedSource)] = sourceId;
            if (m_associatedZones.Count > 0)
                status.Registry["AssociatedZone"] = m_associatedZones.Where(z => z != null).Select(z => z.Id).ToList();
            return status;
        }
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.FILE) {
            base.SetStatus(status, operation);
            AudioSystem audio = PIoC.Get<IAudioPluginHost>().AudioSystem;
            // A missing source is recorded and resolved later; removing the handler before adding
            // it keeps it from being attached twice.
            if (status.Registry.TryGetValue<string, object, Guid>(nameof(AssociatedSource), out var sourceId)) {
                IEntity? source = audio.Entities.FirstOrDefault(x => x.Id == sourceId);
                if (source != null) AssociatedSource = source as ISourceEntity;
                else {
                    m_waitingSource = sourceId;
                    audio.EntityAdded -= audioOnSourceAdded;
                    audio.EntityAdded += audioOnSourceAdded;
                }
            }
            if (status.Registry.TryGetValue<string, object, IList<Guid>>("AssociatedZone", out var zonesIds)) {
                // Existing zones are cleared first, so the saved list replaces them instead of
                // extending them.
                ClearAssociatedZones();
                List<IZone> zones = new List<IZone>();
                // Zones that are found are collected and attached only after the lock is released,
                // while missing IDs become pending.
                using (WriteLockToken token = m_waitingZones.Lock.CreateWriteToken()) {
                    token.Acquire();
                    audio.EntityAdded -= audioOnZoneAdded;
                    audio.EntityAdded += audioOnZoneAdded;
                    m_waitingZones.Clear();
                    foreach(var zoneId in zonesIds) {
                        var zone = audio.Entities.FirstOrDefault(x => x.Id == zoneId);
                        // An entity with the ID that is not a zone matches neither case and is
                        // dropped.
                        switch (zone) {
                            case IZone iZone:
                                zones.Add(iZone);
                                break;
                            case null:
                                m_waitingZones.Add(zoneId);
                                break;
                        }
                    }
                    // With no pending IDs there is nothing to wait for, so the handler is detached
                    // again.
                    if (m_waitingZones.Count == 0) audio.EntityAdded -= audioOnZoneAdded;
                }
                AddAssociatedZones(zones);
            }
        }
    }
}
