/*
 * Models a physical level control that takes over zones or subzones and describes itself to the
 * install system as three records: a handler that sets gain on the controlled targets, a trigger
 * bound to the assigned GPI input, and a knob entry. All three carry the same event id from
 * GetEventId, which is what ties the trigger to the handler and the knob. While a zone or subzone
 * is attached, its IsGainBlocked flag is set. The InnerCanControl overrides use that flag to
 * refuse targets already blocked, unless this entity itself controls them. Status read back from
 * the install system is never applied.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Entities;
using DalroVio.Interfaces;
using DalroVio.Mathematics;
using DalroVio.Utilities;
using DalroVio.Versioning;
using IO = System.IO;

namespace DalroVio.Audio.Models.PhysicalControls
{
    public class LevelEntity : BasePhysicalControlEntity.CanControlZonesAndSubZones, ILevelEntity
    {
        public LevelEntity(IEntityModel model, Guid? id) : base(model, id) { }

        /// <summary>
        /// Builds the shared event id from a prefix chosen by what is controlled, the project id
        /// and this entity's id in hex.
        /// </summary>
        protected string GetEventId()
        {
            string eventIdBase;
            // Subzones win over zones. "ND" is used only when nothing at all is controlled.
            if (ControlledSubZones.Count > 0)
                eventIdBase = "UG";
            else
                eventIdBase = ControlledZones.Count > 0 ? "ZG" : "ND";
            // The Guid "N" format is 32 lowercase hex digits with no hyphens, and only the first 7
            // are kept.
            var projectEnd = PIoC.Get<IProvideProjectInfos>().ProjectId.ToString("N").Substring(0, 7);
            // For example, with subzones present, a project id starting "1a2b3c4d…" and
            // PhysicalEntityId 255, the result is "UG1a2b3c4FF".
            return $"{eventIdBase}{projectEnd}{PhysicalEntityId:X}";
        }

        /// <summary>
        /// A gain-blocked subzone is still accepted when this entity already holds it, so
        /// re-checking its own targets does not fail. Both this check and the base check must pass.
        /// </summary>
        protected override bool InnerCanControlSubZone(ISubZone subZone) =>
            (!subZone.IsGainBlocked || ControlledSubZones.Contains(subZone)) && base.InnerCanControlSubZone(subZone);

        protected override bool InnerCanControlZone(IZone zone) =>
            (!zone.IsGainBlocked || ControlledZones.Contains(zone)) && base.InnerCanControlZone(zone);

        protected override void OnSubZoneAdded(object sender, ISubZone subZone)
        {
            // The block is set before the base handler runs, so the subzone already reads as
            // blocked during the rest of the add.
            subZone.IsGainBlocked = true;
            base.OnSubZoneAdded(sender, subZone);
        }

        protected override void OnSubZoneRemoved(object sender, ISubZone subZone)
        {
            // The base removal finishes before the block is lifted. The flag is cleared even if
            // another holder had set it.
            base.OnSubZoneRemoved(sender, subZone);
            subZone.IsGainBlocked = false;
        }

        protected override void OnZoneAdded(object sender, IZone zone)
        {
            // Same ordering as for subzones: block first, then the base add.
            zone.IsGainBlocked = true;
            base.OnZoneAdded(sender, zone);
        }

        protected override void OnZoneRemoved(object sender, IZone zone)
        {
            base.OnZoneRemoved(sender, zone);
            zone.IsGainBlocked = false;
        }

        #region IInstSysStatusAware<EventHandlerStatus> Members

        EventHandlerStatus IInstSysStatusAware<EventHandlerStatus>.GetInstallSysStatus()
        {
            var result = new EventHandlerStatus
            {
                EventId = GetEventId()
            };
            // With no targets, the record holds only the event id and has no actions.
            if (ControlledZones.Count == 0 && ControlledSubZones.Count == 0)
                return result;

            // If both sets are non-empty, only the subzones go into the action. The zones are left
            // out.
            var action = new EventHandlerStatus.EventActionStatus
            {
                Type = ControlledSubZones.Count > 0
                    ? EventHandlerStatus.EventActionStatus.ActionType.SubZoneGainSetAbs
                    : EventHandlerStatus.EventActionStatus.ActionType.ZoneGainSetAbs
            };
            // The limit check looks at both sets, even though only one set is written out below.
            var hasGainLimits = ControlledZones.Any(x => x.GainLimitsEnable.EditableState) ||
                                ControlledSubZones.Any(x => x.GainLimitsEnable.EditableState);
            var param = new EventHandlerStatus.EventParamStatus
            {
                Param = 0,
                Formula = hasGainLimits
                    ? EventHandlerStatus.EventParamStatus.FormulaHandlerType.Limit
                    : EventHandlerStatus.EventParamStatus.FormulaHandlerType.None
            };
            // FormulaParams receives one min/max pair per target, in the same order as the ids in
            // StaticParams. Pair i therefore belongs to id i.
            if (ControlledSubZones.Count > 0)
            {
                foreach (var subZone in ControlledSubZones)
                {
                    if (hasGainLimits)
                    {
                        // Targets without their own limits still add a pair, 0 and 1 from
                        // CalcLimits. For example, two subzones where only the first has limits
                        // give four values, and the last two are 0 and 1.
                        CalcLimits(subZone, out var min, out var max);
                        param.FormulaParams.Add(new EventFormulaParamStatus { Value = min });
                        param.FormulaParams.Add(new EventFormulaParamStatus { Value = max });
                    }
                    action.StaticParams.Add(subZone.SubZoneId.ToString());
                }
            }
            else
            {
                foreach (var zone in ControlledZones)
                {
                    if (hasGainLimits)
                    {
                        CalcLimits(zone, out var min, out var max);
                        param.FormulaParams.Add(new EventFormulaParamStatus { Value = min });
                        param.FormulaParams.Add(new EventFormulaParamStatus { Value = max });
                    }
                    action.StaticParams.Add(zone.ZoneId.ToString());
                }
            }

            // The single parameter at index 0 feeds the value into the chosen formula.
            action.EventParams.Add(param);
            result.Actions.Add(action);
            return result;
        }

        #endregion

        #region IInstSysStatusAware<EventTriggerStatus> Members

        EventTriggerStatus IInstSysStatusAware<EventTriggerStatus>.GetInstallSysStatus()
        {
            // These timing values are kept even when the early returns below leave out the device
            // and the parameters.
            var result = new EventTriggerStatus
            {
                EventId = GetEventId(),
                ResendTime = 5000,
                FilterTime = 0,
                MinTime = 50
            };
            var gpi = AssignedGpi;
            if (gpi == null)
                return result;

            // The trigger is tied to the device at the GPI's root. Without a deployable root, no
            // input parameter is written.
            var deployableDevice = gpi.RootEntity as IInstSysDeployableDevice;
            if (deployableDevice == null)
                return result;

            result.Device = deployableDevice.DeviceId;

            // Defaults for the scaled-threshold formula. They can be replaced only in debug
            // builds.
            var resendThreshold = 0.001f;
            var min = -3f;
            var param1 = 0f;
            var max = 0.0011f;
            var param3 = 0f;
            var param4 = 1f;
            var param5 = 1f;
            // Each field missing from the JSON file yields null and keeps its default through the
            // ?? operator. A file that is not valid JSON will throw here.
            if (VersionHandler.IsDebug)
            {
                if (System.IO.File.Exists("4221Overrides.json"))
                {
                    dynamic theObj = JsonConvert.DeserializeObject(System.IO.File.ReadAllText("4221Overrides.json"));
                    resendThreshold = (float?)theObj.fromdb.ResendThreshold ?? resendThreshold;
                    min = (float?)theObj.fromdb.Param0 ?? min;
                    param1 = (float?)theObj.fromdb.Param1 ?? param1;
                    max = (float?)theObj.fromdb.Param2 ?? max;
                    param3 = (float?)theObj.fromdb.Param3 ?? param3;
                    param4 = (float?)theObj.fromdb.Param4 ?? param4;
                    param5 = (float?)theObj.fromdb.Param5 ?? param5;
                    result.FilterTime = (uint?)theObj.fromdb.FilterTime ?? result.FilterTime;
                    result.ResendTime = (uint?)theObj.fromdb.ResendTime ?? result.ResendTime;
                    result.MinTime = (uint?)theObj.fromdb.MinTime ?? result.MinTime;
                }
            }
            // The six formula values are passed by position, so their order must stay as listed.
            var param = new EventTriggerStatus.EventParamStatus
            {
                //this requires global index
                HwInputIds = { (uint)gpi.GlobalIndex },
                Formula = EventTriggerStatus.EventParamStatus.FormulaType.ScaledThreshold,
                ResendThreshold = resendThreshold,
                FormulaParams =
                {
                    new EventFormulaParamStatus {Value = min},
                    new EventFormulaParamStatus {Value = param1},
                    new EventFormulaParamStatus {Value = max},
                    new EventFormulaParamStatus {Value = param3},
                    new EventFormulaParamStatus {Value = param4},
                    new EventFormulaParamStatus {Value = param5}
                }
            };
            result.Params.Add(param);
            return result;
        }

        #endregion

        #region IInstSysStatusAware<KnobStatus> Members

        KnobStatus IInstSysStatusAware<KnobStatus>.GetInstallSysStatus()
        {
            // Only the id, the shared event id and the name are reported for the knob.
            return new KnobStatus()
            {
                Id = PhysicalEntityId,
                EventId = GetEventId(),
                Name = Name
            };
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Turns a target's dB limits into linear gains. Disabled limits give the full range, 0 to
        /// 1.
        /// </summary>
        internal static void CalcLimits(ISupportGainLimits limited, out double min, out double max)
        {
            if (limited.GainLimitsEnable.EditableState)
            {
                // Any minimum at or below -60 maps to exactly 0. For example, a -70 setting gives
                // min 0 rather than a converted value.
                if (limited.MinGainLimit.EditableState <= -60)
                    min = 0;
                else min = ConversionHelper.DbToLinear(limited.MinGainLimit.EditableState);
                max = ConversionHelper.DbToLinear(limited.MaxGainLimit.EditableState);
            }
            else
            {
                min = 0;
                max = 1;
            }
        }

        #endregion

        /// <summary>
        /// The knob only sends its records to the server; a status read back is never applied, so
        /// these setters report false.
        /// </summary>
        bool IInstSysStatusAware<EventHandlerStatus>.SetInstallSysStatus(EventHandlerStatus status) => false;

        bool IInstSysStatusAware<EventTriggerStatus>.SetInstallSysStatus(EventTriggerStatus status) => false;

        bool IInstSysStatusAware<KnobStatus>.SetInstallSysStatus(KnobStatus status) => false;
    }
}
