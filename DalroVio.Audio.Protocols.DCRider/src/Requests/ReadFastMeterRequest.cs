/*
 * Collects the fast-meter memory areas for every input and output area of the DCRider map and
 * packs them into meter requests. Each area becomes one read collection. The shared helper groups
 * the collections, and each group becomes a PBusXMeterRequest with a message id taken from the
 * context.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.DCRider.MemoryMap;
using static DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderArea.InputsArea;
using static DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderArea.OutputsArea;
using DalroVio.Audio.Protocols.DCRider.Helpers;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Network;

namespace DalroVio.Audio.Protocols.DCRider.Requests
{
    public class ReadFastMeterRequest : PBusXOutgoingMultiMessage
    {
        /// <summary>
        /// Built once with a null context when the type is first used, so its messages are fixed
        /// after that.
        /// </summary>
        internal static readonly ReadFastMeterRequest Default = new ReadFastMeterRequest(null);

        public ReadFastMeterRequest(ConversionContext context)
            : base(GetMessages(context))
        {
        }

        protected static IEnumerable<PBusXOutgoingMessage> GetMessages(ConversionContext context)
        {
            var areas = new List<MemoryAreaDetailed>();
            //Input
            foreach (var inputsArea in DCRiderMemoryMap.Map.Inputs.GetFields().OfType<Inputs_Area>())
            {
                // Each input area adds its input meters and then its matrix meters, before any
                // output area is added.
                areas.Add(inputsArea.FastMeters.FastMeterInput);
                areas.Add(inputsArea.FastMeters.FastMeterMatrix);
            }

            //Output
            foreach (var outputsArea in DCRiderMemoryMap.Map.Outputs.GetFields().OfType<Outputs_Area>())
            {
                areas.Add(outputsArea.FastMetersOutput.FastMeterWays);
                areas.Add(outputsArea.FastMetersOutput.FastMeterWaysLimiters);
            }

            // GetUniqueMessageId is called inside the group lambda, so each group asks the context
            // for its own id.
            return DCRiderProtocolHelper.Instance.ConvertToMessages(areas.Select(x =>
                    new RCPAdvReadParametersCollection(x)),
                group => new PBusXMeterRequest(ConversionContext.GetUniqueMessageId(context), group.ToArray()));
        }
    }
}
