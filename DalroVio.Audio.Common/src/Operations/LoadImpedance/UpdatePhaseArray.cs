/*
 * Operation that carries one channel's phase values. They are copied into a private list and
 * exposed read-only.
 */
using DalroVio.Entities;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.Operations.LoadImpedance
{
    public class UpdatePhaseArray : Operation
    {
        private readonly List<float> m_PhaseArray;
        private readonly ChannelIdentifier m_channel;

        public IEnumerable<float> PhaseArray { get { return m_PhaseArray.AsReadOnly(); } }
        public ChannelIdentifier Channel { get { return m_channel; } }

        public UpdatePhaseArray(ChannelIdentifier channel, IEnumerable<float> phases)
        {
            // ToList copies the input, so this list stays fixed after construction. A null
            // sequence throws ArgumentNullException.
            m_PhaseArray = phases.ToList();
            m_channel = channel;
        }
    }
}
