/*
 * Operation that carries the filter ids for one DSP channel, copied on construction and exposed
 * read-only.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.Operations.InputEqualizer
{
    public class UpdateEnabledFilters : Operation
    {
        private readonly List<uint> m_AvailableFilters;
        private readonly DSPChannelIdentifier m_Channel;

        /// <summary>
        /// AsReadOnly wraps the list, so callers cannot change it through this property.
        /// </summary>
        public IEnumerable<uint> AvailableFilters { get { return m_AvailableFilters.AsReadOnly(); } }
        public DSPChannelIdentifier Channel { get { return m_Channel; } }

        public UpdateEnabledFilters(DSPChannelIdentifier channel, IEnumerable<uint> availableFilter)
        {
            // ToList takes a copy, so later changes to the caller's sequence do not show here. A
            // null sequence throws ArgumentNullException.
            m_AvailableFilters = availableFilter.ToList();
            m_Channel = channel;
        }
    }
}
