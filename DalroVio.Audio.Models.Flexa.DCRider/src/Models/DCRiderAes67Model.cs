/*
 * Common base for the DC Rider models that support AES67 sources and settings. The source count is
 * left to each concrete model, and a fixed latency list is supplied.
 */
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities.Interfaces;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.DCRider.Models;
public abstract class DCRiderAes67Model : DCRiderBasedModel, ISupportAes67Source, ISupportAES67Settings
{
    protected DCRiderAes67Model(string version, string userVersion) : base(version,userVersion)
    {

    }

    /// <summary>
    /// Each concrete model supplies its own count: 8 for the 08 model and 16 for the 16 model.
    /// </summary>
    public abstract int NumberOfAes67Sources { get; }
    public bool SupportsGatewaySet => true;
    /// <summary>
    /// An iterator that yields the same five values in ascending order each time it is enumerated.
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
