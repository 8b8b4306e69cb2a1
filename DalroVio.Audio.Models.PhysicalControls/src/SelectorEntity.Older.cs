/*
 * Models a physical selector control with four positions, each of which can be tied to a scene or
 * to a source with its zones. The entity turns these assignments into three install-system records
 * (event trigger, event handler and knob) that all carry the id from GetEventId, and into a saved
 * status that can be read back. IsPatched is true when any position has a scene or source. It is
 * recomputed when a position's AssociatedSource or AssociatedScene changes, after SetStatus, and
 * after an entity is removed. A subscription to the audio system's EntityRemoved event clears
 * references to deleted zones and sources, and DisposeComponents releases it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using Newtonsoft.Json;
using DalroVio.Audio.Common.GPI;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.PhysicalEntities;
using DalroVio.Audio.Common.SourceEntities;
using DalroVio.Audio.Common.Zones;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Windows.PhysicalEntities;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.Utilities;
using DalroVio.Versioning;

namespace DalroVio.Audio.Models.PhysicalControls
{
    public class SelectorEntity : BasePhysicalControlEntity, ISelectorEntity
    {
        /// <summary>
        /// Fixed count used by the constructor, so Positions always holds exactly four entries,
        /// indexed 0 to 3.
        /// </summary>
        private const uint NUMBER_OF_POSITIONS = 4;

        private bool m_isPatched;

        public IReadOnlyList<ISelectorPosition> Positions { get; }

        public bool IsPatched
        {
            get
            {
                return m_isPatched;
            }
            set
            {
                // Returning early on an unchanged value means PropertyChanged is raised only on a
                // real transition.
                if (m_isPatched == value)
                    return;

                m_isPatched = value;
                OnPropertyChanged();
            }
        }

        public SelectorEntity(IEntityModel model, Guid? id)
            : base(model, id)
        {
            var temp = new List<ISelectorPosition>();

            // Each position gets the key "position.0" to "position.3" and a GlobalIndex equal to
            // its slot.
            for (var i = 0; i < NUMBER_OF_POSITIONS; i++)
            {
                var newPosition = new SelectorPosition("position." + i, this) {GlobalIndex = i};

                // Detaching before attaching keeps the handler from being registered twice on the
                // same position.
                newPosition.PropertyChanged -= positionOnPropertyChanged;
                newPosition.PropertyChanged += positionOnPropertyChanged;

                temp.Add(newPosition);
            }

            Positions = temp.AsReadOnly();

            // This subscription outlives the positions' handlers and is released only in
            // DisposeComponents.
            PIoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved += SelectorEntity_EntityRemoved;
        }

        private void positionOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Changes to other position properties, including its zones, do not affect IsPatched.
            if (args.PropertyName.Equals("AssociatedSource") || args.PropertyName.Equals("AssociatedScene"))
                updateIsPatchedStatus();
        }

        protected override void DisposeReferences()
        {
            foreach (ISelectorPosition position in Positions)
            {
                position.PropertyChanged -= positionOnPropertyChanged;
            }

            base.DisposeReferences();
        }

        /// <summary>
        /// Yields the base children first and then the four positions in index order.
        /// </summary>
        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            foreach (IComponentContainer container in base.GetChildren())
            {
                yield return container;
            }

            foreach (ISelectorPosition position in Positions)
            {
                yield return position;
            }
        }

        /// <summary>
        /// Only position 0 chooses the action type. A scene there makes the whole selector a scene
        /// runner, whatever the other positions hold.
        /// </summary>
        protected virtual EventHandlerStatus GetEventHandlerStatus()
        {
            var eventHandler = new EventHandlerStatus
            {
                EventId = GetEventId()
            };

            var eventAction = new EventHandlerStatus.EventActionStatus();

            if (Positions[0].AssociatedScene != null)
            {
                eventAction.Type = EventHandlerStatus.EventActionStatus.ActionType.RunScene;
            }
            else
            {
                eventAction.Type = EventHandlerStatus.EventActionStatus.ActionType.SetVolume;

                foreach (IZone controlledZone in ControlledZones)
                {
                    eventAction.StaticParams.Add(controlledZone.ZoneId.ToString());
                }

                //Case where there are no associated zones, prevent the handler from getting sent
                if (eventAction.StaticParams.Count == 0)
                    return null;
            }

            // Each action carries one event parameter with Param 0.
            eventAction.EventParams.Add(new EventHandlerStatus.EventParamStatus()
            {
                Param = 0
            });

            eventHandler.Actions.Add(eventAction);

            return eventHandler;
        }

        /// <summary>
        /// Builds the id from a two-letter prefix, the first 7 hex digits of the project GUID ("N"
        /// format has no hyphens) and the PhysicalEntityId in uppercase hex. For example, with no
        /// scene on position 0, one controlled zone and PhysicalEntityId 255, the id is "SR" + 7
        /// digits + "FF".
        /// </summary>
        protected string GetEventId()
        {
            string prefix;

            if (Positions[0].AssociatedScene != null)
            {
                prefix = "SC";
            }
            else
            {
                // "ND" is used when there is neither a scene on position 0 nor any controlled
                // zone, which is also when GetEventHandlerStatus returns null.
                prefix = ControlledZones.Count > 0 ? "SR" : "ND";
            }

            string projectCode = IoC.Get<IProvideProjectInfos>().ProjectId.ToString("N").Substring(0, 7);

            return prefix + projectCode + this.PhysicalEntityId.ToString("X");
        }

        protected virtual EventTriggerStatus GetTriggerStatus()
        {
            var eventTrigger = new EventTriggerStatus()
            {
                EventId = GetEventId(),
                ResendTime = 5000,
                FilterTime = 250,
                MinTime = 0
            };

            // Without an assigned GPI, or when its root is not a deployable device, the trigger is
            // returned with timing values only: no Device and no Params.
            IGpi assignedGpi = AssignedGpi;
            if (assignedGpi == null)
                return eventTrigger;

            var device = assignedGpi.RootEntity as IInstSysDeployableDevice;
            if (device == null)
                return eventTrigger;

            eventTrigger.Device = device.DeviceId;

            float desktopResendThreshold = 0.0f;
            float desktopFromInput = 0.125f; // 12.5% 1/8
            float desktopToResendThreshold = 0.42f; // 42%
            float desktopToInput = 0.81f; // 81%
            // In debug builds, a JSON file in the working directory can override any of the three
            // range values, the resend threshold and the three timing fields. Each missing key
            // keeps the default through the null-coalescing fallback.
            if (VersionHandler.IsDebug && File.Exists("4221Overrides.json"))
            {
                dynamic parsed = JsonConvert.DeserializeObject(File.ReadAllText("4221Overrides.json"));
                desktopResendThreshold = (float?)parsed.touint.ResendThreshold ?? desktopResendThreshold;

                desktopFromInput = (float?)parsed.touint.Param0 ?? desktopFromInput;
                desktopToResendThreshold = (float?)parsed.touint.Param1 ?? desktopToResendThreshold;

                desktopToInput = (float?)parsed.touint.Param2 ?? desktopToInput;

                eventTrigger.FilterTime = (uint?)parsed.touint.FilterTime ?? eventTrigger.FilterTime;
                eventTrigger.ResendTime = (uint?)parsed.touint.ResendTime ?? eventTrigger.ResendTime;
                eventTrigger.MinTime = (uint?)parsed.touint.MinTime ?? eventTrigger.MinTime;
            }

            // FormulaParams starts with the three range values in this order. The loop below then
            // appends one value per position, giving seven parameters in total.
            var desktopParams = new EventTriggerStatus.EventParamStatus()
            {
                HwInputIds = {(uint) assignedGpi.GlobalIndex},
                Formula = EventTriggerStatus.EventParamStatus.FormulaType.Linear4221,
                ResendThreshold = desktopResendThreshold,
                FormulaParams =
                {
                    new EventTriggerStatus.EventForumlaParamStatus()
                    {
                        Value = desktopFromInput
                    },
                    new EventTriggerStatus.EventForumlaParamStatus()
                    {
                        Value = desktopToResendThreshold
                    },
                    new EventTriggerStatus.EventForumlaParamStatus()
                    {
                        Value = desktopToInput
                    }
                }
            };

            // A scene id takes precedence over a source id. A position with neither contributes 0,
            // so each position keeps its slot in the parameter list.
            foreach (ISelectorPosition position in Positions)
            {
                uint scOrSrcId;
                if (position.AssociatedScene != null)
                {
                    scOrSrcId = position.AssociatedScene.SceneId;
                }
                else if (position.AssociatedSource != null)
                {
                    scOrSrcId = position.AssociatedSource.SourceId;
                }
                else
                {
                    scOrSrcId = 0;
                }

                desktopParams.FormulaParams.Add(new EventTriggerStatus.EventForumlaParamStatus
                {
                    Value = scOrSrcId
                });
            }

            eventTrigger.Params.Add(desktopParams);

            return eventTrigger;
        }

        /// <summary>
        /// When the assigned GPI entity goes away, every position loses its scene, source and
        /// zones.
        /// </summary>
        protected override void OnAssignedGpiEntityRemoved()
        {
            base.OnAssignedGpiEntityRemoved();

            foreach (ISelectorPosition position in Positions)
            {
                position.AssociatedScene = null;
                position.ClearAssociatedZones();
                position.AssociatedSource = null;
            }
        }

        /// <summary>
        /// Same clearing as above, after the base reset. Each property change raises the position
        /// handler, which recomputes IsPatched.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            foreach (ISelectorPosition position in Positions)
            {
                position.AssociatedSource = null;
                position.ClearAssociatedZones();
                position.AssociatedScene = null;
            }
        }

        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
        {
            BaseStatus status = base.GetStatus(operation);

            // Only positions that have a scene or source are saved. If none do, no "Positions" key
            // is written at all.
            var temp = Positions.Where(p => p.AssociatedScene != null || p.AssociatedSource != null).ToList();
            if (temp.Count > 0)
            {
                var positionsStatus = new BaseStatus[temp.Count];
                for (var i = 0; i < temp.Count; i++)
                {
                    positionsStatus[i] = temp[i].GetStatus(operation);
                }

                status.Registry.Add("Positions", positionsStatus);
            }

            return status;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            base.SetStatus(status, operation);

            // Saved position statuses are matched to live positions by Id. A position with no
            // matching entry keeps its current state rather than being cleared.
            if (status.Registry.TryGetValue("Positions", out IList<BaseStatus> positionsStatus))
            {
                foreach (ISelectorPosition selectorPosition in Positions)
                {
                    BaseStatus selectorPositionStatus =
                        positionsStatus.FirstOrDefault(p => p.Id.Equals(selectorPosition.Id));

                    if (selectorPositionStatus != null)
                        selectorPosition.SetStatus(selectorPositionStatus);
                }
            }

            // Recomputed directly here, since restoring a position may not raise the change
            // notifications that normally update IsPatched.
            IsPatched = Positions.Any(p => p.AssociatedSource != null || p.AssociatedScene != null);
        }

        EventTriggerStatus IInstSysStatusAware<EventTriggerStatus>.GetInstallSysStatus()
        {
            return GetTriggerStatus();
        }

        EventHandlerStatus IInstSysStatusAware<EventHandlerStatus>.GetInstallSysStatus()
        {
            return GetEventHandlerStatus();
        }

        /// <summary>
        /// The knob record shares the event id with the trigger and handler records, which links
        /// them.
        /// </summary>
        KnobStatus IInstSysStatusAware<KnobStatus>.GetInstallSysStatus()
        {
            var status = new KnobStatus()
            {
                Id = this.PhysicalEntityId,
                EventId = GetEventId(),
                Name = Name
            };

            return status;
        }

        private void SelectorEntity_EntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            var removed = e.Entity as IZone;
            var sourceEntity = e.Entity as ISourceEntity;

            // Events for entities that are neither zones nor sources are ignored.
            if (removed == null && sourceEntity == null)
                return;

            if (removed != null)
            {
                RemoveControlledZone(removed);
            }

            // Collects the zones still in use. Only positions that keep a source contribute zones,
            // so zones on scene-only or empty positions are not kept.
            var temp = new HashSet<IZone>();
            foreach (var position in Positions)
            {
                //Remove assigned source if removed
                if (position.AssociatedSource == e.Entity)
                    position.AssociatedSource = null;

                //remove element from the positions list if it was assigned
                if (removed != null)
                    position.RemoveAssociatedZone(removed);

                //check if any zone is left on the position, add to list for the selector entity
                if (position.AssociatedSource != null)
                {
                    foreach (IZone assocZone in position.AssociatedZones)
                    {
                        temp.Add(assocZone);
                    }
                }
            }

            //remove zones that are no longer associated with any selector position
            foreach (IZone removedZone in ControlledZones.ToList().Except(temp).ToList()) // easier to create another list than to manipulate this one
            {
                RemoveControlledZone(removedZone); // from selector entity
                foreach (var position in Positions)
                {
                    position.RemoveAssociatedZone(removedZone); // from position
                }
            }

            updateIsPatchedStatus();
        }

        private void updateIsPatchedStatus()
        {
            IsPatched = Positions.Any(p => p.AssociatedSource != null || p.AssociatedScene != null);
        }

        protected override void DisposeComponents()
        {
            base.DisposeComponents();

            // Detaches the handler added in the constructor so the audio system no longer calls
            // into a disposed entity.
            PIoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved -= SelectorEntity_EntityRemoved;
        }
    }
}
