/*
 * Contract for objects reporting their tracked values as string key-value pairs.
 */
using System.Collections.Generic;

namespace DalroVio.DataMining.Interfaces
{
    public interface IProvideTrackedData
    {
        Dictionary<string, string> GetTrackedData();

    }
}
