/*
 * Turns commands received from a client into outgoing messages for a Mezzo device. Each handler
 * casts the generic Command to its concrete type and builds either a ready-made request object or
 * a BaseOutgoingMessage. That message holds write or read parameter collections aimed at areas of
 * MezzoMemoryMap, and each message gets an id from context.GetUniqueMessageId(). Most handlers are
 * iterators, so the cast, the byte encoding and the id allocation run only when the caller
 * enumerates the result. When a command would produce no parameters, a zero-filled write or a read
 * of the hidden client spare area is sent instead, so the device still replies. Several
 * configuration writes put a reboot write after them in the same message.
 */
using System.Net;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Commands.PbusFwUpdate;
using DalroVio.Audio.Common.Flexa.Commands.PBusCommands;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.DanteSettingsArea;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.DanteSettingsArea.AoIPSetPtpDomainArea;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.DanteSettingsArea.AoIPSetPtpPriority1Area;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.DanteSettingsArea.AoIPSetPtpPriority2Area;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.DanteSettingsArea.DanteRebootArea;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.DanteSettingsArea.DanteSetAes67Area;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.DanteSettingsArea.DanteSetLatencyArea;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.DanteSettingsArea.DanteSetVlanConfigArea;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.DanteSettingsArea.SetDanteIDArea;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.InfoArea.ReadWriteClientAreaArea;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.LoadDefaultParametersArea;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.NetworkArea.NetworkSettingsArea;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.SystemRebootArea;
using DalroVio.Audio.Protocols.Mezzo.Helpers;
using DalroVio.Audio.Protocols.Mezzo.Requests;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;
using DalroVio.Wrapper.Audinate.Enums;

namespace DalroVio.Audio.Protocols.Mezzo.Handlers;

/// <summary>
///     This class exposes mappings functions between a <see cref="Command" /> and <see cref="OutgoingMessage" />
/// </summary>
public static class CommandHandlers
{
    /// <summary>
    ///     Command handler callback, used to write a command received from the client to the device
    /// </summary>
    /// <param name="context">Provides conversion information</param>
    /// <param name="command">The command read from the client</param>
    /// <returns>Outgoing messages to be sent to the device</returns>
    public delegate IEnumerable<OutgoingMessage> CommandHandlerCallback(ConversionContext context, Command command);

    /// <summary>
    /// Sends one message with one write to the Blink area. The boolean is inverted, so TurnOff =
    /// true writes false and TurnOff = false writes true.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleBlinkCommand(ConversionContext context, Command command)
    {
        // Because this is an iterator, a wrong command type throws InvalidCastException on first
        // enumeration, not when the handler is called.
        var blinkCommand = (Blink)command;

        yield return new BaseOutgoingMessage(context.GetUniqueMessageId(), [
            new RCPAdvWriteParametersCollection(MezzoMemoryMap.Map.Blink.Blink, MezzoMemoryMap.Map.Blink.Blink.GetBytes(!blinkCommand.TurnOff))
        ]);
    }

    /// <summary>
    /// Sends one write, starting at the FirmwareStart area, that carries the checksum and length of
    /// the firmware written by the block commands.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleFinalizeFirmwareUpdateCommand(ConversionContext context, Command command)
    {
        var finalizeCommand = (FinalizeFirmwareUpdateCommand)command;

        // The CRC bytes come first and the length bytes follow. BitConverter uses the machine's
        // byte order, and the byte count depends on the declared types of Crc16 and FwLength.
        var buffer = new List<byte>();
        buffer.AddRange(BitConverter.GetBytes(finalizeCommand.Crc16));
        buffer.AddRange(BitConverter.GetBytes(finalizeCommand.FwLength));

        yield return new BaseOutgoingMessage(context.GetUniqueMessageId(), [
            new RCPAdvWriteParametersCollection(MezzoMemoryMap.Map.FirmwareStart, buffer.ToArray()),
        ]);
    }

