using IPALCommon.ProtocolData;
using DalroVio.Entities;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Command to get all the DSP parameters of a given type.
    /// </summary>
    public class GetDSPAllParamsCommand : Command
    {
        /// <summary>
        /// The type of parameters requested
        /// </summary>
        public IPALParameters.AllParametersType Type { get; private set; }

        /// <summary>
        /// The type is added to the id as a number, so requests for different parameter groups are
        /// kept apart.
        /// </summary>
        public override string CommandId => GetType()?.ToString() + "|" + (byte)Type;

        public GetDSPAllParamsCommand()
            : this(IPALParameters.AllParametersType.Channel)
        {
        }

        public GetDSPAllParamsCommand(IPALParameters.AllParametersType type)
        {
            Type = type;
        }
    }
}
