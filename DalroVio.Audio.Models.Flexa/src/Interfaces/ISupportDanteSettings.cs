using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Interfaces
{
    public interface ISupportDanteSettings
    {
        bool SupportsAes67Enable { get; }

        IEnumerable<int> GetDanteLatencies();
    }
}