    /// <summary>
    /// This handler is not an iterator, so the cast runs as soon as it is called. The request
    /// object is the returned sequence, and it is given the whole context so it can allocate its
    /// own message ids.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleGetAutoSetupImpedanceResultCommand(ConversionContext context, Command command)
    {
        var getAutoSetupImpedanceResultCommand = (GetAutoSetupImpedanceResultCommand)command;
        return new GetAutoSetupImpedanceResultRequest(context, getAutoSetupImpedanceResultCommand.Index);
    }

    internal static IEnumerable<OutgoingMessage> HandleGetAutoSetupResultCommand(ConversionContext context, Command command)
    {
        var getAutoSetupResultCommand = (GetAutoSetupResultCommand)command;
        yield return new GetAutoSetupResultRequest(context.GetUniqueMessageId(), getAutoSetupResultCommand.Index);
    }

    /// <summary>
    /// The discarded cast only checks the command type and throws at once on a mismatch. The
    /// returned request builds its own messages from the context.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleGetDanteInfoCommand(ConversionContext context, Command command)
    {
        _ = (GetDanteInfoCommand)command;

        return new ReadDanteInfoRequest(context);
    }

    /// <summary>
    /// The command's contents are ignored; a single read request for the network settings is
    /// produced.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleGetNetworkStatusCommand(ConversionContext context, Command command)
    {
        yield return new ReadNetworkSettingsRequest(context.GetUniqueMessageId());
    }

    /// <summary>
    /// The command's contents are ignored; the only message is a request to erase the firmware
    /// flash.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleInitializeFirmwareUpdateCommand(ConversionContext context, Command command)
    {
        yield return new EraseFirmwareFlashRequest(context.GetUniqueMessageId());
    }

    /// <summary>
    /// Writes one patch for a receive channel. The layout depends on whether RawData is present:
    /// without it, the source is given by transmit channel and device name; with it, the source is
    /// given by a full flow description.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandlePatchDanteChannelCommand(ConversionContext context, Command command)
    {
        var patchDanteChannelCommand = (PatchDanteChannelCommand)command;

        IEnumerable<byte> preBuffer;
        MemoryAreaDetailed usedArea;

        // Named patch: the receive channel number, the transmit channel name and the transmit
        // device name are encoded separately, then concatenated in that order.
        if (!patchDanteChannelCommand.PatchData.RawData.HasValue)
        {
            DanteTappingArea tappingArea = MezzoMemoryMap.Map.DanteSettings.DanteTapping;

            var ch = tappingArea.DanteRxChannelNumber.GetBytes(patchDanteChannelCommand.ChannelToPatch);
            var devi = tappingArea.DanteTxChannelNameString.GetBytes(patchDanteChannelCommand.PatchData.Channel);
            var dev = tappingArea.DanteTxDeviceNameString.GetBytes(patchDanteChannelCommand.PatchData.Device);

            // The concatenated fields are not written one by one. They are passed as a single
            // block to usedArea.GetBytes when the parameter is built below.
            preBuffer = ch.Merge(devi).Merge(dev);
            usedArea = tappingArea;
        }
        else
        {
            AoIPRawTappingArea rawTappingArea = MezzoMemoryMap.Map.DanteSettings.AoIPRawTapping;

            var channelNumber = rawTappingArea.RxChannelNumber.GetBytes(patchDanteChannelCommand.ChannelToPatch);
            // In raw mode, PatchData.Channel must hold a number, such as "3" giving 3, or
            // int.Parse throws FormatException. Likewise, IPAddress.Parse below throws on text
            // that is not an address.
            var txChannelIndex = rawTappingArea.TxFlowChannelIndex.GetBytes(int.Parse(patchDanteChannelCommand.PatchData.Channel));
            var deviceName = rawTappingArea.TxFlowNameString.GetBytes(patchDanteChannelCommand.PatchData.Device);

            var ip = rawTappingArea.IPAddress.GetBytes(IPAddress.Parse(patchDanteChannelCommand.PatchData.RawData.Value.Ip));
            var port = rawTappingArea.IPPort.GetBytes(patchDanteChannelCommand.PatchData.RawData.Value.Port);
            var numTxCh = rawTappingArea.TxFlowChannelsNumber.GetBytes(patchDanteChannelCommand.PatchData.RawData.Value.NumTx);
            var sampleRate = rawTappingArea.SampleRate.GetBytes(patchDanteChannelCommand.PatchData.RawData.Value.SampleRate);
            var offset = rawTappingArea.MediaClockOffset.GetBytes(patchDanteChannelCommand.PatchData.RawData.Value.MediaClockOffset);
            // Only the two linear encodings are accepted and are mapped to their bit depth: L24
            // gives 24 and L16 gives 16. Any other value throws ArgumentOutOfRangeException while
            // the result is being enumerated.
            var encoding = rawTappingArea.Encoding.GetBytes(
                patchDanteChannelCommand.PatchData.RawData.Value.EncodingType switch
                {
                    EncodingType.L24 => 24,
                    EncodingType.L16 => 16,
                    _ => throw new ArgumentOutOfRangeException()
                });

            usedArea = rawTappingArea;
            // The nine raw fields are merged in the order in which they are listed here. That
            // order becomes the byte order inside the area.
            preBuffer = channelNumber.Merge(txChannelIndex, deviceName, ip, port, numTxCh, sampleRate, offset, encoding);
        }

        // Whichever branch ran, the whole tapping area is written as one parameter in one message.
        var parameter = new RCPAdvWriteParametersCollection(usedArea, usedArea.GetBytes(preBuffer));

        yield return new BaseOutgoingMessage(context.GetUniqueMessageId(), [parameter]);
    }

