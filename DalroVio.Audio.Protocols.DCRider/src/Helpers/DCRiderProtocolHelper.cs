/*
 * Gives the shared PBusX helper the DCRider memory map and fixed settings through one shared
 * instance, and adds decoding specific to this device. Reads of the MAC address key become a
 * formatted MAC operation. Three static routines turn raw alarm bit masks into flags on a
 * slow-readings operation.
 */
using System.Net.NetworkInformation;
using DalroVio.Audio.Common.Flexa.DCRider.MemoryMap;
using DalroVio.Audio.Protocols.PBusX;
using DalroVio.Entities;
using DalroVio.Network.Extensions;
using ReadingsSlowOperation = DalroVio.Audio.Common.Flexa.Operations.ReadingsSlowOperation;
using GetMacAddressOperation = DalroVio.Audio.Common.Flexa.Operations.GetMacAddressOperation;
using GetValueOperation = DalroVio.Audio.Common.Operations.GetValueOperation;
using RCPAdvReadParametersCollection = DalroVio.Audio.Common.RCPAdvReadParametersCollection;
using MemoryAreaDetailed = DalroVio.Audio.Common.MemoryAreaDetailed;

namespace DalroVio.Audio.Protocols.DCRider.Helpers;

using Audio.Common.Flexa.Helpers;

internal class DCRiderProtocolHelper : PBusXProtocolHelper
{
    /// <summary>
    /// The constructor is private, so Instance is the only object; the request classes call
    /// ConvertToMessages through it.
    /// </summary>
    private DCRiderProtocolHelper() : base(
        DCRiderMemoryMap.Map,
        DCRiderMemoryMap.HiddenSpareArea,
        4081, 128, ProtocolHelperV1.ToArmonia)
    {
    }

    public static readonly DCRiderProtocolHelper Instance = new();

    protected override bool HandleArmoniaKeyReadOverride(
        GetValueOperation response,
        RCPAdvReadParametersCollection collection,
        MemoryAreaDetailed memoryArea,
        string armoniaKey,
        out Operation additionalOperation)
    {
        // Only this key is handled here; every other key goes to the base implementation.
        if (armoniaKey == "flexa.macaddress")
        {
            // The raw bytes are read as a hardware address and formatted through the ':' ToString
            // extension; ActionResult only reports whether the read returned data.
            var operation = new GetMacAddressOperation(new PhysicalAddress(collection.Data).ToString(":"))
            {
                ActionRead = response.ActionRead,
                ActionResult = collection.HasData
            };

            additionalOperation = operation;
            return true;
        }

        return base.HandleArmoniaKeyReadOverride(response, collection, memoryArea, armoniaKey,
            out additionalOperation);
    }

    public static void HandleInputAlarms(
        ReadingsSlowOperation operation,
        int channel,
        uint inputAlarmsFlags)
    {
        var inputAlarms = (DCRiderMemoryMap.InputAlarms)inputAlarmsFlags;
        
        // Any set bit marks Other, whatever it means: flags 0 give false and 0x4 gives true.
        // channel must be a valid index into ChannelAlarmStatuses.
        operation.ChannelAlarmStatuses[channel].Other = inputAlarms != 0;
    }

    public static void HandleMachineAlarms(
        ReadingsSlowOperation operation,
        uint machineAlarmsFlags)
    {
        var machineAlarms = (DCRiderMemoryMap.MachineAlarms)machineAlarmsFlags;
        operation.AlarmStatus.Fan =
            machineAlarms.HasFlag(DCRiderMemoryMap.MachineAlarms.FanAbnormalRotationSignedByAlert);
        operation.AlarmStatus.HighOverTemperature = machineAlarms.HasFlag(DCRiderMemoryMap.MachineAlarms
            .HighDeviceTemperatureAlarm);
        // Any machine alarm bit sets this, so a fan or temperature alarm also raises
        // GenericHwFault.
        operation.AlarmStatus.GenericHwFault = machineAlarms != 0;
    }

    public static void HandleOutputAlarms(
        ReadingsSlowOperation operation,
        int channel,
        uint outputAlarmsFlags)
    {
        var outputAlarms = (DCRiderMemoryMap.OutputAlarms)outputAlarmsFlags;
        // Any output bit sets this, so a lone LowLoad bit sets both ProtectionUnrecoverable and
        // LowLoadProt.
        operation.ChannelAlarmStatuses[channel].ProtectionUnrecoverable = outputAlarms != 0;
        operation.ChannelAlarmStatuses[channel].LowLoadProt =
            outputAlarms.HasFlag(DCRiderMemoryMap.OutputAlarms.LowLoad);
    }
}
