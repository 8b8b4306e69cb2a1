/*
 * Operation that carries one channel's list of module values. The list is copied from the input
 * and exposed read-only.
 */
using DalroVio.Entities;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.Operations.LoadImpedance
{
    public class UpdateModuleArray : Operation
    {
        private readonly List<float> m_ModuleArray;
        private readonly ChannelIdentifier m_channel;

        public IEnumerable<float> ModuleArray { get { return m_ModuleArray.AsReadOnly(); } }
        public ChannelIdentifier Channel { get { return m_channel; } }

        public UpdateModuleArray(ChannelIdentifier channel, IEnumerable<float> module)
        {
            // ToList copies the sequence, so later changes by the caller do not reach this
            // operation. A null sequence throws.
            m_ModuleArray = module.ToList();
            m_channel = channel;
        }
    }
}