    internal static IEnumerable<OutgoingMessage> HandleReadAutosetupGainSensCommand(ConversionContext context, Command command)
    {
        var autosetupGainSensCommand = (ReadAutosetupGainSensCommand)command;
        yield return new ReadAutosetupGainSensRequest(context.GetUniqueMessageId(), autosetupGainSensCommand.WayIndex);
    }

    internal static IEnumerable<OutgoingMessage> HandleReadFastMeterCommand(ConversionContext context, Command command)
    {
        yield return new ReadFastMeterRequest(context.GetUniqueMessageId());
    }

    internal static IEnumerable<OutgoingMessage> HandleReadSlowMeterCommand(ConversionContext context, Command command)
    {
        yield return new ReadSlowMeterRequest(context.GetUniqueMessageId());
    }

    /// <summary>
    /// Writes the single byte 0xAC to the system reboot area; the command's contents are not read.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleRebootCommand(ConversionContext context, Command command)
    {
        yield return new BaseOutgoingMessage(context.GetUniqueMessageId(), [
            new RCPAdvWriteParametersCollection(MezzoMemoryMap.Map.SystemReboot.SystemReboot, [0xAC])
        ]);
    }

    /// <summary>
    /// Writes 0x01 to the load-default-parameters area; the command's contents are not read.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleResetLiveCommand(ConversionContext context, Command command)
    {
        yield return new BaseOutgoingMessage(context.GetUniqueMessageId(), [
            new RCPAdvWriteParametersCollection(MezzoMemoryMap.Map.LoadDefaultParameters.LoadDefaultParameters, [0x01])
        ]);
    }

