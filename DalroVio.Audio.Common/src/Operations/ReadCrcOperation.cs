/*
 * Operation that collects 16-bit CRC values by name in a dictionary that starts empty.
 */
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Operations
{
    public class ReadCrcOperation : Operation
    {
        public Dictionary<string, ushort> Crc { get; private set; }

        public ReadCrcOperation()
        {
            Crc = new Dictionary<string, ushort>();
        }
    }
}
