/*
 * Builds a single tagged PBusX read message for the basic network block inside the Nota map's
 * AES67 readings area.
 */
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;

namespace DalroVio.Audio.Protocols.Nota.Requests
{
	public class ReadNetworkSettingsRequest : PBusXOutgoingMessage
	{


		public ReadNetworkSettingsRequest(int? tag) : base(tag, new Audio.Common.RCPAdvReadParametersCollection(Audio.Common.Flexa.Nota.MemoryMap.NotaMemoryMap.Map.AES67.AES67Readings.NetworkBasic))
		{
			
		}
	}
}
