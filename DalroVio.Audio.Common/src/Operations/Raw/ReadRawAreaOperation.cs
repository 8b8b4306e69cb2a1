/*
 * Operation that collects dynamically typed values keyed by MemoryAreaDetailed, starting from an
 * empty dictionary.
 */
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Operations.Raw
{
    public class ReadRawAreaOperation : Operation
    {
        public Dictionary<MemoryAreaDetailed, dynamic> Values { get; }

        public ReadRawAreaOperation()
        {
            Values = new Dictionary<MemoryAreaDetailed, dynamic>();
        }
    }
}
