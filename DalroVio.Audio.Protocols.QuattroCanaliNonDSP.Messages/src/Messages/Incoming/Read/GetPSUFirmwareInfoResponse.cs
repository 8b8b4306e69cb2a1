namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Incoming.Read;

using DalroVio.Audio.Common;
using System;

/// <summary>
/// Reply to the power supply firmware read: a 4-byte firmware version number.
/// </summary>
public class GetPSUFirmwareInfoResponse : BaseIncomingMessage
{
    #region Public Constructors

    public GetPSUFirmwareInfoResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    public int FirmwareInfo { get; private set; }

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
            this.FirmwareInfo = BitConverter.ToInt32(tagRO0.Data, 0);
            return true;
        }

        return false;
    }

    #endregion Protected Methods
}
