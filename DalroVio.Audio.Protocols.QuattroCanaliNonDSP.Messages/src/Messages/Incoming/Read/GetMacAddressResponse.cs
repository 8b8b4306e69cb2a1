namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Incoming.Read;

using DalroVio.Audio.Common;
using System;

/// <summary>
/// Reply to the MAC address read: six bytes, given as lowercase two-digit hex joined by colons
/// (00:1a:2b:3c:4d:5e), the form the discovery reply uses.
/// </summary>
public class GetMacAddressResponse : BaseIncomingMessage
{
    #region Public Constructors

    public GetMacAddressResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    public string MacAddress { get; private set; } = string.Empty;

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
            this.MacAddress = string.Join(":", Array.ConvertAll(tagRO0.Data, b => b.ToString("x2")));
            return true;
        }

        return false;
    }

    #endregion Protected Methods
}
