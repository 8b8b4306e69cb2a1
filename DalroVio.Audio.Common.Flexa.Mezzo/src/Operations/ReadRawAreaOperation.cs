/*
 * Holds the result of a raw area read: decoded values keyed by the MainBaseArea they came from,
 * starting empty.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Flexa.Mezzo.Operations
{
    public class ReadRawAreaOperation : Operation
    {
        public Dictionary<MainBaseArea, object> Values { get; }

        public ReadRawAreaOperation()
        {
            Values = new Dictionary<MainBaseArea, object>();
        }
    }
}
