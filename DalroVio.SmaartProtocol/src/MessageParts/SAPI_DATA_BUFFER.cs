using System.Collections.Generic;
using DalroVio.SmaartProtocol.Enums;

namespace DalroVio.SmaartProtocol.MessageParts
{
    /// <summary>
    /// One curve of a data block: its data type and one float per bin.
    /// </summary>
    public class SAPI_DATA_BUFFER
    {
        public SAPI_DATA_TYPE DataType { get; set; }

        public List<float> Data { get; set; }
    }
}
