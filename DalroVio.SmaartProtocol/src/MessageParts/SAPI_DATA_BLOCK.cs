using System.Collections.Generic;

namespace DalroVio.SmaartProtocol.MessageParts
{
    /// <summary>
    /// Binary part of a SAPI message after the text parameters: the data buffers of a measurement.
    /// </summary>
    public class SAPI_DATA_BLOCK
    {
        public List<SAPI_DATA_BUFFER> Buffers { get; private set; }

        public SAPI_DATA_BLOCK()
        {
            this.Buffers = new List<SAPI_DATA_BUFFER>();
        }
    }
}
