/*
 * Models a hidden priority source that one general-purpose input (GPI) on another entity triggers,
 * and that controls the zones it is assigned to. The constructor picks an id above every existing
 * physical entity id. The id and the project id together form the event id shared by the handler,
 * trigger and knob statuses built for the install system. Saved status stores the GPI as
 * "entityGuid_globalIndex". On restore, if that entity is not loaded yet, the link is deferred
 * until EntityAdded reports it. Zone PropertyChanged subscriptions keep IsTriggered in step with
 * each zone's active source.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using Newtonsoft.Json;
using DalroVio.Audio;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.GPI;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Enums;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.Utilities;
using DalroVio.Versioning;

namespace DalroVio.Audio.Models.SourceEntity {
    public class PrioritySourceGpiEntity : SourceEntity, IPrioritySourceGpiEntity, IPhysicalEntity, DalroVio.Audio.Common.Windows.PhysicalEntities.ICanControlZones,
        IInstSysStatusAware<EventHandlerStatus>, IInstSysStatusAware<EventTriggerStatus>, IInstSysStatusAware<KnobStatus> {

        public IReadOnlyObservableList<IZone> ControlledZones { get; }

        IGpi m_assignedGpi;

        /// <summary>
        /// Only one source can hold a GPI. The setter first releases the old GPI, then claims the
        /// new one through TryAssign. If the claim is refused, the property ends up null, and the
        /// change is still announced.
        /// </summary>
        public IGpi AssignedGpi {
            get {
                return m_assignedGpi;
            }
            set {
                if(m_assignedGpi == value)
                    return;

                m_assignedGpi?.TryAssign(null);

                if(value != null && value.TryAssign(this)) {
                    m_assignedGpi = value;
                }
                else {
                    m_assignedGpi = null;
                }
                OnPropertyChanged(nameof(AssignedGpi));
            }
        }

        public uint PhysicalEntityId {
            get ;
            private set;
        }

        bool m_isTriggered;
        public bool IsTriggered {
            get {
                return m_isTriggered;
            }
            private set {
                if(m_isTriggered == value)
                    return;
                m_isTriggered = value;
                OnPropertyChanged(nameof(IsTriggered));
            }
        }

        /// <summary>
        /// Entity id and GPI global index of a link waiting for its entity to be added. While it is
        /// set, audio_EntityAdded is subscribed.
        /// </summary>
        private Tuple<Guid, int> m_waiting = null;

        public PrioritySourceGpiEntity(IEntityModel model, Guid? id) : base(model, id) {
            // The new id is one above the highest existing id, or 1 when there are none, and is
            // then passed through the uniqueness helper. For example, existing ids 3 and 7 give a
            // candidate of 8.
            var physicalEntityIds = Caliburn.Micro.IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<IProvidePhysicalEntityId>()
                                .Select(x => x.PhysicalEntityId);
            var globalControlIndex = physicalEntityIds.ToList();

            PhysicalEntityId = InstSysUniqueIdHelper.EnsureUniquePhysicalControlId(
                            (globalControlIndex.Count > 0 ? globalControlIndex.Max() + 1 : 1));

            // The same list as AssignedZones, so controlled zones and assigned zones are one set.
            ControlledZones = AssignedZones;

            PIoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved += audioSystemOnEntityRemoved;
        }

        void audio_EntityAdded(object sender, EntityAddedEventArgs e) {
            if(m_waiting == null)
                return;

            if(e.Entity.Id != m_waiting.Item1)
                return;

            // The handler unsubscribes itself only after the awaited entity appears. Any other
            // added entity is ignored.
            linkGpi(e.Entity, m_waiting.Item2);

            m_waiting = null;
            PIoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded -= audio_EntityAdded;
        }

        void audioSystemOnEntityRemoved(object sender, EntityRemovedEventArgs e) {
            // A GPI cannot outlive its root entity, so removing that entity drops the assignment.
            if(AssignedGpi != null && e.Entity == AssignedGpi.RootEntity) {
                OnAssignedGpiEntityRemoved();
            }
        }

        protected override void onChannelAssociatedAmplifiersIdOnCollectionChanged(
            object sender,
            NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs) {
            // Sharing is re-evaluated before the base class handles the amplifier change.
            EnsureProperShare();
            base.onChannelAssociatedAmplifiersIdOnCollectionChanged(sender, notifyCollectionChangedEventArgs);
        }

        void Zone_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if(e.PropertyName == nameof(IZone.ActiveSource))
                UpdateIsTriggered();
        }

        void linkGpi(IEntity entity, int gpiIndex) {
            var gpiWrapper = entity as IProvideGpiWrappers;
            if(gpiWrapper == null)
                return;

            // Only wrappers whose Gpi is an IGpi with a matching GlobalIndex count. If none
            // matches, the current assignment is left unchanged.
            var gpi = gpiWrapper.GpiWrappers.Select(x => x.Gpi).OfType<IGpi>().FirstOrDefault(x => x.GlobalIndex == gpiIndex);

            if(gpi != null) {
                AssignedGpi = gpi;
            }
        }

        void restoreAssignedGpi(BaseStatus status, Dictionary<string, string> newGuidsMap = null) {
            Guid gpiEntityId;

            // A missing or empty registry value means no GPI was saved, so nothing is restored.
            if(!status.Registry.TryGetValue("AssignedGpi", out string assignedValue) || string.IsNullOrEmpty(assignedValue))
                return;

            // GetStatus writes the Guid in its default hyphenated form, which has no underscores.
            // The first part is therefore the entity id and the last part the index, e.g. "…_3"
            // gives index 3.
            string[] parts = assignedValue.Split('_');

            string guidString = parts.First();

            // When ids were remapped, for example on import, the saved entity id is translated to
            // its new id before parsing.
            if(newGuidsMap != null)
                guidString = newGuidsMap[guidString];

            if(!Guid.TryParse(guidString, out gpiEntityId) || !int.TryParse(parts.Last(), out int gpiIndex))
                return;

            AudioSystem audioSystem = PIoC.Get<IAudioPluginHost>().AudioSystem;
            IEntity entity = audioSystem.Entities.FirstOrDefault(x => x.Id == gpiEntityId);

            if(entity == null) {
                m_waiting = new Tuple<Guid, int>(gpiEntityId, gpiIndex);
                audioSystem.EntityAdded += audio_EntityAdded;
            }
            else {
                linkGpi(entity, gpiIndex);
            }
        }

        protected override void DisposeReferences() {
            AssignedGpi = null;

            PIoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded -= audio_EntityAdded;
            PIoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved -= audioSystemOnEntityRemoved;
            base.DisposeReferences();
        }

        protected void EnsureProperShare() {
            // Mono and mic_net formats turn Sharing off. Every other format turns it on.
            Sharing = (SourceFormat.EditableState is DalroVio.Entities.Enums.SourceFormat.mono or DalroVio.Entities.Enums.SourceFormat.mic_net) == false;
        }

        protected string GetEventId() {
            // The first 7 characters of the project Guid in "N" format (no hyphens), then the
            // physical id in uppercase hex. For example, id 26 ends the event id in "1A".
            string projOdiPart = Caliburn.Micro.IoC.Get<IProvideProjectInfos>()
                                    .ProjectId.ToString("N").Substring(0, 7);
            return $"PR{projOdiPart}{PhysicalEntityId:X}";
        }

        protected virtual void OnAssignedGpiEntityRemoved() {
            AssignedGpi = null;
        }

        protected override void OnAssignedToZone(IZone zone) {
            // Each assigned zone is watched so that ActiveSource changes recompute IsTriggered.
            // OnUnassignedFromZone removes the subscription.
            zone.PropertyChanged += Zone_PropertyChanged;
            base.OnAssignedToZone(zone);
            UpdateIsTriggered();
        }

        protected override void OnUnassignedFromZone(IZone zone) {
            zone.PropertyChanged -= Zone_PropertyChanged;
            base.OnUnassignedFromZone(zone);
            UpdateIsTriggered();
        }

        protected void UpdateIsTriggered() {
            // True while this source is the active source of at least one controlled zone.
            IsTriggered = ControlledZones.Any(x => x.ActiveSource == this);
        }

        public bool AddControlledZone(IZone zone) {
            return zone.Zoned.TryAdd(this);
        }

        /// <summary>
        /// Tries every zone even after a failure. It returns false if any single add failed.
        /// </summary>
        public bool AddControlledZone(IEnumerable<IZone> zones) {
            var allOk = true;
            foreach(var zone in zones) {
                if(!AddControlledZone(zone)) {
                    allOk = false;
                }
            }

            return allOk;
        }

        public bool CanControlZone(IZone zone) {
            return zone.CanBeAssignedTo(this) && CanBeAssignedTo(zone);
        }

        public void ClearControlledZones() {
            // Iterates a snapshot, so that removing this source from a zone can change Zones
            // without disturbing the loop.
            foreach(var zone in Zones.ToList()) {
                zone.Zoned.Remove(this);
            }
        }

        public void RemoveControlledZone(IZone zone) {
            zone.Zoned.Remove(this);
        }

        EventHandlerStatus IInstSysStatusAware<EventHandlerStatus>.GetInstallSysStatus() {
            // With no controlled zones, no event handler is produced.
            if(ControlledZones.Count == 0)
                return null;

            var retVal = new EventHandlerStatus {
                EventId = GetEventId()
            };

            var action = new EventHandlerStatus.EventActionStatus {
                Type = EventHandlerStatus.EventActionStatus.ActionType.AMPLIFIER_ZONE_LED_STATUS
            };

            // Static params are the zone ids followed by "1". For example, zones 2 and 5 give "2",
            // "5", "1".
            foreach(var zone in ControlledZones) {
                action.StaticParams.Add(zone.ZoneId.ToString());
            }

            action.StaticParams.Add("1");
            action.EventParams.Add(new EventHandlerStatus.EventParamStatus {
                Param = 0
            });

            retVal.Actions.Add(action);

            return retVal;
        }

        bool IInstSysStatusAware<EventHandlerStatus>.SetInstallSysStatus(EventHandlerStatus status) {
            // These statuses are export-only. Setting them from the install system is rejected.
            throw new NotSupportedException();
        }

        EventTriggerStatus IInstSysStatusAware<EventTriggerStatus>.GetInstallSysStatus() {
            // Default timing values. If there is no GPI, or its root entity is not a deployable
            // device, the trigger is returned with these values and no Device or Params.
            var retVal = new EventTriggerStatus {
                EventId = GetEventId(),
                ResendTime = 5000,
                FilterTime = 250u,
                MinTime = 0
            };

            var gpi = AssignedGpi;
            if(gpi == null)
                return retVal;

            var deviceProvider = gpi.RootEntity as IInstSysDeployableDevice;
            if(deviceProvider == null)
                return retVal;

            retVal.Device = deviceProvider.DeviceId;
            float gain = 0.0f;
            float threshold = 0.4f;

            // In debug builds, a JSON file in the working directory may override the gain,
            // threshold and timing values. Each key that is absent keeps its default.
            if (VersionHandler.IsDebug)
            {
                if (File.Exists("4221Overrides.json"))
                {
                    dynamic overrides = JsonConvert.DeserializeObject(File.ReadAllText("4221Overrides.json"));

                    // The gain is read from the ResendThreshold key and the threshold from Param0.
                    gain = (float?)overrides.touint.ResendThreshold ?? gain;
                    threshold = (float?)overrides.touint.Param0 ?? threshold;
                    retVal.FilterTime = (uint?)overrides.touint.FilterTime ?? retVal.FilterTime;
                    retVal.ResendTime = (uint?)overrides.touint.ResendTime ?? retVal.ResendTime;
                    retVal.MinTime = (uint?)overrides.touint.MinTime ?? retVal.MinTime;
                }
            }

            // The trigger watches the GPI's global index with the GPIO formula. Its formula params
            // are, in order, the threshold, 0, and this source's SourceId.
            var param = new EventTriggerStatus.EventParamStatus {
                HwInputIds =
                {
                    (uint) gpi.GlobalIndex
                },
                Formula = EventTriggerStatus.EventParamStatus.FormulaType.GPIO,
                ResendThreshold = gain,
                FormulaParams =
                {
                    new EventFormulaParamStatus
                    {
                        Value = threshold
                    },
                    new EventFormulaParamStatus
                    {
                        Value = (uint) 0
                    },
                    new EventFormulaParamStatus
                    {
                        Value = SourceId
                    }
                }
            };

            retVal.Params.Add(param);

            return retVal;
        }

        bool IInstSysStatusAware<EventTriggerStatus>.SetInstallSysStatus(EventTriggerStatus status) {
            throw new NotSupportedException();
        }

        KnobStatus IInstSysStatusAware<KnobStatus>.GetInstallSysStatus() {
            return new KnobStatus {
                Id = PhysicalEntityId,
                EventId = GetEventId(),
                Name = Name
            };
        }

        bool IInstSysStatusAware<KnobStatus>.SetInstallSysStatus(KnobStatus status) {
            throw new NotSupportedException();
        }

        public override SourceStatus GetInstallSysStatus() {
            var retVal = base.GetInstallSysStatus();
            // The source itself is always exported hidden.
            retVal.IsHidden = true;
            return retVal;
        }

        public virtual void Reset() {
            AssignedGpi = null;
        }

        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.System) {
            var retVal = base.GetStatus(operation);

            // Stores "entityId_globalIndex" only when a GPI with a root entity is assigned,
            // otherwise null. restoreAssignedGpi parses this value.
            retVal.Registry["AssignedGpi"] = AssignedGpi is { RootEntity: { } entity }
                ? entity.Id + "_" + AssignedGpi.GlobalIndex
                : null;

            // The physical id is saved only for export and preset operations.
            if(operation is StatusOperation.PrivateExport or StatusOperation.PublicExport
                           or StatusOperation.Preset)
                retVal.Registry["PhysicalEntityId"] = PhysicalEntityId;

            return retVal;
        }

        protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.System) {
            // A PrivateExport restores the saved id as-is. A Preset passes it through the
            // uniqueness helper so it cannot collide with ids already in use. PublicExport ids are
            // written but never read back.
            if((operation == StatusOperation.PrivateExport || operation == StatusOperation.Preset)
                                                           && status.Registry.TryGetValue("PhysicalEntityId", out uint value)) {
                PhysicalEntityId = operation == StatusOperation.Preset
                    ? InstSysUniqueIdHelper.EnsureUniquePhysicalControlId(value)
                    : value;
            }

            base.InnerSetStatus(status, operation);
            // The GPI link is restored after the base status has been applied. If its entity is
            // not present yet, the link is deferred.
            restoreAssignedGpi(status);
        }
    }
}
