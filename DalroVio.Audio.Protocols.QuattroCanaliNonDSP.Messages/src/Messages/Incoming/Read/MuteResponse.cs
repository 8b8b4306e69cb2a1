namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Incoming.Read;

using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using System;

/// <summary>
/// Reply to the mute read: one collection per channel, whose byte is nonzero when the channel
/// is muted.
/// </summary>
public class MuteResponse : BaseIncomingMessage, IMuteParameters
{
    #region Public Constructors

    public MuteResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    public int Channels { get; private set; }

    public bool[] Mute { get; private set; } = [];

    #endregion Public Properties

    #region Protected Methods

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (!base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            return false;
        }

        // One collection per channel, as the request asks: only two- or four-channel replies are
        // accepted.
        if (this.Collections.Count != 2 && this.Collections.Count != 4)
        {
            this.Mute = [];
            return false;
        }

        this.Channels = this.Collections.Count;
        this.Mute = new bool[this.Channels];
        for (int channel = 0; channel < this.Channels; channel++)
        {
            if (this.Collections[channel] is RCPAdvReadParametersCollection collection)
            {
                this.Mute[channel] = collection.GetByte(0) != 0;
            }
        }

        return true;
    }

    #endregion Protected Methods
}
