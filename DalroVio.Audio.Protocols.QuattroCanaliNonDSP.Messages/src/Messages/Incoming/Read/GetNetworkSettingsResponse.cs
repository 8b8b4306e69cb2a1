namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Incoming.Read;

using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using System;
using System.Net;

/// <summary>
/// Reply to the network settings read: the 13 bytes that SetNetworkSettingsRequest writes, the
/// mode byte, then the IP address, subnet mask and gateway at 4 bytes each.
/// </summary>
public class GetNetworkSettingsResponse : BaseIncomingMessage, INetworkSettingsParameters
{
    #region Public Constructors

    public GetNetworkSettingsResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    public NetworkMode AddressingMode { get; private set; }

    public IPAddress IpAddress { get; private set; }

    public IPAddress SubnetMask { get; private set; }

    public IPAddress Gateway { get; private set; }

    #endregion Public Properties

    #region Protected Methods

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (!base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            return false;
        }

        if (this.Collections.Count == 1 &&
            this.Collections[0] is RCPAdvReadParametersCollection tagRO0)
        {
            this.AddressingMode = (NetworkMode)tagRO0.GetByte(0);
            this.IpAddress = new IPAddress(tagRO0.Data.AsSpan(1, 4));
            this.SubnetMask = new IPAddress(tagRO0.Data.AsSpan(5, 4));
            this.Gateway = new IPAddress(tagRO0.Data.AsSpan(9, 4));
            return true;
        }

        return false;
    }

    #endregion Protected Methods
}
