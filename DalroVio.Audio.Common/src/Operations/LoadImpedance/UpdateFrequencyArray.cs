/*
 * Operation that carries a list of frequency values for one channel. The input is copied on
 * construction and exposed read-only.
 */
using DalroVio.Entities;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.Operations.LoadImpedance
{
    public class UpdateFrequencyArray : Operation
    {
        private readonly List<float> m_FrequencyArray;
        private readonly ChannelIdentifier m_channel;

        public IEnumerable<float> FrequencyArray { get { return m_FrequencyArray.AsReadOnly(); } }
        public ChannelIdentifier Channel { get { return m_channel; } }

        public UpdateFrequencyArray(ChannelIdentifier channel, IEnumerable<float> frequency)
        {
            // ToList snapshots the sequence, so the caller may reuse its source. A null sequence
            // throws ArgumentNullException.
            m_FrequencyArray = frequency.ToList();
            m_channel = channel;
        }
    }
}
