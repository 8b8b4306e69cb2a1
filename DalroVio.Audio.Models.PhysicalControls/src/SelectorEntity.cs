/*
 * Models a selector control with exactly four positions, each created by the subclass, and reports
 * it to the install system as three records that share one event id: an event trigger, an event
 * handler and a knob. The trigger is built from the assigned GPI and its root device. Its formula
 * parameters hold three fixed values followed by one id per position. Every position is subscribed
 * to at construction, so a change to any position's IsPatched recomputes the selector's own
 * IsPatched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Windows.GPI;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Common.Windows.PhysicalEntities;
using DalroVio.Audio.Windows.PhysicalEntities;
using DalroVio.Entities;
using DalroVio.Interfaces;
using DalroVio.Utilities;
using DalroVio.Versioning;
using System.ComponentModel;
using System.IO;

namespace DalroVio.Audio.Models.PhysicalControls
{
    public abstract partial class SelectorEntity<TPosition> : BasePhysicalControlEntity, ISelectorEntity<TPosition>,
        IInstSysStatusAware<EventTriggerStatus>, IInstSysStatusAware<EventHandlerStatus>, IInstSysStatusAware<KnobStatus>
        where TPosition : ISelectorPosition
    {
        /// <summary>
        /// The constructor creates exactly this many positions, so Positions always has four
        /// entries.
        /// </summary>
        private const uint NUMBER_OF_POSITIONS = 4;
        private bool m_isPatched;

        public bool IsPatched
        {
            get => m_isPatched;
            set
            {
                // Returning early on an equal value keeps PropertyChanged from firing when nothing
                // changed.
                if (m_isPatched == value)
                {
                    return;
                }

                m_isPatched = value;
                OnPropertyChanged(nameof(IsPatched));
            }
        }

        public IReadOnlyList<TPosition> Positions { get; }

        protected SelectorEntity(IEntityModel model, Guid? id)
            : base(model, id)
        {
            var temp = new List<TPosition>();

            for (var i = 0; i < NUMBER_OF_POSITIONS; i++)
            {
                // InitPosition runs from the base constructor, before any derived constructor
                // body, so it must not depend on state the subclass sets there. The cast on the
                // next line throws if the returned position does not implement
                // INotifyPropertyChanged.
                var newPosition = InitPosition(i);
                ((INotifyPropertyChanged)newPosition).PropertyChanged += positionOnPropertyChanged;
                temp.Add(newPosition);
            }

            Positions = temp.AsReadOnly();
        }

        protected virtual void positionOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only IsPatched changes on a position trigger a recompute; other position properties
            // are ignored here.
            if (e.PropertyName == nameof(ISelectorPosition.IsPatched))
            {
                UpdateIsPatchedStatus();
            }
        }

        protected override IEnumerable<IComponentContainer>? GetChildren()
        {
            // Base children are yielded first and then the positions in index order; a null from
            // the base is treated as no children.
            foreach (var comp in base.GetChildren() ?? Enumerable.Empty<IComponentContainer>())
                yield return comp;
            foreach (var pos in Positions)
                yield return pos;
        }

        protected abstract EventHandlerStatus.EventActionStatus.ActionType GetEventHandlerActionType();
        protected abstract string GetEventType();
        protected abstract uint GetFormulaParamIdFromPosition(TPosition position);
        protected abstract TPosition InitPosition(int index);
        protected abstract bool TryFillEventHandlerStaticParams(EventHandlerStatus.EventActionStatus action);

        protected virtual EventHandlerStatus? GetEventHandlerStatus()
        {
            var eventHandler = new EventHandlerStatus()
            {
                EventId = GetEventId(),
            };

            var action = new EventHandlerStatus.EventActionStatus()
            {
                Type = GetEventHandlerActionType(),
            };

            // If the subclass cannot supply its static parameters, no handler record is produced
            // at all.
            if (!TryFillEventHandlerStaticParams(action))
                return null;

            // A parameter with value 0 is appended after whatever TryFillEventHandlerStaticParams
            // added.
            action.EventParams.Add(new EventHandlerStatus.EventParamStatus 
                { Param = 0 }
            );


            eventHandler.Actions.Add(action);
            return eventHandler;
        }

        protected string GetEventId()
        {
            var eventType = GetEventType();
            // Format "N" gives the GUID as 32 hex digits without hyphens, and the first 7 are
            // kept. The id is the event type, then those 7 characters, then PhysicalEntityId in
            // uppercase hex, so an entity id of 26 ends in "1A".
            var projectIdString = PIoC.Get<IProvideProjectInfos>().ProjectId.ToString("N").Substring(0, 7);
            return eventType + projectIdString + PhysicalEntityId.ToString("X");
        }

        protected virtual EventTriggerStatus GetTriggerStatus()
        {
            var eventTrigger = new EventTriggerStatus
            {
                EventId = GetEventId(),
                ResendTime = 5000,
                FilterTime = 250,
                MinTime = 0,
            };

            IGpi gpi = AssignedGpi;
            // Without a GPI, or with a GPI whose root is not a deployable device, the trigger
            // carries only its id and timings, with no Device and no Params.
            if (gpi == null)
                return eventTrigger;

            if (gpi.RootEntity is not IInstSysDeployableDevice dev)
                return eventTrigger;

            eventTrigger.Device = dev.DeviceId;

            float resendThreshold = 0f;
            float param0 = 0.125f;
            float param1 = 0.42f;
            float param2 = 0.81f;

            // Only when VersionHandler.IsDebug is true and the file exists relative to the working
            // directory do values from it replace the default thresholds, formula values and
            // timings.
            if (VersionHandler.IsDebug && File.Exists("4221Overrides.json"))
            {
                dynamic? res = JsonConvert.DeserializeObject(
                    File.ReadAllText("4221Overrides.json")
                );
                resendThreshold = (float?)res.ResendThreshold.touint ?? resendThreshold;
                param0 = (float?)res.Param0.touint ?? param0;
                param1 = (float?)res.Param1.touint ?? param1;
                param2 = (float?)res.Param2.touint ?? param2;
                eventTrigger.FilterTime = (uint?)res.FilterTime.touint ?? eventTrigger.FilterTime;
                eventTrigger.ResendTime = (uint?)res.ResendTime.touint ?? eventTrigger.ResendTime;
                eventTrigger.MinTime = (uint?)res.MinTime.touint ?? eventTrigger.MinTime;
            }

            // The trigger reads a single hardware input, identified by the GPI's global index.
            var eventTriggerParam = new EventTriggerStatus.EventParamStatus
            {
                HwInputIds = { (uint)gpi.GlobalIndex },
                Formula = EventTriggerStatus.EventParamStatus.FormulaType.LeverLabel,
                ResendThreshold = resendThreshold,
                FormulaParams =
                {
                    new EventFormulaParamStatus() { Value = param0 },
                    new EventFormulaParamStatus() { Value = param1 },
                    new EventFormulaParamStatus() { Value = param2 },
                }
            };

            // Position ids are appended after the three fixed formula values, in Positions order,
            // so indices 3 to 6 correspond to positions 0 to 3, giving seven parameters in all.
            foreach (var position in Positions)
            {
                var paramId = GetFormulaParamIdFromPosition(position);
                eventTriggerParam.FormulaParams.Add(
                    new EventFormulaParamStatus { Value = paramId }
                );
            }
            eventTrigger.Params.Add(eventTriggerParam);

            return eventTrigger;
        }

        protected void UpdateIsPatchedStatus()
        {
            // The selector is patched when at least one position is patched; the setter suppresses
            // a notification when the result is unchanged.
            IsPatched = Positions.Any(p => p.IsPatched);
        }

        EventTriggerStatus? IInstSysStatusAware<EventTriggerStatus>.GetInstallSysStatus() => GetTriggerStatus();

        EventHandlerStatus? IInstSysStatusAware<EventHandlerStatus >.GetInstallSysStatus() => GetEventHandlerStatus();

        /// <summary>
        /// A fresh knob record is built on each call and reuses the same event id as the trigger
        /// and handler, which ties the three records together.
        /// </summary>
        KnobStatus? IInstSysStatusAware<KnobStatus>.GetInstallSysStatus() => new KnobStatus
        { 
            Id = PhysicalEntityId,
            EventId = GetEventId(),
            Name = Name,
        };

        /// <summary>
        /// The selector only sends its records to the server; a status read back is never applied,
        /// so these setters report false.
        /// </summary>
        bool IInstSysStatusAware<EventTriggerStatus>.SetInstallSysStatus(EventTriggerStatus status) => false;

        bool IInstSysStatusAware<EventHandlerStatus>.SetInstallSysStatus(EventHandlerStatus status) => false;

        bool IInstSysStatusAware<KnobStatus>.SetInstallSysStatus(KnobStatus status) => false;
    }
}
