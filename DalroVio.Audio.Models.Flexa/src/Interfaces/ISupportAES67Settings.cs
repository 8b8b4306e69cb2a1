using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Interfaces
{
    public interface ISupportAES67Settings
    {
        bool SupportsGatewaySet { get; }

        IEnumerable<int> GetAES67Latencies();
    }
}
