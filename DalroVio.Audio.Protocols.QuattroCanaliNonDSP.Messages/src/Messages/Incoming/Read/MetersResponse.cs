namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Incoming.Read;

using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using System;

/// <summary>
/// Reply to the meters read: one 28-byte collection per channel holding seven floats, in the
/// order of <see cref="IMetersParameters"/>.
/// </summary>
public class MetersResponse : BaseIncomingMessage, IMetersParameters
{
    #region Public Constructors

    public MetersResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    public int Channels { get; private set; }

    public double[] VOut { get; private set; } = [];

    public double[] VOutRMS { get; private set; } = [];

    public double[] IOut { get; private set; } = [];

    public double[] IOutRMS { get; private set; } = [];

    public double[] POut { get; private set; } = [];

    public double[] POutMean { get; private set; } = [];

    public double[] GainReduction { get; private set; } = [];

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
            this.VOut = [];
            this.VOutRMS = [];
            this.IOut = [];
            this.IOutRMS = [];
            this.POut = [];
            this.POutMean = [];
            this.GainReduction = [];
            return false;
        }

        this.Channels = this.Collections.Count;
        this.VOut = new double[this.Channels];
        this.VOutRMS = new double[this.Channels];
        this.IOut = new double[this.Channels];
        this.IOutRMS = new double[this.Channels];
        this.POut = new double[this.Channels];
        this.POutMean = new double[this.Channels];
        this.GainReduction = new double[this.Channels];
        for (int channel = 0; channel < this.Channels; channel++)
        {
            if (this.Collections[channel] is RCPAdvReadParametersCollection collection)
            {
                this.VOut[channel] = BitConverter.ToSingle(collection.Data, 0);
                this.VOutRMS[channel] = BitConverter.ToSingle(collection.Data, 4);
                this.IOut[channel] = BitConverter.ToSingle(collection.Data, 8);
                this.IOutRMS[channel] = BitConverter.ToSingle(collection.Data, 12);
                this.POut[channel] = BitConverter.ToSingle(collection.Data, 16);
                this.POutMean[channel] = BitConverter.ToSingle(collection.Data, 20);
                this.GainReduction[channel] = BitConverter.ToSingle(collection.Data, 24);
            }
        }

        return true;
    }

    #endregion Protected Methods
}
