namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Incoming.Read;

using DalroVio.Audio.Common;

/// <summary>
/// Reply to the name read: the 32-byte name block, NUL padding removed.
/// </summary>
public class GetNameResponse : BaseIncomingMessage
{
    #region Public Constructors

    public GetNameResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    public string Name { get; private set; } = string.Empty;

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
            this.Name = tagRO0.GetString((int)tagRO0.Size, 0).TrimEnd('\0');
            return true;
        }

        return false;
    }

    #endregion Protected Methods
}
