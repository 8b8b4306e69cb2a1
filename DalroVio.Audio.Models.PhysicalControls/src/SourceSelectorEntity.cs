/*
 * Selector entity whose positions each pair a source with a set of zones, while the entity itself
 * keeps the zones it controls through a helper that also takes part in status save, load and
 * template remapping. From construction until DisposeComponents it listens for entities removed
 * from the audio system, drops references to deleted sources and zones, and releases controlled
 * zones that no patched position still uses. When the event action is built, the controlled zones'
 * IDs become static parameters, and each position's formula parameter is its source's ID, or 0
 * when unpatched. Reset and loss of the GPI both clear every zone and source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Common.Windows.PhysicalEntities;
using DalroVio.Audio.Windows.PhysicalEntities;
using DalroVio.Audio.Common.Windows.SourceEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Utilities;

namespace DalroVio.Audio.Models.PhysicalControls {
    public class SourceSelectorEntity : SelectorEntity<ISourceSelectorPosition>, DalroVio.Audio.Entities.PhysicalEntities.ISourceSelectorEntity, ICanControlZones {
        private readonly CanControlZonesEntityHelper m_controlZonesHelper;
        public IReadOnlyObservableList<IZone> ControlledZones => m_controlZonesHelper.ControlledZones;

        public SourceSelectorEntity(IEntityModel model, Guid? id) : base(model, id) { 
            m_controlZonesHelper = new CanControlZonesEntityHelper(null);

            // The handler stays attached to the audio system until DisposeComponents detaches it,
            // so the audio system keeps this entity reachable until then.
            PIoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved += SelectorEntity_EntityRemoved;
        }

        private void SelectorEntity_EntityRemoved(object sender, EntityRemovedEventArgs e) {
            IZone? zone = e.Entity as IZone;
            ISourceEntity? source = e.Entity as ISourceEntity;
            // Entities that are neither a zone nor a source cannot affect any position, so they
            // are ignored.
            if (zone == null && source == null) return;
            // Collects the zones still used by positions that keep a source; controlled zones
            // outside this set are released below.
            HashSet<IZone> otherZones = new HashSet<IZone>();
            foreach (ISourceSelectorPosition position in Positions) {
                if (position.AssociatedSource == source) position.AssociatedSource = null;
                if (zone != null) position.RemoveAssociatedZone(zone);
                if (position.AssociatedSource != null)
                    foreach (IZone assocZone in position.AssociatedZones)
                        otherZones.Add(assocZone);
            }
            
            // ToList takes a snapshot because RemoveControlledZone changes the list during the
            // loop. Example: position A has source S with zones Z1 and Z2, and position B has no
            // source and zone Z3. With Z1 to Z3 controlled, only Z3 is released and removed from
            // B.
            foreach (IZone zoneToRemove in ControlledZones.ToList().Except(otherZones)) {
                RemoveControlledZone(zoneToRemove);
                foreach (ISourceSelectorPosition position in Positions) {
                    position.RemoveAssociatedZone(zoneToRemove);
                }
            }
            
            UpdateIsPatchedStatus();
        }

        protected override void DisposeComponents() {
            PIoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved -= SelectorEntity_EntityRemoved;
            // Controlled zones are cleared while the helper is still usable, before it is
            // disposed.
            ClearControlledZones();
            m_controlZonesHelper.Dispose();
            
            base.DisposeComponents();
        }

        protected override EventHandlerStatus.EventActionStatus.ActionType GetEventHandlerActionType() {
            return EventHandlerStatus.EventActionStatus.ActionType.EAT_7; //    Sound Routing Priority Action
        }

        protected override string GetEventType() => "SR";
        /// <summary>
        /// An unpatched position maps to parameter ID 0.
        /// </summary>
        protected override uint GetFormulaParamIdFromPosition(ISourceSelectorPosition position) => position.AssociatedSource?.SourceId ?? 0;

        protected override ISourceSelectorPosition InitPosition(int index) {
            return new SourceSelectorPosition("position." + index, this) { GlobalIndex = index };
        }

        protected override void OnAssignedGpiEntityRemoved() {
            base.OnAssignedGpiEntityRemoved();
            // Losing the GPI drops all routing: the controlled zones, then each position's zones
            // and source.
            ClearControlledZones();
            foreach (ISourceSelectorPosition position in Positions) {
                position.ClearAssociatedZones();
                position.AssociatedSource = null;
            }
        }

        protected override bool TryFillEventHandlerStaticParams(EventHandlerStatus.EventActionStatus action) {
            foreach (IZone zone in ControlledZones) 
                action.StaticParams.Add(zone.ZoneId.ToString());
            // Fails when no zone IDs were added, for example when the entity controls no zones.
            return action.StaticParams.Count != 0;
        }

        public override void HandleTemplatePostOperation(BaseStatus status, IReadOnlyDictionary<string, string> newGuidsMap) {
            base.HandleTemplatePostOperation(status, newGuidsMap);
            m_controlZonesHelper.HandleTemplatePostOperation(status, newGuidsMap);
        }

        public bool AddControlledZone(IZone zone) {
            return m_controlZonesHelper.AddControlledZone(zone);
        }
        public bool AddControlledZone(IEnumerable<IZone> zones) {
            return m_controlZonesHelper.AddControlledZone(zones);
        }
        public bool CanControlZone(IZone zone) {
            return m_controlZonesHelper.CanControlZone(zone);
        }
        public void ClearControlledZones() {
            m_controlZonesHelper.ClearControlledZones();
        }

        public void RemoveControlledZone(IZone zone) {
            m_controlZonesHelper.RemoveControlledZone(zone);
        }
        
        public override void Reset() {
            base.Reset();
            ClearControlledZones();
            foreach (ISourceSelectorPosition position in Positions) {
                position.AssociatedSource = null;
                position.ClearAssociatedZones();
            }
        }

        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.FILE) {
            BaseStatus status = base.GetStatus(operation);
            // The helper writes its data into the same status after the base; InnerSetStatus
            // passes the status to the helper in the same order.
            m_controlZonesHelper.FillStatus(status);
            return status;
        }
        
        protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.FILE) {
            base.InnerSetStatus(status, operation);
            m_controlZonesHelper.SetStatus(status);
        }
    }
}
