namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Incoming.Read;

using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using System;

/// <summary>
/// Reply to the rails read of one module: six floats, in the order of
/// <see cref="IRailsValuesParameters"/>.
/// </summary>
public class GetRailsValuesResponse : BaseIncomingMessage, IRailsValuesParameters
{
    #region Public Constructors

    public GetRailsValuesResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    public double RailPMin { get; private set; }

    public double RailPMax { get; private set; }

    public double RailNMin { get; private set; }

    public double RailNMax { get; private set; }

    public double DiffMin { get; private set; }

    public double DiffMax { get; private set; }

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
            this.RailPMin = BitConverter.ToSingle(tagRO0.Data, 0);
            this.RailPMax = BitConverter.ToSingle(tagRO0.Data, 4);
            this.RailNMin = BitConverter.ToSingle(tagRO0.Data, 8);
            this.RailNMax = BitConverter.ToSingle(tagRO0.Data, 12);
            this.DiffMin = BitConverter.ToSingle(tagRO0.Data, 16);
            this.DiffMax = BitConverter.ToSingle(tagRO0.Data, 20);
            return true;
        }

        return false;
    }

    #endregion Protected Methods
}