    /// <summary>
    /// Collects one write for each optional field that is set and sends them all in one message.
    /// The order is fixed: name, latency, AES67, VLAN, PTP domain, PTP priorities, then reboot
    /// last.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleSetDanteInfoCommand(ConversionContext context, Command command)
    {
        var setDanteInfoCommand = (SetDanteInfoCommand)command;
        List<BaseRCPAdvParametersCollection> parameters = [];

        // Only a null name is skipped. An empty string is still encoded and written.
        if (setDanteInfoCommand.Name != null)
        {
            MemoryAreaDetailed nameArea = MezzoMemoryMap.Map.DanteSettings.SetDanteID.DanteModuleIDString;
            parameters.Add(new RCPAdvWriteParametersCollection(nameArea, nameArea.GetBytes(setDanteInfoCommand.Name)));
        }

        if (setDanteInfoCommand.Latency.HasValue)
        {
            MemoryAreaDetailed latencyArea = MezzoMemoryMap.Map.DanteSettings.DanteSetLatency.Latency;
            parameters.Add(new RCPAdvWriteParametersCollection(latencyArea, latencyArea.GetBytes(setDanteInfoCommand.Latency.Value)));
        }

        if (setDanteInfoCommand.Aes67Status.HasValue)
        {
            MemoryAreaDetailed aes67Area = MezzoMemoryMap.Map.DanteSettings.DanteSetAes67.Aes67Enable;
            parameters.Add(new RCPAdvWriteParametersCollection(aes67Area, aes67Area.GetBytes(setDanteInfoCommand.Aes67Status.Value)));
        }

        if (setDanteInfoCommand.Port.HasValue)
        {
            MemoryAreaDetailed vlanIdArea = MezzoMemoryMap.Map.DanteSettings.DanteSetVlanConfig.VlanConfig;
            // The Port value is written to the VLAN configuration area.
            parameters.Add(new RCPAdvWriteParametersCollection(vlanIdArea, vlanIdArea.GetBytes(setDanteInfoCommand.Port)));
        }

        if (setDanteInfoCommand.PtpDomain.HasValue)
        {
            MemoryAreaDetailed ptpDomain = MezzoMemoryMap.Map.DanteSettings.AoIPSetPtpDomain.PtpDomain;
            parameters.Add(new RCPAdvWriteParametersCollection(ptpDomain, ptpDomain.GetBytes(setDanteInfoCommand.PtpDomain.Value)));
        }

        if (setDanteInfoCommand.PtpPriority1.HasValue)
        {
            MemoryAreaDetailed ptpPriority1 = MezzoMemoryMap.Map.DanteSettings.AoIPSetPtpPriority1.Priority1;
            parameters.Add(new RCPAdvWriteParametersCollection(ptpPriority1, ptpPriority1.GetBytes(setDanteInfoCommand.PtpPriority1.Value)));
        }

        if (setDanteInfoCommand.PtpPriority2.HasValue)
        {
            MemoryAreaDetailed ptpPriority2 = MezzoMemoryMap.Map.DanteSettings.AoIPSetPtpPriority2.Priority2;
            parameters.Add(new RCPAdvWriteParametersCollection(ptpPriority2, ptpPriority2.GetBytes(setDanteInfoCommand.PtpPriority2.Value)));
        }

        // The reboot write is added last, so it follows every setting carried in the same message.
        if (setDanteInfoCommand.Reboot)
        {
            MemoryAreaDetailed danteReboot = MezzoMemoryMap.Map.DanteSettings.DanteReboot.DanteReboot;
            parameters.Add(new RCPAdvWriteParametersCollection(danteReboot, [0xAC]));
        }

        // With nothing to set, a zero-filled write as large as the hidden spare area is sent, so
        // the device still acknowledges the command.
        if (parameters.Count == 0) //Dirty trick to always get an ACK (as Mezzo doesn't have a NO_OPERATION command)
        {
            HiddenClientSpareArea nothingArea = MezzoMemoryMap.Map.Info.ReadWriteClientArea.HiddenClientSpare;
            parameters.Add(new RCPAdvWriteParametersCollection(nothingArea, new byte[nothingArea.Size]));
        }

        yield return new BaseOutgoingMessage(context.GetUniqueMessageId(), parameters.ToArray());
    }

    /// <summary>
    /// Writes the Dante interface address block, followed by a Dante reboot in the same message.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleSetDanteNetworkConfigCommand(ConversionContext context, Command command)
    {
        var dnc = (SetDanteNetworkConfigCommand)command;
        SetDanteNetworkArea danteNetworkArea = MezzoMemoryMap.Map.DanteSettings.SetDanteNetwork;

        IPAddress ip, netmask, routing;

        if (dnc.Dante0.AddressingConfiguration == NetworkRouting.Automatic)
        {
            ip = IPAddress.Any;
            netmask = IPAddress.Any;
            routing = IPAddress.Any;
        }
        else
        {
            ip = dnc.Dante0.Ip;
            netmask = dnc.Dante0.SubnetMask;
            // Under static addressing, a missing gateway is written as 0.0.0.0. The address and
            // the mask are used as given.
            routing = dnc.Dante0.Gateway ?? IPAddress.Any;
        }

        // Union the ip address, gateway and netmask
        var tmpIp = danteNetworkArea.IPAddress.GetBytes(ip);
        var tmpMask = danteNetworkArea.NetMask.GetBytes(netmask);
        var tmpGw = danteNetworkArea.DefaultGW.GetBytes(routing);

        // The address, mask and gateway are concatenated in that order and written as the whole
        // SetDanteNetwork area in a single parameter.
        var parameterGroup = tmpIp.Merge(tmpMask, tmpGw);
        RCPAdvWriteParametersCollection networkConfigurationParameter = new(danteNetworkArea, danteNetworkArea.GetBytes(parameterGroup));

        // This reuses the Dante reboot area and the 0xAC value that HandleSetDanteInfoCommand uses
        // for its reboot flag.
        RCPAdvWriteParametersCollection rebootParameter = new(MezzoMemoryMap.Map.DanteSettings.DanteReboot.DanteReboot, [0xAC]);

        yield return new BaseOutgoingMessage(context.GetUniqueMessageId(), [
            networkConfigurationParameter, //Setup the IP
            rebootParameter //Then reboot
        ]);
    }

