using System;
using DalroVio.Audio.Common;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Locking;

/// <summary>
/// Reads the 6-byte channel locking block of a preset: one locking byte per channel, then the
/// 2-byte lock code, as the source and output locking blocks end with theirs.
/// </summary>
public class GetChannelLockingResponse : BaseIncomingMessage
{
    public LockingType Channel1Visibility { get; private set; }

    public LockingType Channel2Visibility { get; private set; }

    public LockingType Channel3Visibility { get; private set; }

    public LockingType Channel4Visibility { get; private set; }

    public ushort ChannelLockCode { get; private set; }

    public GetChannelLockingResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];

            Channel1Visibility = (LockingType)parameters.Data[0];
            Channel2Visibility = (LockingType)parameters.Data[1];
            Channel3Visibility = (LockingType)parameters.Data[2];
            Channel4Visibility = (LockingType)parameters.Data[3];
            ChannelLockCode = BitConverter.ToUInt16(parameters.Data, 4);

            return true;
        }

        return false;
    }
}
