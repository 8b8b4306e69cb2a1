/*
 * Describes a GPI-based control to the install system as three status records that share one event
 * id: a trigger that watches the assigned hardware input for changes, a handler with one
 * SetEcnManual action, and a knob record carrying the entity's id and name. The trigger, handler
 * and knob records are built on request through explicit implementations of IInstSysStatusAware
 * for each status type. They are created fresh on each call and keep no state between calls.
 */
using Newtonsoft.Json;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Windows.GPI;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Entities;
using DalroVio.Interfaces;
using DalroVio.Utilities;
using DalroVio.Versioning;
using System;
using System.IO;

namespace DalroVio.Audio.Models.PhysicalControls;

public class SysStandbyGpiEntity : BasePhysicalControlEntity, ISysStandbyGpiEntity
{
    public SysStandbyGpiEntity(IEntityModel model, Guid? id)
        : base(model, id) {

    }

    /// <summary>
    /// Joins "SB", the first 7 hex digits of the project GUID in N format (no hyphens) and the
    /// entity id in uppercase hex. For example, an entity id of 255 gives SB, seven digits, then
    /// FF. All three records use this id, which ties them together.
    /// </summary>
    protected string GetEventId() {
        var n = PIoC.Get<IProvideProjectInfos>().ProjectId.ToString("N").Substring(0, 7);
        return $"SB{n}{PhysicalEntityId.ToString("X")}";
    }

    EventTriggerStatus IInstSysStatusAware<EventTriggerStatus>.GetInstallSysStatus() {
        var status = new EventTriggerStatus() {
            EventId = GetEventId(),
            ResendTime = 5000,
            FilterTime = 250,
            MinTime = 0,
        };

        // With no assigned GPI, or a root entity that is not a deployable device, the trigger
        // returns only its id and default timings, with no Device and no params.
        var gpi = AssignedGpi;
        if (gpi == null) {
            return status;
        }

        var deviceEntity = gpi.RootEntity as IInstSysDeployableDevice;
        if (deviceEntity == null) {
            return status;
        }

        status.Device = deviceEntity.DeviceId;

        float resendThreshold = 0;
        float gpiThreshold = 0.4f;
        // Only in debug builds, an overrides JSON file in the working directory can replace the
        // thresholds and timings. Any value under touint that converts to null keeps its default.
        if (VersionHandler.IsDebug && File.Exists("4221Overrides.json")) {
            var fromFile = (dynamic)JsonConvert.DeserializeObject(File.ReadAllText("4221Overrides.json"));
            resendThreshold = (float?)fromFile.touint.ResendThreshold ?? resendThreshold;
            gpiThreshold = (float?)fromFile.touint.Param0 ?? gpiThreshold;
            status.FilterTime = (uint?)fromFile.touint.FilterTime ?? status.FilterTime;
            status.ResendTime = (uint?)fromFile.touint.ResendTime ?? status.ResendTime;
            status.MinTime = (uint?)fromFile.touint.MinTime ?? status.MinTime;
        }

        // The trigger watches the one hardware input with the HasChanged formula. Its formula
        // params are the threshold (0.4 by default), then the unsigned values 0 and 1.
        var param = new EventTriggerStatus.EventParamStatus() {
            HwInputIds = { (uint)gpi.GlobalIndex },
            Formula = EventTriggerStatus.EventParamStatus.FormulaType.HasChanged,
            ResendThreshold = resendThreshold,
            FormulaParams = { 
                new EventFormulaParamStatus {
                    Value = gpiThreshold,
                },
                new EventFormulaParamStatus {
                    Value = 0u,
                },
                new EventFormulaParamStatus {
                    Value = 1u,
                },
            }
        };

        status.Params.Add(param);

        return status;
    }

    public bool SetInstallSysStatus(KnobStatus status) {
        return false;
    }

    public bool SetInstallSysStatus(EventHandlerStatus status) {
        return false;
    }

    public bool SetInstallSysStatus(EventTriggerStatus status) {
        return false;
    }

    EventHandlerStatus IInstSysStatusAware<EventHandlerStatus>.GetInstallSysStatus() {

        // Uses the trigger's event id, and its single action is SetEcnManual with parameter 0.
        var status = new EventHandlerStatus() {
            EventId = this.GetEventId(),
        };

        var actionStatus = new EventHandlerStatus.EventActionStatus() {
            Type = EventHandlerStatus.EventActionStatus.ActionType.SetEcnManual,
        };

        actionStatus.EventParams.Add(new EventHandlerStatus.EventParamStatus {
            Param = 0
        });

        status.Actions.Add(actionStatus);

        return status;
    }

    KnobStatus IInstSysStatusAware<KnobStatus>.GetInstallSysStatus() {
        // Holds only the entity id, the shared event id and the name.
        var status = new KnobStatus() {
            Id = PhysicalEntityId,
            EventId = this.GetEventId(),
            Name = this.Name,
        };

        return status;
    }
}
