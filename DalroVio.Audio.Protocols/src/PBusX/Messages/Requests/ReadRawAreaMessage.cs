/*
 * Request built from read collections. PBusXProtocolHelper.IsReadRawArea recognises such requests
 * by this type.
 */
using System.Linq;
using System.Collections.Generic;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.PBusX.Messages.Requests
{
    public class ReadRawAreaMessage
        : PBusXOutgoingMessage
    {
        public ReadRawAreaMessage(
            int? tag,
            IEnumerable<RCPAdvReadParametersCollection> collection)
            : base(
                tag,
                collection.ToArray()) { }
    }
}
