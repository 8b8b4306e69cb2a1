/*
 * Operation that carries the locking parameters for one channel. It is keyed by ChannelIdentifier
 * rather than the DSPChannelIdentifier that the DSP status operations use. The collection
 * reference is kept as passed.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.PresetLocking.KDSP
{
    public class UpdateChannelLocking : Operation
    {
        private readonly ChannelIdentifier m_Channel;
        public ChannelIdentifier Channel { get { return m_Channel; } }

        private readonly ChannelLockingParametersCollection m_Parameters;
        public ChannelLockingParametersCollection Parameters { get { return m_Parameters; } }

        public UpdateChannelLocking(ChannelIdentifier channel, ChannelLockingParametersCollection parameters)
        {
            m_Channel = channel;
            m_Parameters = parameters;
        }
    }
}
