/*
 * Serves as the abstract base for Nota models with AES67 networking. Each subclass chooses its own
 * number of AES67 sources. The base fixes four AES67 outputs, reports gateway-setting support and
 * offers a fixed list of latency choices.
 */
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities.Components;
using DalroVio.Entities.Interfaces;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Nota.Models;

public abstract class NotaAes67Model : NotaBasedModel, ISupportAes67Source, ISupportAES67Settings, ISupportAes67Route
{
    #region constructor

    protected NotaAes67Model(string version) : base(version)
    {
    }

    #endregion

    #region properties

    /// <inheritdoc />
    public abstract int NumberOfAes67Sources { get; }

    #endregion

    #region implementation of ISupportAes67Source

    /// <inheritdoc />
    public int NumberOfAes67Outs => 4;

    /// <inheritdoc />
    public bool SupportsGatewaySet => true;

    #endregion

    /// <summary>
    /// Yields five latency values lazily in ascending order, and each new enumeration starts the
    /// sequence again.
    /// </summary>
    public IEnumerable<int> GetAES67Latencies()
    {
        yield return 2000;
        yield return 4000;
        yield return 5000;
        yield return 6000;
        yield return 10000;
    }
}
