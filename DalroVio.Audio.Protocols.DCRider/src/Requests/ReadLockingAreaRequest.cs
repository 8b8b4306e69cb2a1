/*
 * Sends one outgoing PBusX message, tagged with the caller's tag, that reads the whole locking
 * area passed in.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.DCRider.MemoryMap;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;

namespace DalroVio.Audio.Protocols.DCRider.Requests
{
    public class ReadLockingAreaRequest : PBusXOutgoingMessage
    {
        public ReadLockingAreaRequest(
            int? tag,
            MemoryAreaDetailed lockingArea)
            : base(tag, new RCPAdvReadParametersCollection(lockingArea))
        {
        }
    }
}
