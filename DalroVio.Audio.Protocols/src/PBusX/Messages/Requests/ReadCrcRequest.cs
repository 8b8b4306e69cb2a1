/*
 * Request built from CRC read collections. It is marked as a meter message and otherwise encodes
 * and identifies itself like PBusXOutgoingMessage.
 */
using System.Linq;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Network.Interfaces;

namespace DalroVio.Audio.Protocols.PBusX.Messages.Requests
{
    public class ReadCrcRequest
        : PBusXOutgoingMessage, IMeterMessage
    {
        public ReadCrcRequest(
            int? tag,
            IEnumerable<RCPAdvReadCRCParametersCollection> collection)
            : base(
                tag,
                collection.ToArray()) { }
    }
}
