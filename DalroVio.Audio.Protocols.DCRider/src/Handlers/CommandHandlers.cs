/*
 * Turns high-level audio device commands into outgoing PBusX messages for a DCRider unit, mostly
 * by encoding values into named memory-map areas and wrapping them in RCP write or read parameter
 * collections. Each handler casts the generic command to its concrete type, builds one or more
 * collections, and tags each message with an id from the shared conversion context. Most handlers
 * are iterators, so casting, parsing and id allocation happen only when the caller enumerates the
 * result. Where a write or lock command would otherwise produce no collection, a dummy access to a
 * hidden spare area is sent so that a message still goes out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.DCRider.MemoryMap;
using DalroVio.Audio.Protocols.DCRider.Helpers;
using DalroVio.Audio.Protocols.DCRider.Requests;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.DCRider.Handlers;

/// <summary>
/// Every handler takes the conversion context and a generic command, and the command must be of the
/// matching concrete type or the cast throws InvalidCastException.
/// </summary>
public static class CommandHandlers
{
    internal static IEnumerable<OutgoingMessage> HandleGetDanteInfoCommand(ConversionContext context, Command command)
    {
        // The cast only makes a mismatched command fail with InvalidCastException; no data from
        // the command is used.
        _ = (GetDanteInfoCommand)command;
        // The request object itself is returned as the message sequence, receiving the whole
        // context rather than a single pre-allocated id.
        return new ReadDanteInfoRequest(context);
    }

    internal static IEnumerable<OutgoingMessage> HandleGetNetworkStatusCommand(ConversionContext context, Command command)
    {
        // Because this is an iterator, GetUniqueMessageId runs only when the sequence is
        // enumerated, and enumerating it again calls it again.
        yield return new ReadNetworkSettingsRequest(context.GetUniqueMessageId());
    }

    internal static IEnumerable<OutgoingMessage> HandlePatchDanteChannelCommand(ConversionContext context, Command command)
    {
        var patchCommand = (PatchDanteChannelCommand)command;

        MemoryAreaDetailed commonRCPArea;
        IEnumerable<byte> commonData;

        // A null RawData selects name-based tapping, where the transmit channel and device are
        // named by strings; otherwise the raw-flow area is used, which describes the stream by
        // address, port and format.
        if (patchCommand.PatchData.RawData is null)
        {
            var tappingArea = DCRiderMemoryMap.Map.AES67.AES67Settings.Tapping;
            var originalRCPChannelBytes = tappingArea.RxChannelNumber.GetBytes(patchCommand.ChannelToPatch);
            var destinationRCPChannelSysInBytes = tappingArea.TxChannelNameString.GetBytes(patchCommand.PatchData.Channel);
            var destinationRCPStreamSysInBytes = tappingArea.TxDeviceNameString.GetBytes(patchCommand.PatchData.Device);
            // Field encodings are concatenated in the order receive channel, transmit channel
            // name, transmit device name before the area encodes them.
            commonData = originalRCPChannelBytes.Merge(destinationRCPChannelSysInBytes).Merge(destinationRCPStreamSysInBytes);
            commonRCPArea = tappingArea;
        }
        else
        {
            var tappingArea = DCRiderMemoryMap.Map.AES67.AES67Settings.RawTapping;
            var originalRCPChannelBytes = tappingArea.RxChannelNumber.GetBytes(patchCommand.ChannelToPatch);
            // PatchData.Channel must hold an integer here; int.Parse throws FormatException
            // otherwise, so "3" works but "Ch3" fails.
            var destinationChannelIndexBytes = tappingArea.TxFlowChannelIndex.GetBytes(int.Parse(patchCommand.PatchData.Channel));
            var destinationFlowNameStringBytes = tappingArea.TxFlowNameString.GetBytes(patchCommand.PatchData.Device);

            // IPAddress.Parse throws FormatException on a malformed address; since the method is
            // an iterator, this surfaces only on enumeration.
            var ipBytes = tappingArea.IPAddress.GetBytes(System.Net.IPAddress.Parse(patchCommand.PatchData.RawData.Value.Ip));
            var portBytes = tappingArea.IPPort.GetBytes(patchCommand.PatchData.RawData.Value.Port);
            var sampleRateBytes = tappingArea.SampleRate.GetBytes(patchCommand.PatchData.RawData.Value.SampleRate);
            var mediaClockOffset = tappingArea.MediaClockOffset.GetBytes(patchCommand.PatchData.RawData.Value.MediaClockOffset);
            var numTxBytes = tappingArea.TxFlowChannelsNumber.GetBytes(patchCommand.PatchData.RawData.Value.NumTx);
            int encoding;
            // Only L24 and L16 are mapped, to sample widths of 24 and 16 bits; any other encoding
            // throws ArgumentOutOfRangeException.
            switch (patchCommand.PatchData.RawData.Value.EncodingType)
            {
                case Wrapper.Audinate.Enums.EncodingType.L24:
                    encoding = 24;
                    break;
                case Wrapper.Audinate.Enums.EncodingType.L16:
                    encoding = 16;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }


            var encodingBytes = tappingArea.Encoding.GetBytes(encoding);
            commonRCPArea = tappingArea;
            commonData = originalRCPChannelBytes.Merge(destinationChannelIndexBytes, destinationFlowNameStringBytes, ipBytes,
                portBytes, sampleRateBytes, mediaClockOffset, numTxBytes, encodingBytes);

        }

        // The merged field bytes go through the selected area's GetBytes before writing, so one
        // write collection covers the whole tapping area.
        var dataCollection = new RCPAdvWriteParametersCollection(commonRCPArea, commonRCPArea.GetBytes(commonData));

        yield return new PBusXOutgoingMessage(context.GetUniqueMessageId(), dataCollection);
    }

    internal static IEnumerable<OutgoingMessage> HandleReadFastMeterCommand(ConversionContext context, Command command) => new ReadFastMeterRequest(context);

    internal static IEnumerable<OutgoingMessage> HandleReadSlowMeterCommand(ConversionContext context, Command command) => new ReadSlowMeterRequest(context);

    internal static IEnumerable<OutgoingMessage> HandleRebootCommand(ConversionContext context, Command command)
    {
        // Writes a fixed 32-bit value to the system reboot command area; BitConverter emits it in
        // the host's byte order.
        var rebootCollection = new RCPAdvWriteParametersCollection(DCRiderMemoryMap.Map.Commands.SystemReboot, BitConverter.GetBytes(2393900944u));

        yield return new PBusXOutgoingMessage(context.GetUniqueMessageId(), rebootCollection);
    }

    internal static IEnumerable<OutgoingMessage> HandleResetLiveCommand(ConversionContext context, Command command)
    {
        // The reset is requested by writing the single byte 1 to the system default command area.
        var resetLiveCollection = new RCPAdvWriteParametersCollection(DCRiderMemoryMap.Map.Commands.SystemDefault, new byte[] { 1 });

        yield return new PBusXOutgoingMessage(context.GetUniqueMessageId(), resetLiveCollection);
    }

    internal static IEnumerable<OutgoingMessage> HandleSetDanteInfoCommand(ConversionContext context, Command command)
    {
        var setDanteInfoCommand = (SetDanteInfoCommand)command;

        // Each non-null property adds its own write collection; all of them travel in one message,
        // in the order they were added.
        var dataCollections = new List<BaseRCPAdvParametersCollection>();
        var area = DCRiderMemoryMap.Map.AES67.AES67Settings;

        if (setDanteInfoCommand.Name is not null)
        {
            var danteDeviceNameArea = area.DeviceName.AES67DeviceName;
            dataCollections.Add(new RCPAdvWriteParametersCollection(danteDeviceNameArea, danteDeviceNameArea.GetBytes(setDanteInfoCommand.Name)));
        }

        if (setDanteInfoCommand.Latency is not null)
        {
            var danteLatencyArea = area.Latency.Latency;
            // Latency is divided by 1000 before encoding, so a value of 2000 is written as 2.
            dataCollections.Add(new RCPAdvWriteParametersCollection(danteLatencyArea, danteLatencyArea.GetBytes(setDanteInfoCommand.Latency.Value / 1000)));
        }

        if (setDanteInfoCommand.PtpDomain is not null)
        {
            var danteLatencyArea = area.PtpDomain.PtpDomain;
            dataCollections.Add(new RCPAdvWriteParametersCollection(danteLatencyArea, danteLatencyArea.GetBytes(setDanteInfoCommand.PtpDomain.Value)));
        }

        if (setDanteInfoCommand.PtpPriority1 is not null)
        {
            var ptpp1Area = area.PtpPriority1.Priority1;
            dataCollections.Add(new RCPAdvWriteParametersCollection(ptpp1Area, ptpp1Area.GetBytes(setDanteInfoCommand.PtpPriority1.Value)));
        }

        if (setDanteInfoCommand.PtpPriority2 is not null)
        {
            var ptpp2Area = area.PtpPriority2.Priority2;
            dataCollections.Add(new RCPAdvWriteParametersCollection(ptpp2Area, ptpp2Area.GetBytes(setDanteInfoCommand.PtpPriority2.Value)));
        }

        // The reboot write is added after the setting writes, so it comes last in the message; it
        // uses the same byte value 172 (0xAC) as the network-config handlers.
        if (setDanteInfoCommand.Reboot)
        {
            var rebootArea = area.Reboot.Reboot;
            dataCollections.Add(new RCPAdvWriteParametersCollection(rebootArea, new byte[]{172}));
        }

        if (dataCollections.Count == 0)
        {
            //don't want "Invalid command/field not understood" and we can't write in the void
            var spareArea = DCRiderMemoryMap.HiddenSpareArea;
            // The zero-filled buffer is exactly the spare area's Size bytes long.
            dataCollections.Add(new RCPAdvWriteParametersCollection(spareArea, new byte[spareArea.Size]));
        }

        yield return new PBusXOutgoingMessage(context.GetUniqueMessageId(), dataCollections.ToArray());
    }

    internal static IEnumerable<OutgoingMessage> HandleSetDanteNetworkConfigCommand(ConversionContext context, Command command)
    {
        var setDanteNetworkConfigCommand = (SetDanteNetworkConfigCommand)command;

        var dante = DCRiderMemoryMap.Map.AES67.AES67Settings.Network;

        System.Net.IPAddress ipAddress, netMask, gateway;
        if (setDanteNetworkConfigCommand.Dante0.AddressingConfiguration == NetworkRouting.AUTO)
        {
            ipAddress = System.Net.IPAddress.Any;
            netMask = System.Net.IPAddress.Any;
            gateway = System.Net.IPAddress.Any;
        }
        else
        {
            ipAddress = setDanteNetworkConfigCommand.Dante0.Ip;
            netMask = setDanteNetworkConfigCommand.Dante0.SubnetMask;
            gateway = setDanteNetworkConfigCommand.Dante0.Gateway ?? System.Net.IPAddress.Any;
        }

        var ipBytes = dante.IPAddress.GetBytes(ipAddress);
        var netMaskBytes = dante.NetMask.GetBytes(netMask);
        var gatewayBytes = dante.DefaultGW.GetBytes(gateway);
        // The address, mask and gateway bytes are merged in that order and then encoded through
        // the whole network area for a single write.
        var networkSettingsBytes = dante.GetBytes(ipBytes.Merge(netMaskBytes, gatewayBytes));

        var networkSettingsDataCollection = new RCPAdvWriteParametersCollection(dante, networkSettingsBytes);
        var rebootDataCollection = new RCPAdvWriteParametersCollection(DCRiderMemoryMap.Map.AES67.AES67Settings.Reboot.Reboot, new byte[]{0xAC});

        // The settings write and the reboot write share one message, with the settings first.
        yield return new PBusXOutgoingMessage(context.GetUniqueMessageId(), networkSettingsDataCollection, rebootDataCollection);
    }

    internal static IEnumerable<OutgoingMessage> HandleSetEthernetConfigCommand(ConversionContext context, Command command)
    {
        var setEthernetConfigCommand = (SetEthernetConfigCommand)command;

        // Ethernet settings go to the same AES67 network area as in the Dante network handler,
        // with the same encoding and the same trailing reboot write.
        var ethernet1 = DCRiderMemoryMap.Map.AES67.AES67Settings.Network;

        System.Net.IPAddress ipAddress, netMask, gateway;
        if (setEthernetConfigCommand.AddressingConfiguration == NetworkRouting.AUTO)
        {
            ipAddress = System.Net.IPAddress.Any;
            netMask = System.Net.IPAddress.Any;
            gateway = System.Net.IPAddress.Any;
        }
        else
        {
            ipAddress = setEthernetConfigCommand.IPAddress;
            netMask = setEthernetConfigCommand.SubnetMask;
            gateway = setEthernetConfigCommand.Gateway ?? System.Net.IPAddress.Any;
        }

        var ipBytes = ethernet1.IPAddress.GetBytes(ipAddress);
        var netMaskBytes = ethernet1.NetMask.GetBytes(netMask);
        var gatewayBytes = ethernet1.DefaultGW.GetBytes(gateway);
        var networkSettingsBytes = ethernet1.GetBytes(ipBytes.Merge(netMaskBytes, gatewayBytes));

        var networkSettingsDataCollection = new RCPAdvWriteParametersCollection(ethernet1, networkSettingsBytes);
        var rebootDataCollection = new RCPAdvWriteParametersCollection(DCRiderMemoryMap.Map.AES67.AES67Settings.Reboot.Reboot, new byte[]{0xAC});

        yield return new PBusXOutgoingMessage(context.GetUniqueMessageId(), networkSettingsDataCollection, rebootDataCollection);
    }

    internal static IEnumerable<OutgoingMessage> HandleSetLockConfigCommand(ConversionContext context, Command command)
    {
        var setLockConfigCommand = (SetLockConfigCommand)command;

        // Set issues reads of the locking areas for each key; any other operation writes the mode
        // and password directly.
        if (setLockConfigCommand.Operation == LockingOperation.Set)
        {
            var atLeastOneReturned = false;
            foreach (var deviceKey in setLockConfigCommand.DeviceKeys)
            {
                // FindLockingAreas can yield several areas per key, and each one becomes its own
                // read request message with its own id.
                var lockingAreas = DCRiderMemoryMap.FindLockingAreas(deviceKey);
                foreach (var lockingArea in lockingAreas)
                {
                    atLeastOneReturned = true;

                    yield return new ReadLockingAreaRequest(context.GetUniqueMessageId(), lockingArea);
                }
            }

            // If no key matched any area, one read of the spare area is sent so the command still
            // yields a message.
            if (!atLeastOneReturned)
            {
                //dummy
                var area = DCRiderMemoryMap.HiddenSpareArea;
                yield return new PBusXOutgoingMessage(context.GetUniqueMessageId(),
                    new RCPAdvReadParametersCollection(area));
            }
        }
        else
        {
            var collections = new List<BaseRCPAdvParametersCollection>();
            foreach (var deviceKey in setLockConfigCommand.DeviceKeys)
            {
                // Only the first area whose LockingId equals the key is used, and unknown keys are
                // skipped.
                var lockingArea = DCRiderMemoryMap.GetLockingAreas().FirstOrDefault(x => x.LockingId == deviceKey);
                if (lockingArea is null)
                {
                    continue;
                }

                //process as is, don't overcomplicate
                collections.Add(new RCPAdvWriteParametersCollection(lockingArea.Mode,
                    lockingArea.Mode.GetBytes(setLockConfigCommand.Mode.GetValueOrDefault())));
                // A null Mode is written as its type's default value and a null Password as an
                // empty string, so both fields are written for each matched key.
                collections.Add(new RCPAdvWriteParametersCollection(lockingArea.Password,
                    lockingArea.Password.GetBytes(setLockConfigCommand.Password ?? string.Empty)));
            }

            // With no matched key, a zero-filled write to the spare area gives the helper a
            // collection to send.
            if (collections.Count == 0)
            {
                var area = DCRiderMemoryMap.HiddenSpareArea;
                collections.Add(new RCPAdvWriteParametersCollection(area, new byte[area.Size]));
            }
            
            // Unlike the Set branch, the write collections are handed to the shared protocol
            // helper to build the messages instead of constructing PBusXOutgoingMessage directly.
            foreach (var msg in DCRiderProtocolHelper.Instance.ConvertToMessages(context, collections))
            {
                yield return msg;
            }
        }
    }
}
