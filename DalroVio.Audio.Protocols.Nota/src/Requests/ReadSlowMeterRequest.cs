/*
 * Builds a multi-message request for the slow-meter data of the Nota map, which the alarm handlers
 * in the Nota helper then decode. The list starts with the machine alarms and readings areas. It
 * then adds a pilot-tone area and an alarms area for each input block, followed by the same pair
 * for each output block. The shared helper groups the areas into meter requests, and each request
 * gets its own id.
 */
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Network;
using System.Collections.Generic;
using System.Linq;
using MemoryMap = DalroVio.Audio.Common.Flexa.Nota.MemoryMap;

namespace DalroVio.Audio.Protocols.Nota.Requests
{
	public class ReadSlowMeterRequest : PBusXOutgoingMultiMessage
	{


		public ReadSlowMeterRequest(ConversionContext context) : base(GetMessages(context))
		{

		}

		protected static IEnumerable<PBusXOutgoingMessage> GetMessages(ConversionContext context) {
			// Machine alarms and readings are read once for the whole device, so they are placed
			// ahead of the per-block areas.
			var memoryAreas = new List<Audio.Common.MemoryAreaDetailed> { MemoryMap.NotaMemoryMap.Map.MachineAlarms, MemoryMap.NotaMemoryMap.Map.Readings };

			foreach (var item in MemoryMap.NotaMemoryMap.Map.Inputs.GetFields().OfType<MemoryMap.NotaArea.InputsArea.Inputs_Area>())
			{
				memoryAreas.Add(item.SlowMeters.SlowMetersSourceSelectionPilotTone);
				memoryAreas.Add(item.SlowMeters.SlowMetersInputAlarms);
			}

			foreach (var item in MemoryMap.NotaMemoryMap.Map.Outputs.GetFields().OfType<MemoryMap.NotaArea.OutputsArea.Outputs_Area>())
			{
				memoryAreas.Add(item.SlowMetersOutput.SlowMeterWaysPilotTone);
				memoryAreas.Add(item.SlowMetersOutput.SlowMetersOutputAlarms);
			}

			var  readCollections = Helpers.NotaProtocolHelper.Instance.ConvertToMessages(memoryAreas.Select(x => new Audio.Common.RCPAdvReadParametersCollection(x)),
				group =>
				{
					// A fresh id is taken for every group, so replies to separate meter requests
					// can be told apart.
					int? id = ConversionContext.GetUniqueMessageId(context);
					return new PBusXMeterRequest(id, group.ToArray());
				});
			return readCollections;
		}



		/// <summary>
		/// This shared instance is built with a null conversion context when the type is first
		/// initialised.
		/// </summary>
		internal static readonly ReadSlowMeterRequest Default = new ReadSlowMeterRequest(null);
	}
}
