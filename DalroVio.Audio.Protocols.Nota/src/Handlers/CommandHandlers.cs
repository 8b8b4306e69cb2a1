/*
 * Turns high-level device commands into outgoing protocol messages. Each handler casts the generic
 * Command to its concrete type and reads target areas from NotaMemoryMap. It encodes values
 * through each area's GetBytes and packs them into RCPAdv write or read parameter collections
 * inside a PBusXOutgoingMessage stamped with context.GetUniqueMessageId(). Handlers written with
 * yield return are lazy, so the cast is not checked and no message id is taken until the caller
 * enumerates the sequence. Where a command has nothing to write or read, the handler falls back to
 * NotaMemoryMap.HiddenSpareArea so that one message is still produced.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Nota.MemoryMap;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Protocols.Nota.Helpers;
using DalroVio.Audio.Protocols.Nota.Requests;
using DalroVio.Audio.Protocols.PBusX;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using static DalroVio.Audio.Common.Flexa.Constants;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Wrapper.Audinate.Enums;

namespace DalroVio.Audio.Protocols.Nota.Handlers;

// ReSharper disable once InconsistentNaming
public static class CommandHandlers
{
    /// <summary>
    /// This is not an iterator: the request object itself is returned as the message sequence. The
    /// cast below therefore runs at call time and throws InvalidCastException at once for a wrong
    /// command type.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleGetDanteInfoCommand(ConversionContext context, Command command)
    {
        GetDanteInfoCommand _command = (GetDanteInfoCommand)command;
        return new ReadDanteInfoRequest(context);
    }

    /// <summary>
    /// The id is taken only on enumeration; enumerating the result twice yields a second request
    /// with a new id.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleGetNetworkStatusCommand(ConversionContext context, Command command)
    {
        yield return new ReadNetworkSettingsRequest(context.GetUniqueMessageId());
    }

    /// <summary>
    /// Writes one tapping entry for receive channel ChannelToPatch. With RawData null, the Tapping
    /// area is filled from the transmit channel and device names. Otherwise the RawTapping area is
    /// filled from explicit flow parameters. In both cases the encoded fields are concatenated and
    /// sent as a single write of the whole area, not field by field.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandlePatchDanteChannelCommand(ConversionContext context, Command command)
    {
        PatchDanteChannelCommand _command = (PatchDanteChannelCommand)command;

        IEnumerable<byte> bytes;
        MemoryAreaDetailed area;

        if (_command.PatchData.RawData == null)
        {
            var map = NotaMemoryMap.Map.AES67.AES67Settings.Tapping;

            var rxChannelNumber = map.RxChannelNumber.GetBytes(_command.ChannelToPatch);
            var channel = map.TxChannelNameString.GetBytes(_command.PatchData.Channel);
            var device = map.TxDeviceNameString.GetBytes(_command.PatchData.Device);

            bytes = rxChannelNumber.Merge(channel).Merge(device);
            area = map;
        }
        else
        {
            var map = NotaMemoryMap.Map.AES67.AES67Settings.RawTapping;

            var rxChannelNumber = map.RxChannelNumber.GetBytes(_command.ChannelToPatch);
            // Here Channel must hold a decimal integer, e.g. "3" becomes 3; any other text makes
            // int.Parse throw FormatException during enumeration.
            var flowChannelIndex = map.TxFlowChannelIndex.GetBytes(int.Parse(_command.PatchData.Channel));
            var flowName = map.TxFlowNameString.GetBytes(_command.PatchData.Device);
            // IPAddress.Parse throws FormatException for text that is not an IP address, so no
            // message is yielded.
            var ip = map.IPAddress.GetBytes(IPAddress.Parse(_command.PatchData.RawData.Value.Ip));
            var port = map.IPPort.GetBytes(_command.PatchData.RawData.Value.Port);
            var sampleRate = map.SampleRate.GetBytes(_command.PatchData.RawData.Value.SampleRate);
            var mediaOffset = map.MediaClockOffset.GetBytes(_command.PatchData.RawData.Value.MediaClockOffset);
            var txFlowChannelNumber = map.TxFlowChannelsNumber.GetBytes(_command.PatchData.RawData.Value.NumTx);
            // Only L24 and L16 are accepted and are written as their bit depths 24 and 16; any
            // other encoding throws ArgumentOutOfRangeException.
            var encodingType = map.Encoding.GetBytes(_command.PatchData.RawData.Value.EncodingType switch
            {
                EncodingType.L24 => 24,
                EncodingType.L16 => 16,
                _ => throw new ArgumentOutOfRangeException()
            });

            area = map;

            bytes = rxChannelNumber.Merge(flowChannelIndex, flowName, ip, port, sampleRate, mediaOffset, txFlowChannelNumber, encodingType);
        }
        
        // The merged field bytes pass through the area's own GetBytes before being wrapped, and
        // the write targets the whole area.
        var parameter = new RCPAdvWriteParametersCollection(area, area.GetBytes(bytes));

        yield return new PBusXOutgoingMessage(context.GetUniqueMessageId(), parameter);
    }

    /// <summary>
    /// Like the other request-returning handlers, this returns the request directly as the
    /// sequence; the command argument is not read.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleReadFastMeterCommand(ConversionContext context, Command command)
    {
        return new ReadFastMeterRequest(context);
    }

    internal static IEnumerable<OutgoingMessage> HandleReadSlowMeterCommand(ConversionContext context, Command command)
    {
        return new ReadSlowMeterRequest(context);
    }

    internal static IEnumerable<OutgoingMessage> HandleRebootCommand(ConversionContext context, Command command)
    {
        // Sends a single write of a fixed four-byte value to the SystemReboot area.
        // BitConverter.GetBytes follows the host's byte order, so on a little-endian host the
        // lowest byte goes first.
        RCPAdvWriteParametersCollection parameter = new RCPAdvWriteParametersCollection(NotaMemoryMap.Map.Commands.SystemReboot, BitConverter.GetBytes(0x8EB00790u));
        yield return new PBusXOutgoingMessage(context.GetUniqueMessageId(), parameter);
    }

    internal static IEnumerable<OutgoingMessage> HandleResetLiveCommand(ConversionContext context, Command command)
    {
        // Sends a single one-byte write of 1 to the SystemDefault area.
        RCPAdvWriteParametersCollection parameter = new RCPAdvWriteParametersCollection(NotaMemoryMap.Map.Commands.SystemDefault, [ 0x1 ]);
        yield return new PBusXOutgoingMessage(context.GetUniqueMessageId(), parameter);
    }

    /// <summary>
    /// Builds one write collection for each setting present on the command, so null settings are
    /// left unchanged. All collections go out in one message in this order: name, latency, PTP
    /// domain, priority 1, priority 2, reboot. A requested reboot write therefore comes last.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleSetDanteInfoCommand(ConversionContext context, Command command)
    {
        SetDanteInfoCommand _command = (SetDanteInfoCommand)command;

        List<BaseRCPAdvParametersCollection> setParameters = new List<BaseRCPAdvParametersCollection>();

        var map = NotaMemoryMap.Map.AES67.AES67Settings;

        if (_command.Name != null)
        {
            var area = map.DeviceName.AES67DeviceName;
            setParameters.Add(new RCPAdvWriteParametersCollection(area, area.GetBytes(_command.Name)));
        }

        if (_command.Latency != null)
        {
            var area = map.Latency.Latency;
            // Latency is divided by 1000 using integer division before encoding, e.g. 2500 becomes
            // 2 and 999 becomes 0.
            setParameters.Add(new RCPAdvWriteParametersCollection(area, area.GetBytes(_command.Latency.Value / 1000)));
        }

        if (_command.PtpDomain != null)
        {
            var area = map.PtpDomain.PtpDomain;
            setParameters.Add(new RCPAdvWriteParametersCollection(area, area.GetBytes(_command.PtpDomain.Value)));
        }

        if (_command.PtpPriority1 != null)
        {
            var area = map.PtpPriority1.Priority1;
            setParameters.Add(new RCPAdvWriteParametersCollection(area, area.GetBytes(_command.PtpPriority1.Value)));
        }

        if (_command.PtpPriority2 != null)
        {
            var area = map.PtpPriority2.Priority2;
            setParameters.Add(new RCPAdvWriteParametersCollection(area, area.GetBytes(_command.PtpPriority2.Value)));
        }

        if (_command.Reboot)
        {
            var area = map.Reboot.Reboot;
            setParameters.Add(new RCPAdvWriteParametersCollection(area, [ 0xac ]));
        }

        // With no settings and no reboot requested, a zero-filled write of HiddenSpareArea, sized
        // from area.Size, keeps the output at exactly one message.
        if (setParameters.Count == 0)
        {
            var area = NotaMemoryMap.HiddenSpareArea;
            setParameters.Add(new RCPAdvWriteParametersCollection(area, new byte[area.Size]));
        }
        
        yield return new PBusXOutgoingMessage(context.GetUniqueMessageId(), setParameters.ToArray());
    }

    /// <summary>
    /// Writes IP address, mask and gateway as one block to the Network area. The same message also
    /// carries a reboot write placed after that block.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleSetDanteNetworkConfigCommand(ConversionContext context, Command command)
    {
        SetDanteNetworkConfigCommand _command = (SetDanteNetworkConfigCommand)command;

        var map = NotaMemoryMap.Map.AES67.AES67Settings.Network;

        IPAddress ipAddress, netMask, defaultGateway;

        if (_command.Dante0.AddressingConfiguration == NetworkRouting.DHCP)
        {
            ipAddress = IPAddress.Any;
            netMask = IPAddress.Any;
            defaultGateway = IPAddress.Any;
        }
        else
        {
            ipAddress = _command.Dante0.Ip;
            netMask = _command.Dante0.SubnetMask;
            defaultGateway = _command.Dante0.Gateway ?? IPAddress.Any;
        }

        var convertedIpAddress = map.IPAddress.GetBytes(ipAddress);
        var convertedNetMask = map.NetMask.GetBytes(netMask);
        var convertedDefaultGateway = map.DefaultGW.GetBytes(defaultGateway);

        RCPAdvWriteParametersCollection setTheNetwrok = new RCPAdvWriteParametersCollection(map, map.GetBytes(convertedIpAddress.Merge(convertedNetMask, convertedDefaultGateway)));
        RCPAdvWriteParametersCollection rebootTheDevice = new RCPAdvWriteParametersCollection(NotaMemoryMap.Map.AES67.AES67Settings.Reboot.Reboot, [ 0xac ]);

        yield return new PBusXOutgoingMessage(context.GetUniqueMessageId(), setTheNetwrok, rebootTheDevice);
    }

    /// <summary>
    /// This is the same as 'HandleSetDanteNetworkConfigCommand' one because I can't imagine a scenario in which an AMP might differ
    /// </summary>
    /// <param name="context"></param>
    /// <param name="command"></param>
    /// <returns></returns>
    internal static IEnumerable<OutgoingMessage> HandleSetEthernetConfigCommand(ConversionContext context, Command command)
    {
        // Takes the addressing fields directly from the command instead of from a Dante0 entry.
        // The byte layout and trailing reboot write are otherwise identical.
        SetEthernetConfigCommand _command = (SetEthernetConfigCommand)command;

        var map = NotaMemoryMap.Map.AES67.AES67Settings.Network;

        IPAddress ipAddress, netMask, defaultGateway;

        if (_command.AddressingConfiguration == NetworkRouting.DHCP)
        {
            ipAddress = IPAddress.Any;
            netMask = IPAddress.Any;
            defaultGateway = IPAddress.Any;
        }
        else
        {
            ipAddress = _command.IPAddress;
            netMask = _command.SubnetMask;
            defaultGateway = _command.Gateway ?? IPAddress.Any;
        }

        var convertedIpAddress = map.IPAddress.GetBytes(ipAddress);
        var convertedNetMask = map.NetMask.GetBytes(netMask);
        var convertedDefaultGateway = map.DefaultGW.GetBytes(defaultGateway);

        RCPAdvWriteParametersCollection setTheNetwrok = new RCPAdvWriteParametersCollection(map, map.GetBytes(convertedIpAddress.Merge(convertedNetMask, convertedDefaultGateway)));
        RCPAdvWriteParametersCollection rebootTheDevice = new RCPAdvWriteParametersCollection(NotaMemoryMap.Map.AES67.AES67Settings.Reboot.Reboot, [ 0xac ]);

        yield return new PBusXOutgoingMessage(context.GetUniqueMessageId(), setTheNetwrok, rebootTheDevice);
    }

    /// <summary>
    /// Check only reads the locking areas. Any other operation writes mode and password for each
    /// listed device key.
    /// </summary>
    internal static IEnumerable<OutgoingMessage> HandleSetLockConfigCommand(ConversionContext context, Command command)
    {
        SetLockConfigCommand _command = (SetLockConfigCommand)command;

        if (_command.Operation == LockingOperation.Check)
        {
            //Fetch the entire locking memory area
            bool atLeastOneReturned = false;
            foreach (var deviceKey in _command.DeviceKeys)
            {
                // FindLockingAreas can return several areas for one key, and each area gets its
                // own read request with its own id.
                var areas = NotaMemoryMap.FindLockingAreas(deviceKey);
                foreach (var area in areas)
                {
                    atLeastOneReturned = true;
                    yield return new ReadLockingAreaRequest(context.GetUniqueMessageId(), area);
                }
            }

            // With no keys, or with keys that match no area, one read of HiddenSpareArea is sent
            // so that the check still produces a message.
            if (!atLeastOneReturned)
            {
                var area = NotaMemoryMap.HiddenSpareArea;
                yield return new PBusXOutgoingMessage(context.GetUniqueMessageId(), new RCPAdvReadParametersCollection(area));
            }
        }
        else
        {
            List<BaseRCPAdvParametersCollection> setParameters = new List<BaseRCPAdvParametersCollection>();
            
            foreach (var deviceKey in _command.DeviceKeys)
            {
                // Only the first area whose LockingId equals the key is used, unlike the check
                // branch. Keys with no match are skipped without error.
                var area = NotaMemoryMap.GetLockingAreas().FirstOrDefault(x => x.LockingId == deviceKey);

                if (area != null)
                {
                    // A missing Mode is written as its type's default value and a missing Password
                    // as an empty string, so each matched area gets both fields written.
                    setParameters.Add(new RCPAdvWriteParametersCollection(area.Mode, area.Mode.GetBytes(_command.Mode.GetValueOrDefault())));
                    setParameters.Add(new RCPAdvWriteParametersCollection(area.Password, area.Password.GetBytes(_command.Password ?? string.Empty)));
                }
            }

            if (setParameters.Count == 0)
            {
                var area = NotaMemoryMap.HiddenSpareArea;
                setParameters.Add(new RCPAdvWriteParametersCollection(area, new byte[area.Size]));
            }

            // NotaProtocolHelper decides how the collected writes are split into messages; each
            // resulting message is passed on as it is enumerated.
            foreach (var message in NotaProtocolHelper.Instance.ConvertToMessages(context, setParameters))
            {
                yield return message;
            }
        }
    }
}
