/*
 * Decodes a network-settings read reply into dotted address strings and a mode. Data holds three
 * four-byte addresses sliced from offsets 0, 4 and 8, followed by a 32-bit mode at 12, so at least
 * 16 bytes are needed.
 */
using System;
using System.Net;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.ParameterClasses;
using DalroVio.Extensions;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read;

public class NetworkParametersDataResponse : BaseIncomingMessage, INetworkParameters
{
    public string IpAddress { get; set; }

    public string NetMask { get; set; }

    public string Gateway { get; set; }

    public NetworkModeEnum Mode { get; set; }

    public NetworkParametersDataResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];

            // When the first collection is null, the strings stay null and Mode keeps its default,
            // yet the method still returns true.
            if (parameters != null)
            {
                // IPAddress built from four bytes yields an IPv4 address whose first byte is the
                // first dotted octet.
                IpAddress = new IPAddress(parameters.Data.ToSubArray(0, 4)).ToString();
                NetMask = new IPAddress(parameters.Data.ToSubArray(4, 4)).ToString();
                Gateway = new IPAddress(parameters.Data.ToSubArray(8, 4)).ToString();
                // The cast does not check the value, so an integer with no NetworkModeEnum member
                // is kept as that number.
                Mode = (NetworkModeEnum)BitConverter.ToInt32(parameters.Data, 12);
            }

            return true;
        }

        return false;
    }
}