    /// <summary>
    /// The transmit channel number and its new label are concatenated and written as the whole
    /// SetDanteTxLabel area in one message.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleSetDanteTxLabelCommand(ConversionContext context, Command command)
    {
        var labelCmd = (SetDanteTxLabelCommand)command;
        SetDanteTxLabelArea txLabelArea = MezzoMemoryMap.Map.DanteSettings.SetDanteTxLabel;

        var channel = txLabelArea.DanteTxChannelNumber.GetBytes(labelCmd.Channel);
        var label = txLabelArea.DanteTxChannelNameString.GetBytes(labelCmd.Label);

        RCPAdvWriteParametersCollection parameter = new(txLabelArea, txLabelArea.GetBytes(channel.Merge(label)));

        yield return new BaseOutgoingMessage(context.GetUniqueMessageId(), [parameter]);
    }

    internal static IEnumerable<OutgoingMessage> HandleSetEthernetConfigCommand(ConversionContext context, Command command)
    {
        // Unlike the casting handlers, a wrong command type here yields an empty sequence instead
        // of throwing.
        if (command is not SetEthernetConfigCommand setEthernetConfigCommand)
        {
            yield break;
        }

        List<BaseRCPAdvParametersCollection> parameters = [];
        NetworkConfigurationDataStructArea dataStructArea = MezzoMemoryMap.Map.Network.NetworkSettings.NetworkConfigurationDataStruct;

        // The address, gateway and mask are written only for static addressing. Any other mode
        // writes just AddressMode.
        if (setEthernetConfigCommand.AddressingConfiguration == NetworkRouting.Static)
        {
            parameters.Add(new RCPAdvWriteParametersCollection(dataStructArea.IPAddress, dataStructArea.IPAddress.GetBytes(setEthernetConfigCommand.IPAddress)));
            parameters.Add(new RCPAdvWriteParametersCollection(dataStructArea.DefaultGW, dataStructArea.DefaultGW.GetBytes(setEthernetConfigCommand.Gateway)));
            parameters.Add(new RCPAdvWriteParametersCollection(dataStructArea.NetMask, dataStructArea.NetMask.GetBytes(setEthernetConfigCommand.SubnetMask)));
        }

        parameters.Add(new RCPAdvWriteParametersCollection(dataStructArea.AddressMode, dataStructArea.AddressMode.GetBytes(setEthernetConfigCommand.AddressingConfiguration)));

        // A system reboot, not a Dante reboot, is appended last, after the address mode write.
        parameters.Add(new RCPAdvWriteParametersCollection(MezzoMemoryMap.Map.SystemReboot.SystemReboot, [0xAC]));

        yield return new BaseOutgoingMessage(context.GetUniqueMessageId(), parameters.ToArray());
    }

