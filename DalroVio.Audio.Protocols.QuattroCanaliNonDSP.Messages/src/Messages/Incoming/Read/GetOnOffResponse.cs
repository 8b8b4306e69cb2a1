namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Incoming.Read;

using DalroVio.Audio.Common;

/// <summary>
/// Reply to the on/off read: any nonzero byte means on.
/// </summary>
public class GetOnOffResponse : BaseIncomingMessage
{
    #region Public Constructors

    public GetOnOffResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    public bool OnOff { get; private set; }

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
            this.OnOff = tagRO0.GetByte(0) != 0;
            return true;
        }

        return false;
    }

    #endregion Protected Methods
}
