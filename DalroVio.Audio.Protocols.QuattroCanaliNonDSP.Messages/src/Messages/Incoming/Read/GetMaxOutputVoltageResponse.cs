namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Incoming.Read;

using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using System;

/// <summary>
/// Reply to the max output voltage read: one collection per channel holding a float.
/// </summary>
public class GetMaxOutputVoltageResponse : BaseIncomingMessage, IGetMaxOutputVoltageParameters
{
    #region Public Constructors

    public GetMaxOutputVoltageResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    public int Channels { get; private set; }

    public double[] MaxOutputVoltage { get; private set; } = [];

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
            this.MaxOutputVoltage = [];
            return false;
        }

        this.Channels = this.Collections.Count;
        this.MaxOutputVoltage = new double[this.Channels];
        for (int channel = 0; channel < this.Channels; channel++)
        {
            if (this.Collections[channel] is RCPAdvReadParametersCollection collection)
            {
                this.MaxOutputVoltage[channel] = BitConverter.ToSingle(collection.Data, 0);
            }
        }

        return true;
    }

    #endregion Protected Methods
}
