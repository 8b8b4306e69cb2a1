using CloudMonitorGateway.Model;
using CloudMonitorGateway.Model.Data;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Network;
using System;
using System.Collections.Generic;

namespace CloudMonitorGateway.Managers.Collectors;

/// <summary>
/// Collector of the wall-mount touch panels and views hosts: they have no meters, no ways to
/// bridge and no polled keys, so an update carries the device's identity and the outcome of the
/// last cloud command; blink, firmware update and unlink come from the base collector.
/// </summary>
public class ViewsHostEntityCollector : BaseEntityCollector
{
    public ViewsHostEntityCollector(EntityCollectorsManager manager, SystemManager systemManager, RemoteEntity entity,
        CommunicationManager communication, ModelInfo modelInfo, int pollingInterval = -1)
        : base(manager, systemManager, entity, communication, modelInfo, pollingInterval)
    {
    }

    protected override Command CreateFastMeterCommand() => null;

    protected override Command CreateInitializationCommand() => null;

    protected override Command CreatePollCommand(ModelInfo modelInfo, RemoteEntity entity) => null;

    protected override Command CreateSlowMeterCommand() => null;

    /// <summary>
    /// Null while the device is offline.
    /// </summary>
    public override BaseAmpUpdateData? Collect()
    {
        if (!Entity.IsConnected)
        {
            return null;
        }

        var info = new DeviceInfoData(Entity.UniqueId, Entity.SerialNumber, ModelInfo.Id)
        {
            FirmwareVersion = Entity.FirmwareVersionString,
            EasySwapId = Entity.EasySwapId,
            ProjectId = Entity.UniversoProjectId == Guid.Empty ? SystemManager.GetProjectId() : Entity.UniversoProjectId.ToString(),
            TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
        };
        var faults = new DeviceFaultsData { LastCommandFailed = LastCloudCommandFailed };
        faults.UpdateCrc();

        var data = new ViewsHostData(info, faults);
        data.Network.Mode = EntityData.NetworkData.UNKNOWN;
        data.Network.Interfaces.Add(new EntityData.NetworkDataInterface { Ip = Entity.CommunicationAddress?.ToString(), Mac = Entity.MacAddress });
        return data;
    }

    /// <summary>
    /// These devices have no metrics.
    /// </summary>
    public override DeviceMetricsData? CollectMetrics() => null;

    /// <summary>
    /// No way of these devices can be bridged.
    /// </summary>
    public override bool[]? GetBridgeInformation() => new bool[ModelInfo.OutChannels];

    public override void ReadDiagnostics(string uploadUrl, Dictionary<string, string> headers, int timeout)
    {
        LogManager.WriteError($"Read diagnostics is not supported by entity {Entity.GetLogDetails()}");
        throw new NotSupportedException();
    }

    public override void SendLogs(string uploadUrl, Dictionary<string, string> headers, int timeout)
    {
        LogManager.WriteError($"Send logs is not supported by entity {Entity.GetLogDetails()}");
        throw new NotSupportedException();
    }

    public override bool SupportsApplySpeakerPreset() => false;

    public override bool SupportsReadDiagnostics() => false;

    public override bool SupportsSendLogs() => false;
}
