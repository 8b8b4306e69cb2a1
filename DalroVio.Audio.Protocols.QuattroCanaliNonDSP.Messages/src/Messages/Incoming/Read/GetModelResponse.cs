namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Incoming.Read;

using DalroVio.Audio.Common;

/// <summary>
/// Reply to the model read: the 32-byte model string block, NUL padding removed.
/// </summary>
public class GetModelResponse : BaseIncomingMessage
{
    #region Public Constructors

    public GetModelResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    public string Model { get; private set; } = string.Empty;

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
            this.Model = tagRO0.GetString((int)tagRO0.Size, 0).TrimEnd('\0');
            return true;
        }

        return false;
    }

    #endregion Protected Methods
}
