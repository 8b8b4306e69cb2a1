/*
 * Fixes the Dante capabilities shared by the four-channel models. Subclasses can override the
 * source count and the AES67 flag, but the flow counts and latency list are fixed.
 */
using System.Collections.Generic;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali;

public abstract class QuattrocanaliDante : QuattrocanaliBase, ISupportDanteSource, ISupportDanteSettings
{
    #region ISupportDanteSource

    public virtual int NumberOfDanteSources => 4;

    public int TransmitFlows => 0;

    public int ReceiveFlows => 4;

    #endregion

    #region ISupportDanteSettings

    public virtual bool SupportsAes67Enable => true;

    #endregion

    protected QuattrocanaliDante(string versionPrefix, string version, string nameSuffix) : base(versionPrefix, version, nameSuffix)
    { }


    /// <summary>
    /// An iterator that lazily yields 1000, 2000 and 5000 in that order, and starts again from the
    /// beginning on each new enumeration.
    /// </summary>
    public IEnumerable<int> GetDanteLatencies()
    {
        yield return 1000;
        yield return 2000;
        yield return 5000;
    }
}
