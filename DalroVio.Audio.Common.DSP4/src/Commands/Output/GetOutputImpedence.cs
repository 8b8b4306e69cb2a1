/*
 * Reads a channel's output impedance as a chain of inner commands. The sample count is fetched
 * first. Frequency, module impedance and phase impedance reads are then added one after another,
 * each only after the previous command succeeds. The sample count from the first reply is kept and
 * reused for all three reads.
 */
using System.Linq;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.DSP4.Operations.Output;

namespace DalroVio.Audio.Common.DSP4.Commands.Output
{
    public class GetOutputImpedence : AggregatedCommand
    {
        #region Fields
        private readonly DSPChannelIdentifier _channel;
        private int _samples;
        #endregion

        #region Ctor
        public GetOutputImpedence(DSPChannelIdentifier channel)
            : base(new GetNumberOfSamplesAndSpare(channel))
        {
            _channel = channel;
        }      
        #endregion

        #region Overrides

        protected override void OnInnerCommandSucceeded(Command command, Operation operation)
        {
            // A rejection, alone or inside an aggregated reply, ends the chain here, so no further
            // reads are added.
            if (operation is ReportReject || (operation is BaseAggregatedOperation && ((BaseAggregatedOperation)operation).Operations.FirstOrDefault(x => x is ReportReject) != null))
            {
                return;
            }

            if (command is GetNumberOfSamplesAndSpare)
            {
                // The direct cast expects the reply to this command to be an
                // UpdateNumberOfSamplesAndSpare; any other type throws InvalidCastException.
                _samples = ((UpdateNumberOfSamplesAndSpare)operation).Samples;
                Add(new GetFrequency(_samples, _channel));
            }

            if (command is GetFrequency)
            {
                Add(new GetModuleImpedance(_samples, _channel));
            }

            if (command is GetModuleImpedance)
            {
                Add(new GetPhaseImpedence(_samples, _channel));
            }
        }       
        #endregion
    }
}
