/*
 * Operation that carries one channel's variance values. They are copied into a private list and
 * exposed read-only.
 */
using DalroVio.Entities;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.Operations.LoadImpedance
{
    public class UpdateVarianceArray : Operation
    {
        private readonly List<float> m_VarianceArray;
        private readonly ChannelIdentifier m_channel;

        public IEnumerable<float> VarianceArray { get { return m_VarianceArray.AsReadOnly(); } }
        public ChannelIdentifier Channel { get { return m_channel; } }

        public UpdateVarianceArray(ChannelIdentifier channel, IEnumerable<float> variances)
        {
            // ToList copies the caller's sequence, so the stored values cannot change later. A
            // null sequence throws.
            m_VarianceArray = variances.ToList();
            m_channel = channel;
        }
    }
}
