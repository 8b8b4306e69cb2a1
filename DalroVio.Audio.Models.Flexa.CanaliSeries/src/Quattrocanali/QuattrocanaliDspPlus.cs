/*
 * Abstract layer shared by the DSP+ variants: it appends "_P" to the version it passes down,
 * reports four AES67 sources with gateway support, and builds display names from the inherited
 * m_nameSuffix.
 */
namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali;



public abstract class QuattrocanaliDspPlus : QuattrocanaliBase, DalroVio.Entities.Interfaces.ISupportAes67Source, DalroVio.Audio.Models.Flexa.Interfaces.ISupportAES67Settings
{
    #region Public Accessor Properties

    public bool SupportsGatewaySet => true;

    public int NumberOfAes67Sources => 4;

    public override string Description => "A Quattrocanali DSP+ device";

    /// <summary>
    /// If m_nameSuffix holds "8804", this gives "Quattrocanali 8804 DSP+".
    /// </summary>
    public override string Name => $"Quattrocanali {m_nameSuffix} DSP+";

    public override string ShortName => $"4CH-{m_nameSuffix}DSP+";

    #endregion

    #region Constructor(s)

    protected QuattrocanaliDspPlus(string versionPrefix, string version, string nameSuffix) : base(versionPrefix, $"{version}_P", nameSuffix)
    { }

    #endregion


    #region Public Methods

    /// <summary>
    /// Iterator that restarts on each enumeration, yielding five fixed values in ascending order.
    /// </summary>
    public System.Collections.Generic.IEnumerable<int> GetAES67Latencies()
    {
        yield return 2000;
        yield return 4000;
        yield return 5000;
        yield return 6000;
        yield return 10000;
    }

    #endregion
}
