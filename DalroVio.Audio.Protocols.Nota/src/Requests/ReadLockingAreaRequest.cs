/*
 * Wraps a read of one given locking memory area into a single PBusX outgoing message that carries
 * the caller's tag.
 */
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;

namespace DalroVio.Audio.Protocols.Nota.Requests
{
	public class ReadLockingAreaRequest : PBusXOutgoingMessage
	{


		public ReadLockingAreaRequest(int? tag, Audio.Common.MemoryAreaDetailed lockingArea)
			: base(tag, new Audio.Common.RCPAdvReadParametersCollection(lockingArea))
		{
		}
	}
}
