/*
 * Operation that carries channel parameters for the DSP. The collection instance passed in is kept
 * as is; it is not copied here.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.KDSP
{
    public class UpdateChannelStatus : Operation
    {
        private readonly ChannelParametersCollection m_Parameters;
        public ChannelParametersCollection Parameters { get { return m_Parameters; } }

        public UpdateChannelStatus(ChannelParametersCollection parameters)
        {
            m_Parameters = parameters;
        }
    }
}
