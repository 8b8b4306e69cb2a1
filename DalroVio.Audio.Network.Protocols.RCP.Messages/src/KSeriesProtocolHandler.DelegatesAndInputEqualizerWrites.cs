/*
 * Turns input-equalizer commands into RCP write requests for a remote entity. Each handler casts
 * the generic Command to its concrete type, picks a fixed address by DSP channel, serializes the
 * value into a memory stream and yields one GenericRCPRequest tagged with entity.ProtocolId.
 * Because the handlers are iterators, the cast and the serialization run only when the result is
 * enumerated. The file also declares the registry enum and the callback delegate shapes for
 * incoming, outgoing and raw-data handling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Messages;
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Entities;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;

namespace DalroVio.Audio.Network.Protocols.RCP;

public sealed partial class KSeriesProtocolHandler : IProtocolHandler
{
    public enum RegistriesEnum
    {
        commands,
        operations,
        messages,

        KFRONTCommands,
        KFRONTSubcommands,

        KAESOPMessages,
        KAESOPSubcommands,

        KDSPMessages,

        innerComponents,
    }

    public delegate IEnumerable<Operation> IncomingHandlerCallback(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage);
    public delegate IEnumerable<OutgoingMessage> OutgoingHandlerCallback(RemoteEntity entity, Command command);
    public delegate IncomingMessage DataHandlerCallback(byte[] buffer, int offset, int count);

    private static IEnumerable<OutgoingMessage> HandleSetInputEqualizerDelay(RemoteEntity entity, Command command)
    {
        // A command that is not a SetDelay throws InvalidCastException here, and only on
        // enumeration.
        var cmd = (SetDelay)command;
        // Any channel other than A uses the second address, not just B.
        int address = cmd.Channel == DSPChannelIdentifier.A ? 54525952 : 54530048;
        using var stream = new MemoryStream();
        // The delay is scaled by one million and rounded to an integer, so 0.0025 becomes 2500.
        // Three zero floats follow it.
        stream.Write((int)Math.Round(cmd.Delay * 1000000));
        stream.Write(0f);
        stream.Write(0f);
        stream.Write(0f);
        var parameters = new RCPWriteParametersCollection((uint)address, stream.ToArray());
        yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
    }

    private static IEnumerable<OutgoingMessage> HandleSetInputEqualizerGain(RemoteEntity entity, Command command)
    {
        var cmd = (SetGain)command;
        int address = cmd.Channel == DSPChannelIdentifier.A ? 54526208 : 54530304;
        using var stream = new MemoryStream();
        // Gain is written as a single-precision float, followed by the same three zero floats as
        // the delay write.
        stream.Write((float)cmd.Gain);
        stream.Write(0f);
        stream.Write(0f);
        stream.Write(0f);
        var parameters = new RCPWriteParametersCollection((uint)address, stream.ToArray());
        yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
    }

    private static IEnumerable<OutgoingMessage> HandleSetInputEqualizerLayersModes(RemoteEntity entity, Command command)
    {
        var cmd = (SetLayersModes)command;
        uint address;
        uint length;
        if (cmd.Channel == DSPChannelIdentifier.A)
        {
            address = 65011712u;
            length = 3u;
        }
        else
        {
            address = 65011715u;
            length = 3u;
        }
        using var stream = new MemoryStream();
        foreach (LayerMode mode in cmd.Modes)
            stream.Write((byte)mode);
        byte[] buffer = stream.ToArray();
        // Only exactly three mode bytes are sent. Any other count yields a null element instead of
        // a request.
        if (length == buffer.Length)
            yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { new RCPWriteParametersCollection(address, buffer) });
        else
            yield return null;
    }
}
