/*
 * Builds the slow-meter poll: machine alarms, general readings, alarms for each input, pilot tone
 * and alarms for each output, and standby state. The areas become read collections. The shared
 * helper groups them, and each group is sent as a PBusXMeterRequest with an id taken from the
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
    public class ReadSlowMeterRequest : PBusXOutgoingMultiMessage
    {
        /// <summary>
        /// Created once with a null context when the type is first used, so its message list is
        /// fixed after that.
        /// </summary>
        internal static readonly ReadSlowMeterRequest Default = new ReadSlowMeterRequest(null);

        public ReadSlowMeterRequest(ConversionContext context)
            : base(GetMessages(context))
        {
        }

        protected static IEnumerable<PBusXOutgoingMessage> GetMessages(ConversionContext context)
        {
            // Areas are listed in this order: machine-wide areas first, then each input's alarms,
            // then each output's pilot tone before its alarms, and Standby last.
            var areas = new List<MemoryAreaDetailed>
            {
                DCRiderMemoryMap.Map.MachineAlarms,
                DCRiderMemoryMap.Map.Readings
            };

            //Input
            foreach (var inputsArea in DCRiderMemoryMap.Map.Inputs.GetFields().OfType<Inputs_Area>())
            {
                areas.Add(inputsArea.SlowMeters.SlowMetersInputAlarms);
            }

            //Output
            foreach (var outputsArea in DCRiderMemoryMap.Map.Outputs.GetFields().OfType<Outputs_Area>())
            {
                areas.Add(outputsArea.SlowMetersOutput.SlowMeterWaysPilotTone);
                areas.Add(outputsArea.SlowMetersOutput.SlowMetersOutputAlarms);
            }

            areas.Add(DCRiderMemoryMap.Map.Standby.Standby);

            // The context is asked for a new message id once per group, not once per area.
            return DCRiderProtocolHelper.Instance.ConvertToMessages(areas.Select(x =>
                    new RCPAdvReadParametersCollection(x)),
                group => new PBusXMeterRequest(ConversionContext.GetUniqueMessageId(context), group.ToArray()));
        }
    }
}