    /// <summary>
    /// Unlock reads the locking areas back from the device. Every other operation writes a mode and
    /// a password for each matching device key.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleSetLockConfigCommand(ConversionContext context, Command command)
    {
        var setLockConfigCommand = (SetLockConfigCommand)command;

        //Unlock operation -> reading locking areas
        if (setLockConfigCommand.Operation == LockingOperation.Unlock)
        {
            var atLeastOneReturned = false;
            // Each area that FindLockingAreas returns gets its own read request and its own
            // message id. One key can therefore yield several messages, and keys with no area
            // yield none.
            foreach (var deviceKey in setLockConfigCommand.DeviceKeys)
            {
                var areas = MezzoMemoryMap.FindLockingAreas(deviceKey);
                foreach (var area in areas)
                {
                    atLeastOneReturned = true;
                    yield return new ReadLockingAreaRequest(context.GetUniqueMessageId(), area);
                }
            }

            // When no key matched any area, a single read of the hidden spare area is sent, so the
            // caller still gets a reply.
            if (!atLeastOneReturned)
            {
                HiddenClientSpareArea noOpArea = MezzoMemoryMap.Map.Info.ReadWriteClientArea.HiddenClientSpare;
                yield return new BaseOutgoingMessage(context.GetUniqueMessageId(), [
                    new RCPAdvReadParametersCollection(noOpArea)
                ]);
            }

            // This ends the sequence so that an unlock never falls through into the write path
            // below.
            yield break;
        }

        //Otherwise change the locking data
        //Lock all the requests we need
        var parameters = new List<BaseRCPAdvParametersCollection>();
        foreach (var deviceKey in setLockConfigCommand.DeviceKeys)
        {
            // Only the first area whose LockingId equals the key is used. Keys with no such area
            // are skipped without error.
            BaseLockingArea? area = MezzoMemoryMap.GetLockingAreas().FirstOrDefault(x => x.LockingId == deviceKey);
            if (area is not null)
            {
                // A null Mode is written as its type's default value, and a null Password is
                // written as an empty string.
                parameters.Add(new RCPAdvWriteParametersCollection(area.Mode, area.Mode.GetBytes(setLockConfigCommand.Mode.GetValueOrDefault())));
                parameters.Add(new RCPAdvWriteParametersCollection(area.Password, area.Password.GetBytes(setLockConfigCommand.Password ?? string.Empty)));
            }
        }

        // When no key matched, a zero-filled write of the hidden spare area stands in, so the
        // device still sends an acknowledgement.
        if (parameters.Count == 0) //Dirty trick to always get an ACK (as Mezzo doesn't have a NO_OPERATION command)
        {
            HiddenClientSpareArea noOpArea = MezzoMemoryMap.Map.Info.ReadWriteClientArea.HiddenClientSpare;
            parameters.Add(new RCPAdvWriteParametersCollection(noOpArea, new byte[noOpArea.Size]));
        }

        //Dispatch to the callback
        IEnumerable<BaseOutgoingMessage> requests = MezzoProtocolHelper.Instance.ConvertToMessages(context, parameters);
        // The parameters go through MezzoProtocolHelper.Instance.ConvertToMessages rather than
        // into one hand-built message. Each message it produces is passed on unchanged.
        foreach (BaseOutgoingMessage request in requests)
        {
            yield return request;
        }
    }

    /// <summary>
    /// Copies the channel, voltage, sensitivity and flags from the command into a single
    /// StartAutoSetupRequest.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleStartAutoSetupCommand(ConversionContext context, Command command)
    {
        var commandMessage = (StartAutoSetupCommand)command;

        yield return new StartAutoSetupRequest(
            context.GetUniqueMessageId(),
            commandMessage.Channel,
            commandMessage.Voltage,
            commandMessage.Sensitivity,
            commandMessage.Flags
        );
    }

    /// <summary>
    /// Writes one firmware block at an absolute address rather than at a named area. The address is
    /// Firmware.StartAddress plus the block's offset cast to uint; for example, a start of 0x1000
    /// and an offset of 0x200 write at 0x1200.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleWriteFirmwareBlockCommand(ConversionContext context, Command command)
    {
        var firmwareWriteCommand = (WriteFirmwareBlockCommand)command;

        yield return new BaseOutgoingMessage(context.GetUniqueMessageId(), [
            new RCPAdvWriteParametersCollection(MezzoMemoryMap.Map.FirmwareArea.Firmware.StartAddress + (uint)firmwareWriteCommand.MemoryAddressOffset, firmwareWriteCommand.FirmwareBlockData)
        ]);
    }
}
