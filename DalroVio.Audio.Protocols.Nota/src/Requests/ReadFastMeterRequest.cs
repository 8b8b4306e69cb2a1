/*
 * Builds a multi-message request that reads the fast-meter areas of every input block and every
 * output block in the Nota map. Each input block adds its source selection and input matrix areas,
 * and each output block adds its ways and ways-limiters areas. Every area is wrapped in a read
 * collection, and the shared Nota helper groups them; each group becomes one meter request.
 */
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Network;
using System.Collections.Generic;
using System.Linq;
using MemoryMap = DalroVio.Audio.Common.Flexa.Nota.MemoryMap;

namespace DalroVio.Audio.Protocols.Nota.Requests
{
	public class ReadFastMeterRequest : PBusXOutgoingMultiMessage
	{


		public ReadFastMeterRequest(ConversionContext context) : base(GetMessages(context))
		{

		}

		protected static IEnumerable<PBusXOutgoingMessage> GetMessages(ConversionContext context) {
			var memoryAreas = new List<Audio.Common.MemoryAreaDetailed>();

			// OfType keeps only the input block fields, so any other field in the Inputs area adds
			// nothing.
			foreach (var item in MemoryMap.NotaMemoryMap.Map.Inputs.GetFields().OfType<MemoryMap.NotaArea.InputsArea.Inputs_Area>())
			{
				memoryAreas.Add(item.FastMeters.FastMeterSourceSelection);
				memoryAreas.Add(item.FastMeters.FastMeterInputMatrix);
			}

			foreach (var item in MemoryMap.NotaMemoryMap.Map.Outputs.GetFields().OfType<MemoryMap.NotaArea.OutputsArea.Outputs_Area>())
			{
				memoryAreas.Add(item.FastMetersOutput.FastMeterWays);
				memoryAreas.Add(item.FastMetersOutput.FastMeterWaysLimiters);
			}

			var  readCollections = Helpers.NotaProtocolHelper.Instance.ConvertToMessages(memoryAreas.Select(x => new Audio.Common.RCPAdvReadParametersCollection(x)),
				group =>
				{
					// An id is drawn once per group, so every message produced gets its own id
					// from the same context.
					int? id= ConversionContext.GetUniqueMessageId(context);
					return new PBusXMeterRequest(id, group.ToArray());
				});
			return readCollections;
		}



		/// <summary>
		/// This shared instance is built with a null conversion context when the type is first
		/// initialised.
		/// </summary>
		internal static readonly ReadFastMeterRequest Default = new ReadFastMeterRequest(null);

	}
}
