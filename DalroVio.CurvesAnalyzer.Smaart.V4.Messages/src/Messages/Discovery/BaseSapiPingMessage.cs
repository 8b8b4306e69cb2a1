/*
 * Encodes and parses an 8-byte discovery message: a 4-byte signature chosen by the subclass, then
 * a 4-byte port, both in BitConverter's platform byte order.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Discovery;

using System;
using System.Collections.Generic;

public abstract class BaseSapiPingMessage
{
    public abstract uint Signature { get; }
    public uint Port { get; private set; }

    protected BaseSapiPingMessage(
        uint port
    )
    {
        Port = port;
    }

    public virtual byte[] GetBytes()
    {
        var generateBytes = new List<byte>();

        generateBytes.AddRange(BitConverter.GetBytes(Signature));
        generateBytes.AddRange(BitConverter.GetBytes(Port));

        return generateBytes.ToArray();
    }

    /// <summary>
    /// Accepts only buffers of at least 8 bytes whose first word equals this type's Signature. When
    /// the check fails, Port is left unchanged.
    /// </summary>
    public virtual bool ReadBytes(
        byte[] messageBytes,
        int offset,
        int count
    )
    {
        if (count < 8)
            return false;

        var signature = BitConverter.ToUInt32(messageBytes, offset);

        if (signature != Signature)
            return false;

        Port = BitConverter.ToUInt32(messageBytes, offset + 4);

        return true;
    }
}
